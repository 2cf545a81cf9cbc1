/*
 * Behavior-tree action that picks up the GameObject in the shared fish variable. It parents the
 * fish to this agent, freezes its physics, and records this PlayerController as the holder both on
 * the player and in GameController.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Random=UnityEngine.Random;


namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Action")]
    public class StoreFish : Action
    {
        public SharedGameObject fish;
		public SharedBool storeFishProperty;
		private PlayerController playerController;

        public override void OnAwake()
        {
            playerController = this.GetComponent<PlayerController>();

        }

        public override TaskStatus OnUpdate()
        {
			fish.Value.tag = "Untagged";
			// Parenting comes first so that the zeroed local position and rotation below place the
			// fish exactly at this agent's origin.
			fish.Value.transform.parent = transform;
			fish.Value.transform.localPosition = Vector3.zero;
			fish.Value.transform.localRotation = Quaternion.identity;
			fish.Value.GetComponent<BoxCollider>().enabled = false;
			fish.Value.GetComponent<Rigidbody>().isKinematic = true;
            storeFishProperty.Value = true;
			playerController.hasFish = true;
			playerController.handledFish = fish.Value;
			GameController.instance.currentFishPlayer = playerController;
			return TaskStatus.Success;
        }
        
        public override void OnReset()
        {
            storeFishProperty.Value = false;
        }
    }
}
