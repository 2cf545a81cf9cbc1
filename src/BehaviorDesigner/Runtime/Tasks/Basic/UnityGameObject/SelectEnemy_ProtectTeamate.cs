/*
 * Looks for the opponent most threatening to the current fish player and stores it as the shared
 * target. A threat must be controllable, on another team, within 25 units of the fish player and
 * facing it. The threat closest to the fish player is chosen, and the task fails when there is
 * none.
 */
using UnityEngine;
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Action")]
    public class SelectEnemy_ProtectTeamate : Action
    {
        [Tooltip("the enemy target")]
        public SharedGameObject target;

        PlayerController playerController;
        public override void OnAwake()
        {
            playerController = GetComponent<PlayerController>();
        }


        public override TaskStatus OnUpdate()
        {
            // Without a fish player nobody is selected.
            var fishPlayer = GameController.instance.currentFishPlayer;

            // The facing test requires the dot product of the player's forward with the unit
            // direction to the fish player to exceed 0.8, a cone of about 37 degrees. Example:
            // forward (0,0,1) and the fish player offset (3,0,4) gives direction (0.6,0,0.8) and a
            // dot of exactly 0.8, which is excluded. Because fishPlayer!=null is tested inside the
            // filter, a null fish player yields no candidates, and OrderBy never reads its
            // position.
            var threats = GameController.instance.totalPlayers.Where(p=>fishPlayer!=null&&Vector3.Dot(p.transform.forward,(fishPlayer.transform.position-p.transform.position).normalized)>0.8f&&Vector3.Distance(p.transform.position,fishPlayer.transform.position)<25f&&p.team != playerController.team&&p.canControl).OrderBy(p => Vector3.Distance(p.transform.position, fishPlayer.transform.position));
            var select = threats.FirstOrDefault();
            target.Value = select ? select.gameObject : null;

            if(target.Value==null)
                return TaskStatus.Failure;
            else
                return TaskStatus.Success;
        }
        public override void OnReset()
        {
            target.Value = null;
        }
    }
}
