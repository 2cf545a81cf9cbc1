/*
 * A behavior-tree conditional that sphere-casts from this agent's centre (position plus
 * centerOffset) to find an enemy straight ahead. The cast aims horizontally at the current target,
 * or along the agent's forward direction when there is no target. It succeeds only when the
 * nearest hit is a controllable enemy player, and it stores that player in target.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;


namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if Enemy AheadOfMe")]
    public class IsEnemyFrontOfMe : Conditional
    {
        public SharedGameObject target;
        private PlayerController playerController;

        public IsEnemyFrontOfMe()
        {

        }
        public override void OnAwake()
        {
            playerController = GetComponent<PlayerController>();
        }
        public override TaskStatus OnUpdate()
        {
            var center = transform.position + playerController.centerOffset;

            // The debug line always follows transform.forward, even when the cast aims at a
            // target.
            Debug.DrawLine(center, center + transform.forward * 10, Color.blue);

            var targetDir = Vector3.zero;

            if (target == null || target.Value == null)
            {
                targetDir = transform.forward;
            }
            else if (target != null && target.Value != null)
            {

                targetDir = target.Value.transform.position - transform.position;
                // Dropping y and then normalizing keeps the cast level and makes its length
                // exactly 10 units.
                targetDir.y = 0;
                targetDir = targetDir.normalized;
            }

            RaycastHit hitInfo = new RaycastHit();
            // The cast has radius 0.5 and length 10, hits all layers and ignores triggers. Only
            // the first hit is checked, so a wall or a teammate in between makes the task fail.
            if (Physics.SphereCast(transform.position + playerController.centerOffset, 0.5f, targetDir, out hitInfo, 10, Physics.AllLayers, QueryTriggerInteraction.Ignore))
            {
                if (hitInfo.collider.gameObject.layer == LayerMask.NameToLayer("Player"))
                {
                    // Any collider on the "Player" layer is expected to carry a PlayerController.
                    var hitPlayer = hitInfo.collider.GetComponent<PlayerController>();
                    if (hitPlayer.team != playerController.team && hitPlayer.canControl)
                    {
                        target.Value = hitPlayer.gameObject;
                        return TaskStatus.Success;
                    }

                }
                return TaskStatus.Failure;
            }

            return TaskStatus.Failure;
        }
    }
}
