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
                // Hat object names must be integers, or int.Parse throws.
                var index = int.Parse(other.name);
                if (index != playerController.hatIndex)
                {
                    // A hat lower than -0.5 on y is skipped.
                    if (other.transform.position.y > -0.5f)
                    {
                        target.Value = other;
                        return TaskStatus.Success;
                    }
                }
            }
            // Throws when no object is tagged Hat; the fallback may be this player's own hat or
            // one below -0.5.
            target.Value = hats[0];
            return TaskStatus.Success;
        }
    }
}
