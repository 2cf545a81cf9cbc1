/*
 * A behavior-tree conditional that looks for the nearest controllable teammate within 25 units.
 * When one exists, it succeeds and writes that teammate's position into teamateNearbyPosition.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using System.Linq;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if the has fish in teamate, otherwise Failure.")]
    public class HasTeamateNearBy : Conditional
    {
 
        public SharedVector3 teamateNearbyPosition;
        private PlayerController playerController;



        public HasTeamateNearBy()
        {

        }
        public override void OnAwake()
        {
            playerController = GetComponent<PlayerController>();
        }
        public override TaskStatus OnUpdate()
        {
            // The filter keeps players on the same team that can be controlled, are closer than 25
            // units and are not this agent. OrderBy puts the nearest first, so FirstOrDefault
            // picks the closest.
            var teamatesNearBy = GameController.instance.totalPlayers
                .Where((a) => a.team == this.playerController.team && a.canControl && Vector3.Distance(transform.position, a.transform.position) < 25 && a != this.playerController)
                .OrderBy((a) => Vector3.Distance(transform.position, a.transform.position));

            var teamateNearBy = teamatesNearBy.FirstOrDefault();
            if (teamateNearBy != null)
            {
                // The shared position is written only when a teammate is found. On Failure it
                // keeps whatever value it held before.
                teamateNearbyPosition.Value = teamateNearBy.transform.position;
            }

            // Count() runs the deferred query again, so filtering and sorting happen a second time
            // on this tick.
            return teamatesNearBy.Count() >= 1 ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
