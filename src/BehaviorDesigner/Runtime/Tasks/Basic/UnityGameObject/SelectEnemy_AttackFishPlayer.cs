/*
 * Copies GameController.instance.currentFishPlayer into the shared target with no team check, so
 * the selected player can be on either team. Succeeds when a fish player exists; when there is
 * none, target is set to null and the task fails.
 */
using UnityEngine;
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Action")]
    public class SelectEnemy_AttackFishPlayer : Action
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
            var fishPlayer = GameController.instance.currentFishPlayer;
            target.Value = fishPlayer ? fishPlayer.gameObject : null;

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
