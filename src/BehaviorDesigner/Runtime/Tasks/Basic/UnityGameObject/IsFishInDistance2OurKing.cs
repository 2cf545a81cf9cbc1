/*
 * A behavior-tree conditional that succeeds when the fish lies within distance (20 by default) of
 * this team's king. It fails if the fish or the king is missing.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if the has fish in teamate, otherwise Failure.")]
    public class IsFishInDistance2OurKing : Conditional
    {
        private PlayerController playerController;
        public float distance = 20f;


        public IsFishInDistance2OurKing()
        {

        }
        public override void OnAwake()
        {
            playerController = GetComponent<PlayerController>();
        }

        public override TaskStatus OnUpdate()
        {
            // The king is found by name: team 1 uses "Team1King" and any other team uses
            // "Team2King". The result is cached in kingTarget, so the scene search repeats only
            // while it stays null.
            if (playerController.kingTarget == null)
                playerController.kingTarget = playerController.team == 1 ? GameObject.Find("Team1King") : GameObject.Find("Team2King");

            if (GameController.instance.fish == null)
            {
                return TaskStatus.Failure;
            }

            if (playerController.kingTarget == null)
            {
                return TaskStatus.Failure;
            }
    
            float _distance = Vector3.Distance(playerController.kingTarget.transform.position, GameController.instance.fish.transform.position);

            // The comparison is strict: with distance 20, a fish exactly 20 units away gives
            // Failure.
            return _distance < distance ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
