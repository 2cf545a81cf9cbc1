/*
 * A behavior-tree conditional that succeeds when the fish lies within distance (20 by default) of
 * the opposing king. It mirrors the own-king check with the names swapped.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if the has fish in teamate, otherwise Failure.")]
    public class IsFishInDistance2TheirKing : Conditional
    {
        private PlayerController playerController;
        public float distance = 20f;


        public IsFishInDistance2TheirKing()
        {

        }
        public override void OnAwake()
        {
            playerController = GetComponent<PlayerController>();
        }

        public override TaskStatus OnUpdate()
        {
            // Team 1 looks up "Team2King" and any other team looks up "Team1King". The result is
            // cached in enemyTarget and searched for again only while it is null.
            if (playerController.enemyTarget == null)
                playerController.enemyTarget = playerController.team == 1 ? GameObject.Find("Team2King") : GameObject.Find("Team1King");

            if (GameController.instance.fish == null || playerController.enemyTarget == null)
            {
                return TaskStatus.Failure;
            }

            float _distance = Vector3.Distance(playerController.enemyTarget.transform.position, GameController.instance.fish.transform.position);
            return _distance < distance ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
