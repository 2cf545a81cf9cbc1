/*
 * A behavior-tree conditional that succeeds while the agent is airborne, without any sampling. On
 * the ground, it succeeds only if the navmesh lies near the agent's position.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine.AI;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if player is on navmesh")]
    public class IsOnNavMesh : Conditional
    {
        public float randomProbability = 0;
        private PlayerController playerController;


        public IsOnNavMesh()
        {

        }
        public override void OnAwake()
        {
            playerController = GetComponent<PlayerController>();
        }
        public override TaskStatus OnUpdate()
        {

            if(!playerController.onGround)
            {
                return TaskStatus.Success;
            }

            bool isOnNavMesh = false;
            NavMeshHit hit;
            // SamplePosition looks for the closest navmesh point within 2 units in any area.
            // Standing 3 units off the mesh therefore gives Failure.
            if (NavMesh.SamplePosition(transform.position, out hit, 2f, NavMesh.AllAreas))
            {
                isOnNavMesh = true;
            }
            
            return (isOnNavMesh) ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
