/*
 * Keeps the agent within 10 units of GameController.instance.currentFishPlayer. The inherited
 * SetDestination computes a NavMesh path, and its direction is handed to
 * PlayerController.aiMoveDirection. The fish player is re-read every update, so the followed
 * object changes when the fish changes hands. hasMoved marks the running phase, so Run and Idle0
 * each play once per transition. The task keeps Running while a fish player exists and fails when
 * there is none.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Movement;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    [TaskDescription("Follows the specified target using the Unity NavMesh.")]
    [TaskCategory("Movement")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/Movement/documentation.php?id=23")]
    [TaskIcon("Assets/Behavior Designer Movement/Editor/Icons/{SkinColor}FollowIcon.png")]
    public class FollowFishTeamate : NavMeshMovement
    {
        private GameObject target;
        /// <summary>
        /// True from the first update beyond moveDistance until the update that stops inside it;
        /// OnStart sets it back to false.
        /// </summary>
        private bool hasMoved = false;
        private PlayerController playerController = null;
        private Animator animator = null;

        [Tooltip("Start moving towards the target if the target is further than the specified distance")]
        private float moveDistance = 10;
        public override void OnAwake()
        {
            base.OnAwake();
            playerController = GetComponent<PlayerController>();
            animator = GetComponent<Animator>();
        }

        public override void OnStart()
        {
            base.OnStart();
            // Without a fish player OnUpdate fails.
            if (GameController.instance.currentFishPlayer != null)
                target = GameController.instance.currentFishPlayer.gameObject;
            hasMoved = false;
        }
        public override TaskStatus OnUpdate()
        {
            if (GameController.instance.currentFishPlayer == null)
                return TaskStatus.Failure;
            target = GameController.instance.currentFishPlayer.gameObject;
            if (target == null)
                return TaskStatus.Failure;
            var moveTargetPosition = target.transform.position;

            // The test uses >=, so a fish player 12 units away makes the agent run, while one 9
            // units away lets it stand.
            if ((moveTargetPosition - transform.position).magnitude >= moveDistance)
            {

                if (SetDestination(moveTargetPosition))
                    playerController.aiMoveDirection = direction;
                else
                    playerController.aiMoveDirection = Vector3.zero;
                if (!hasMoved )
                {
                    playerController.PlayAnimation("Run");
                }
                hasMoved = true;
            }
            else
            {
                if (hasMoved)
                {
                    // Inside range here, so after a run the NavMesh path is stopped, Idle0 plays
                    // once and hasMoved drops back to false.
                    if ((moveTargetPosition - transform.position).magnitude < moveDistance)
                    {
                        Stop();

                        if (hasMoved)
                        {
                            playerController.PlayAnimation("Idle0");
                        }
                        playerController.StopMove();
                        hasMoved = false;
                    }
                }

                if (!hasMoved)
                {
                    // In the idle phase, the controller is stopped on every update while the fish
                    // player stays close.
                    playerController.StopMove();
                }
            }
            return TaskStatus.Running;
        }
        public override void OnReset()
        {
            base.OnReset();
            moveDistance = 10;
        }
    }
}
