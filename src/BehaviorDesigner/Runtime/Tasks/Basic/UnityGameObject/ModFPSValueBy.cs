/*
 * A behavior-tree conditional that throttles work to every third frame. It succeeds when
 * Time.frameCount is divisible by 3, for example on frames 3, 6 and 9, and fails on the frames in
 * between.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if player can jump")]
    public class ModFPSValueBy : Conditional
    {
        private int mod = 3;


        public ModFPSValueBy()
        {

        }

        public override TaskStatus OnUpdate()
        {
            if (Time.frameCount % mod == 0)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
