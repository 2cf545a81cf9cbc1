/*
 * A behavior-tree conditional that succeeds when an enemy is charging at this agent from close
 * range. It uses the same facing and momentum rules as the surround check but a tighter 10-unit
 * radius, and it stores the first such enemy in evadeTarget.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if the has fish in teamate, otherwise Failure.")]
    public class IsSelfInDanger : Conditional
    {
        public SharedGameObject evadeTarget;
        private PlayerController playerController;
        
        public IsSelfInDanger()
        {

        }
        public override void OnAwake()
        {
            playerController = GetComponent<PlayerController>();
        }
        public override TaskStatus OnUpdate()
        {
            bool hasEnemySurrounding = false;
            foreach (var p in GameController.instance.totalPlayers)
            {

                if (p.team != playerController.team && !p.hasFish && p.canControl) //check Enemy Or not.
                {
                    if (Vector3.Dot(p.transform.forward, (playerController.transform.position - p.transform.position).normalized) > 0.8f &&
                p.mass * p.currentHorizontalVelocityLength > 10f)
                    {
                        // Only enemies closer than 10 units count. The surround check accepts up
                        // to 20, so this task triggers on a subset of those cases.
                        if (Vector3.Distance(p.transform.position, playerController.transform.position) < 10)
                        {
                            hasEnemySurrounding = true;
                            // The loop stops at the first qualifying enemy. evadeTarget is never
                            // cleared on Failure, so it can still hold an earlier enemy.
                            evadeTarget.Value = p.gameObject;
                            break;
                        }
                    }
                }
            }

            return hasEnemySurrounding ? TaskStatus.Success : TaskStatus.Failure;
            }     
        }
    }
