using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// NavMesh and ground queries for the AI: random walkable points, whether a point is over the
/// NavMesh or over water, and the walkable point under or nearest a point.
/// </summary>
public class NavMeshUtility
{
    // How far from a point the NavMesh is looked for, as the scripts do.
    const float sampleDistance = 2f;

    /// <summary>
    /// A random walkable point within range of center (horizontally); false after 30 misses.
    /// </summary>
    public static bool RandomPoint(Vector3 center, float range, out Vector3 result)
    {
        for (int i = 0; i < 30; i++)
        {
            Vector3 randomPoint = center + Vector3.Scale(Random.insideUnitSphere, new Vector3(1f, 0f, 1f)) * range;
            NavMeshHit hit;
            if (NavMesh.SamplePosition(randomPoint, out hit, sampleDistance, NavMesh.AllAreas))
            {
                result = hit.position;
                return true;
            }
        }
        result = Vector3.zero;
        return false;
    }

    /// <summary>
    /// True when the NavMesh lies right under the point (or at it), not merely near it.
    /// </summary>
    public static bool IsOnNavMesh(Vector3 point)
    {
        NavMeshHit hit;
        if (!NavMesh.SamplePosition(point, out hit, sampleDistance, NavMesh.AllAreas))
        {
            return false;
        }
        return new Vector2(hit.position.x - point.x, hit.position.z - point.z).magnitude < 0.1f;
    }

    /// <summary>
    /// True when the first thing under the point, penguins, fish and hats aside, is water.
    /// </summary>
    public static bool IsAboveWater(Vector3 point)
    {
        RaycastHit hit;
        if (Physics.Raycast(point, Vector3.down, out hit, 30f, GroundMask(), QueryTriggerInteraction.Collide))
        {
            return hit.collider.gameObject.layer == LayerMask.NameToLayer(LayerConstant.Water);
        }
        return false;
    }

    /// <summary>
    /// The walkable point nearest the ground under the point (or the point itself when nothing
    /// solid is under it).
    /// </summary>
    public static bool getGroundedPoint(Vector3 point, out Vector3 grounded)
    {
        Vector3 ground = point;
        RaycastHit rayHit;
        if (Physics.Raycast(point, Vector3.down, out rayHit, 30f, GroundMask(), QueryTriggerInteraction.Ignore))
        {
            ground = rayHit.point;
        }
        NavMeshHit hit;
        if (NavMesh.SamplePosition(ground, out hit, 10f, NavMesh.AllAreas))
        {
            grounded = hit.position;
            return true;
        }
        grounded = Vector3.zero;
        return false;
    }

    static int GroundMask()
    {
        return ~(1 << LayerMask.NameToLayer(LayerConstant.Player) | 1 << LayerMask.NameToLayer(LayerConstant.Fish)
            | 1 << LayerMask.NameToLayer(LayerConstant.Hat));
    }
}
