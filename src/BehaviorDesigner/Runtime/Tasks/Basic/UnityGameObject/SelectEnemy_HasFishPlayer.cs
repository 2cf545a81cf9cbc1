/*
 * Finds the nearest opponent whose hasFish flag is set and writes its GameObject to the shared
 * target, succeeding if one exists. Unlike the closest-player selector, it does not filter on
 * canControl. It excludes this agent explicitly and ranks candidates by distance from this agent.
 */
using UnityEngine;
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Action")]
    public class SelectEnemy_HasFishPlayer : Action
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
            // With several carriers on the opposing team, the one closest to this agent comes
            // first; with none, FirstOrDefault yields null and the task fails.
            var fishEnemies = GameController.instance.totalPlayers.Where(a => a.team != playerController.team&&a!=playerController&&a.hasFish).OrderBy(a => Vector3.Distance(transform.position, a.transform.position));

            var select = fishEnemies.FirstOrDefault();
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
