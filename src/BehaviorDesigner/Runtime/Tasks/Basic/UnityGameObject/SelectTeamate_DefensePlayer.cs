/*
 * Selects the nearest teammate, other than this agent, whose attackType equals 3, and writes its
 * GameObject to the shared target. The task succeeds when such a teammate exists and fails
 * otherwise; canControl is not checked here.
 */
using UnityEngine;
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Action")]
    public class SelectTeamate_DefensePlayer : Action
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
            // Ranked by distance from this agent; equal distances keep the order of totalPlayers.
            var defenders = GameController.instance.totalPlayers.Where(a => a.team == playerController.team && a!=playerController && a.attackType==3).OrderBy(a => Vector3.Distance(transform.position, a.transform.position));

            var select = defenders.FirstOrDefault();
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
