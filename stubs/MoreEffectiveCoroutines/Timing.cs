// Stand-in for More Effective Coroutines' Timing (delayed and periodic calls on scaled time).
using System.Collections.Generic;
using UnityEngine;

namespace MovementEffects
{
    /// <summary>
    /// Unlike More Effective Coroutines, where Timing is a MonoBehaviour on a scene object, this is
    /// a plain class whose calls are run from EngineLoop.AfterUpdate.
    /// </summary>
    public class Timing
    {
        class Call
        {
            internal System.Action action;
            internal System.Action onDone;
            internal string tag;
            internal double elapsed;
            internal double next;
            // 0 for a single delayed call.
            internal float period;
            internal float timeframe;
            internal int frame;
            internal bool killed;
        }

        static Timing instance;
        static readonly List<Call> calls = new List<Call>();

        public static Timing Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Timing();
                }
                return instance;
            }
        }

        static Timing()
        {
            EngineLoop.AfterUpdate += Update;
            EngineLoop.OnReset += calls.Clear;
        }

        public static void CallDelayed(float delay, System.Action action)
        {
            Add(new Call { action = action, next = delay });
        }

        public void CallDelayedOnInstance(float delay, System.Action action, string tag = null)
        {
            Add(new Call { action = action, next = delay, tag = tag });
        }

        // Calls action every period until timeframe has passed, then onDone.
        public void CallPeriodicallyOnInstance(float timeframe, float period, System.Action action, string tag, System.Action onDone)
        {
            Add(new Call { action = action, onDone = onDone, tag = tag, next = period, period = period, timeframe = timeframe });
        }

        public static void KillCoroutines()
        {
            Kill(null);
        }

        public void KillCoroutinesOnInstance()
        {
            Kill(null);
        }

        public void KillCoroutinesOnInstance(string tag)
        {
            Kill(tag);
        }

        static void Add(Call call)
        {
            call.frame = Time.frameCount;
            calls.Add(call);
        }

        static void Kill(string tag)
        {
            foreach (Call call in calls.ToArray())
            {
                if (tag == null || call.tag == tag)
                {
                    call.killed = true;
                    calls.Remove(call);
                }
            }
        }

        // Time counts from the frame after the call was made.
        static void Update()
        {
            foreach (Call call in calls.ToArray())
            {
                if (call.killed || call.frame == Time.frameCount)
                {
                    continue;
                }
                call.elapsed += Time.deltaTime;
                try
                {
                    if (call.period <= 0f)
                    {
                        if (call.elapsed >= call.next - 1e-6)
                        {
                            calls.Remove(call);
                            call.action();
                        }
                        continue;
                    }
                    while (!call.killed && call.elapsed >= call.next - 1e-6 && call.next <= call.timeframe)
                    {
                        call.next += call.period;
                        call.action();
                    }
                    if (!call.killed && call.next > call.timeframe)
                    {
                        calls.Remove(call);
                        if (call.onDone != null)
                        {
                            call.onDone();
                        }
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    calls.Remove(call);
                }
            }
        }
    }
}
