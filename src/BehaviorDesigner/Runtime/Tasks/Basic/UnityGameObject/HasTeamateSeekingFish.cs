/*
 * A behavior-tree conditional that succeeds when another controllable teammate has isSeekingFish
 * set. When it succeeds, it clears this agent's own isSeekingFish flag.
 */
namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    using UnityEngine;
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if player can jump")]
    public class HasTeamateSeekingFish : Conditional
    {
        private PlayerController playerController;
        public HasTeamateSeekingFish()
        {

        }

        public override void OnAwake()
        {
            playerController = GetComponent<PlayerController>();
        }

        public override TaskStatus OnUpdate()
        {
            foreach (var player in GameController.instance.totalPlayers)
            {
                if (player.team == playerController.team && player != playerController && player.isSeekingFish && player.canControl)
                {
                    // The side effect happens before returning. Running this task on two teammates
                    // in turn leaves at most the first one that was checked still marked as
                    // seeking.
                    playerController.isSeekingFish = false;
                    return TaskStatus.Success;
                }
            }

            return TaskStatus.Failure;
        }
    }
}
