/*
 * A behavior-tree conditional that succeeds only when an active object named "HatsPanelUI" exists
 * and no active object tagged "Hat" remains. It fails in every other case.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    public class HasHatPanelOpen : Conditional
    {
        private PlayerController playerController;

        public HasHatPanelOpen()
        {
        }

        public override void OnAwake()
        {
            base.OnAwake();
            playerController = GetComponent<PlayerController>();
        }

        public override TaskStatus OnUpdate()
        {
            // Both lookups search the whole scene on every tick, and GameObject.Find and
            // FindGameObjectsWithTag return only active objects.
            GameObject[] hats = GameObject.FindGameObjectsWithTag("Hat");

            GameObject hatUI = GameObject.Find("HatsPanelUI");

            if (hatUI != null && hats.Length == 0)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
