/*
 * Behavior-tree conditional that succeeds when any player in GameController.instance.totalPlayers
 * is on a different team from this agent's PlayerController, and fails otherwise, including when
 * the list is empty.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Random=UnityEngine.Random;


namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if the has enemy Alive, otherwise Failure.")]
    public class HasEnemy : Conditional
    {
        private PlayerController playerController;

        public override void OnAwake()
        {
            this.playerController = this.GetComponent<PlayerController>();
        }
     

        public override TaskStatus OnUpdate()
        {
            bool result = false;
            // The scan stops at the first opposing player, so list order does not change the
            // result.
            foreach (PlayerController p in GameController.instance.totalPlayers)
            {
                if (p.team != playerController.team) {
                    result = true;
					break;
                }
            }

            return result ? TaskStatus.Success : TaskStatus.Failure;
        }
    }


}
