/*
 * Moves a player across navigation-mesh off-mesh links by hand instead of letting the NavMeshAgent
 * cross them itself. The agent sits on a child object, and all movement is applied to the parent
 * or through the PlayerController found on it. A listener coroutine checks every frame and runs
 * one traversal coroutine at a time, chosen by m_Method. The jump methods hand the crossing to
 * PlayerController physics and wait for landing before deciding whether to complete the link or
 * retry it. Sliding skips the current link.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class AgentLinkMover : MonoBehaviour
{
    PlayerController playerController;
    public void Awake()
    {
        // This requires the agent's object to have a parent carrying a PlayerController; the
        // listener reads it every frame.
        playerController = transform.parent.GetComponent<PlayerController>();
    }
    public void OnEnable()
    {
        StartCoroutine(StartListenAgentLink());
    }
    public void OnDisable()
    {
        // This stops the listener together with any traversal in progress, so a crossing
        // interrupted here is left incomplete.
        StopAllCoroutines();
    }
    public IEnumerator StartListenAgentLink()
    {
        var agent = GetComponent<NavMeshAgent>();
        // With automatic traversal off, the agent halts at each link and isOnOffMeshLink stays
        // true until CompleteOffMeshLink is called.
        agent.autoTraverseOffMeshLink = false;
        while (true)
        {
            // Yielding on each started coroutine pauses the listener until that traversal
            // finishes. A value of m_Method not matched below leaves the agent waiting on the
            // link.
            if (agent.isOnOffMeshLink && playerController.canControl && !playerController.isSlide)
            {
                if (m_Method == OffMeshLinkMoveMethod.NormalSpeed)
                    yield return StartCoroutine(NormalSpeed(agent));
                else if (m_Method == OffMeshLinkMoveMethod.Parabola)
                    yield return StartCoroutine(Parabola(agent, 2f, 0.5f));
                else if (m_Method == OffMeshLinkMoveMethod.JumpJump)
                    yield return StartCoroutine(JumpJump(agent, 2f, 0.5f));
            }

            // While sliding, the link is completed at once, so the agent skips it.
            if (playerController.isSlide && agent.enabled)
            {
                agent.CompleteOffMeshLink();
            }

            yield return null;
        }
    }
    /// <summary>
    /// Slides the parent in a straight line at agent.speed units per second; for example, speed 3.5
    /// with a 0.02 s frame moves it 0.07 units.
    /// </summary>
    IEnumerator NormalSpeed(NavMeshAgent agent)
    {
        OffMeshLinkData data = agent.currentOffMeshLinkData;
        // The parent's end point: the link's end less the agent child's offset from its parent.
        Vector3 endPos = data.endPos + Vector3.up * agent.baseOffset + agent.transform.parent.position - agent.transform.position;
        while (agent.transform.parent.position != endPos)
        {
            // MoveTowards lands exactly on endPos once within one step, which ends the loop.
            agent.transform.parent.position = Vector3.MoveTowards(agent.transform.parent.position, endPos, agent.speed * Time.deltaTime);
            yield return null;
        }
        // Completing after arrival lets the agent continue its path from the link's far end.
        agent.CompleteOffMeshLink();
    }
    /// <summary>
    /// Follows the same sequence as Parabola but adds a second jump on long links; height and
    /// duration are not read.
    /// </summary>
    IEnumerator JumpJump(NavMeshAgent agent, float height, float duration)
    {
        // Giving up without completing the link leaves the agent on it, so the listener tries
        // again on the next frame.
        if (!playerController.canJump())
            yield break;
        OffMeshLinkData data = agent.currentOffMeshLinkData;
        // The raw end points, without baseOffset, are measured here; this value decides the second
        // jump.
        float distance = Vector3.Distance(data.startPos, data.endPos);
        Vector3 startPos = data.startPos;
        Vector3 endPos = data.endPos + Vector3.up * agent.baseOffset;
        Vector3 horizontalDirection = endPos - startPos;
        // The length is taken before y is cleared, so it includes the climb. For example, start
        // (0,0,0) and end (3,4,0) give 5, then a flat direction of (3,0,0).
        float offMeshLinkDistance = horizontalDirection.magnitude;
        horizontalDirection.y = 0;
        // A fish is thrown first only when one is carried, water is ahead within 10 and the link
        // is longer than 2.5.
        if (playerController.hasFish && playerController.hasWaterInFrontOfMe(transform.forward, 10) && offMeshLinkDistance > 2.5f)
        {
            // This is the flat direction scaled to length 0.5; for example, (3,0,4) gives
            // (0.3,0.4).
            Vector2 throwDirection = new Vector2(horizontalDirection.x, horizontalDirection.z).normalized * 0.5f;
            playerController.throwDirection = throwDirection;
            playerController.StopMove();
            yield return new WaitForSeconds(0.5f);
            playerController.ThrowFish(throwDirection);
            playerController.resetSpeedBuff();
        }

        playerController.aiMoveDirection = horizontalDirection;
        playerController.setOffMeshLinkJumpDirection(horizontalDirection);

        float jumpStartTime = Time.timeSinceLevelLoad;
        Vector3 jumpStartPoint = playerController.transform.position;
        playerController.transform.rotation = Quaternion.LookRotation(horizontalDirection);
        playerController.Jump();
        // The unnormalized direction is scaled, so launch speed grows with link length: 3 units
        // flat gives 150.
        playerController.SetHorizontalVelocity(horizontalDirection * 50);

        if (distance > 6f)
        {
            // The second jump is scheduled 0.35 s after takeoff, only when the link ends are more
            // than 6 apart.
            MovementEffects.Timing.Instance.CallDelayedOnInstance(.35f, () =>
            {
                playerController.SecoundJump();
            });
        }
        yield return new WaitUntil(() => playerController.onGround);

        // After landing, horizontal speed is cut to a tenth.
        playerController.SetHorizontalVelocity(playerController.horizontalVelocity * 0.1f);
        playerController.PlayAnimation("Run");

        Vector3 fromStart = playerController.transform.position - data.startPos;
        fromStart.y = 0;
        Vector3 fromEnd = playerController.transform.position - data.endPos;
        fromEnd.y = 0;

        // A height change above 1 unit counts as reaching the other level. Otherwise, landing
        // nearer the start ends without completing, so the jump is retried. For example, flat
        // distances of 1 from the start and 4 from the end compare 1 with 16.
        if (Mathf.Abs(playerController.transform.position.y - jumpStartPoint.y) > 1)
        {
            if (agent.enabled) agent.CompleteOffMeshLink();
        }
        else
        {
            if (fromStart.sqrMagnitude < fromEnd.sqrMagnitude)
            {
                yield break;
            }
            if (agent.enabled) agent.CompleteOffMeshLink();
        }
    }

    /// <summary>
    /// Jumps across with PlayerController physics and settles the link after landing, the same as
    /// JumpJump without the second jump.
    /// </summary>
    IEnumerator Parabola(NavMeshAgent agent, float height, float duration)
    {
        if (!playerController.canJump())
            yield break;
        OffMeshLinkData data = agent.currentOffMeshLinkData;
        Vector3 startPos = data.startPos;
        Vector3 endPos = data.endPos + Vector3.up * agent.baseOffset;
        Vector3 horizontalDirection = endPos - startPos;
        float offMeshLinkDistance = horizontalDirection.magnitude;
        horizontalDirection.y = 0;
        if (playerController.hasFish && playerController.hasWaterInFrontOfMe(transform.forward, 10) && offMeshLinkDistance > 2.5f)
        {
            Vector2 throwDirection = new Vector2(horizontalDirection.x, horizontalDirection.z).normalized * 0.5f;
            playerController.throwDirection = throwDirection;
            playerController.StopMove();
            yield return new WaitForSeconds(0.5f);
            playerController.ThrowFish(throwDirection);
            playerController.resetSpeedBuff();
        }

        playerController.aiMoveDirection = horizontalDirection;
        playerController.setOffMeshLinkJumpDirection(horizontalDirection);

        float jumpStartTime = Time.timeSinceLevelLoad;
        Vector3 jumpStartPoint = playerController.transform.position;
        playerController.transform.rotation = Quaternion.LookRotation(horizontalDirection);
        playerController.Jump();
        playerController.SetHorizontalVelocity(horizontalDirection * 50);

        yield return new WaitUntil(() => playerController.onGround);

        playerController.SetHorizontalVelocity(playerController.horizontalVelocity * 0.1f);
        playerController.PlayAnimation("Run");

        Vector3 fromStart = playerController.transform.position - data.startPos;
        fromStart.y = 0;
        Vector3 fromEnd = playerController.transform.position - data.endPos;
        fromEnd.y = 0;

        if (Mathf.Abs(playerController.transform.position.y - jumpStartPoint.y) > 1)
        {
            if (agent.enabled) agent.CompleteOffMeshLink();
        }
        else
        {
            if (fromStart.sqrMagnitude < fromEnd.sqrMagnitude)
            {
                yield break;
            }
            if (agent.enabled) agent.CompleteOffMeshLink();
        }
    }
    /// <summary>
    /// Moves the parent from the agent's position toward the link end, adding m_Curve's value as
    /// height, over duration seconds. For example, 0.5 s at 0.02 s per frame takes 25 steps.
    /// </summary>
    IEnumerator Curve(NavMeshAgent agent, float duration)
    {
        OffMeshLinkData data = agent.currentOffMeshLinkData;
        Vector3 startPos = agent.transform.position;
        Vector3 endPos = data.endPos + Vector3.up * agent.baseOffset;
        float normalizedTime = 0.0f;
        while (normalizedTime < 1.0f)
        {
            float yOffset = m_Curve.Evaluate(normalizedTime);
            agent.transform.parent.position = Vector3.Lerp(startPos, endPos, normalizedTime) + yOffset * Vector3.up;
            normalizedTime += Time.deltaTime / duration;
            yield return null;
        }
    }

    /// <summary>
    /// This selects the traversal used by the listener; the default is Parabola.
    /// </summary>
    public OffMeshLinkMoveMethod m_Method = OffMeshLinkMoveMethod.Parabola;
    /// <summary>
    /// Only Curve reads this, evaluating it at progress values from 0 to 1.
    /// </summary>
    public AnimationCurve m_Curve = new AnimationCurve();
}
