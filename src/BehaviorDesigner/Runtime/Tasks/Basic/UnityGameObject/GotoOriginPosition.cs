/*
 * Computes this agent's slot on a line from (-10,0,-10) to (20,0,-10) and writes it into the
 * shared targetPosition for later tasks, succeeding in one update. The slot is the agent's index
 * in GameController.instance.totalPlayers divided by Home.userData.penguins.Count.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Action")]
    [TaskDescription("GotoOriginPosition")]
    public class GotoOriginPosition : Action
    {
        public SharedVector3 targetPosition;
        private PlayerController playerController;
        private Vector3 start = new Vector3(-10, 0,-10);
        private Vector3 end = new Vector3(20, 0, -10);
        public override void OnAwake()
        {
            base.OnAwake();
            playerController = GetComponent<PlayerController>();
        }

        public override TaskStatus OnUpdate()
        {
            var index = GameController.instance.totalPlayers.IndexOf(playerController);
            // Example: index 2 with a count of 6 gives t = 0.333, so x = -10 + 30 × 0.333 = 0.
            // IndexOf returns -1 for an unlisted controller, and Lerp clamps t to 0, giving start.
            targetPosition.Value = Vector3.Lerp(start, end, (float)index/Home.userData.penguins.Count);
            return TaskStatus.Success;
        }
    }
}
