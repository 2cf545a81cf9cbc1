/*
 * Finds a hat that is not this agent's own and still stands above a height of -0.5, and stores it
 * in the shared target. Each GameObject tagged "Hat" must be named with an integer, which is
 * compared with playerController.hatIndex. The first match in FindGameObjectsWithTag order wins,
 * and the task fails with target null when none qualifies.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Action")]
    [TaskDescription("SelecHat")]
    public class SelectHat : Action
    {
        public SharedGameObject target;
        PlayerController playerController;
        public override void OnAwake()
        {
            base.OnAwake();
            playerController = GetComponent<PlayerController>();
        }
        public override TaskStatus OnUpdate()
        {
            var hats = GameObject.FindGameObjectsWithTag("Hat");
            foreach (var other in hats)
            {
                // int.Parse throws FormatException for a name that is not an integer, which ends
                // this update with an exception.
                var index = int.Parse(other.name);
                if (index != playerController.hatIndex)
                {
                    if (other.transform.position.y > -0.5f)
                    {
                        target.Value = other;
                        return TaskStatus.Success;
                    }
                }
            }
            // No other hat stands above -0.5.
            target.Value = null;
            return TaskStatus.Failure;
        }
    }
}
