// Stand-in for the Bezier spline asset's BezierMaster (rebuilds the drawn curve; nothing is drawn here).
using UnityEngine;

public class BezierMaster : MonoBehaviour
{
    public int segments = 20;
    // The world points of the curve as last built.
    public Vector3[] curve = new Vector3[0];

    // Samples this object's spline again. There are no colliders, so updatePhysics changes nothing.
    public void UpdateMaster(bool updatePhysics)
    {
        BezierSpline spline = GetComponent<BezierSpline>();
        Vector3[] built = new Vector3[segments + 1];
        for (int i = 0; i <= segments; i++)
        {
            built[i] = spline.GetPoint((float)i / segments);
        }
        curve = built;
    }
}
