/*
 * A behavior-tree conditional that applies only while the fish carrier is on this agent's team. It
 * succeeds when any enemy is within 20 units of that carrier and facing it.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if the has fish in teamate, otherwise Failure.")]
    public class IsFishTeamateInDanger : Conditional
    {

        private PlayerController playerController;

        public IsFishTeamateInDanger()
        {

        }
        public override void OnAwake()
        {
            playerController = GetComponent<PlayerController>();
        }
        public override TaskStatus OnUpdate()
        {
            // There is no carrier, or the carrier is an enemy, so there is nothing to protect.
            if (GameController.instance.currentFishPlayer == null || GameController.instance.currentFishPlayer.team != playerController.team)
                return TaskStatus.Failure;

            PlayerController fishPlayer = GameController.instance.currentFishPlayer;
            bool isFishTeamateInDanger = false;

            foreach (var p in GameController.instance.totalPlayers)
            {

                // An enemy facing the team mate holding the fish within 20 puts it in danger.
                if (p.team != playerController.team) //check Enemy Or not.
                {
                    // Dot above 0.8 means the enemy faces within about 36.9 degrees of the
                    // carrier. Unlike the self-danger checks, enemies are not filtered by
                    // canControl or hasFish.
                    if (Vector3.Dot(p.transform.forward, (fishPlayer.transform.position - p.transform.position).normalized) > 0.8f &&
                    Vector3.Distance(p.transform.position, fishPlayer.transform.position) < 20)
                    {
                        isFishTeamateInDanger = true;
                        break;
                    }
                }
            }

            return isFishTeamateInDanger ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
