// Stand-in for Behavior Designer's BehaviorTree component (ticks its task tree once a frame).
using System;
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class BehaviorTree : MonoBehaviour
    {
        public Task rootTask;
        public bool startWhenEnabled = true;
        // Runtime state, which a copy made by Instantiate does not take over.
        [NonSerialized]
        internal bool isExecuting;
        [NonSerialized]
        bool started;
        [NonSerialized]
        bool resumeOnEnable;
        [NonSerialized]
        bool tasksAwoken;

        public void EnableBehavior()
        {
            ClaimGraph();
            if (isExecuting || rootTask == null)
            {
                return;
            }
            isExecuting = true;
            started = true;
            if (!tasksAwoken)
            {
                tasksAwoken = true;
                foreach (Task task in All(rootTask))
                {
                    try
                    {
                        task.OnAwake();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        // Stops the tree: running tasks get OnEnd; the next EnableBehavior starts from the root.
        public void DisableBehavior()
        {
            ClaimGraph();
            if (!isExecuting)
            {
                return;
            }
            isExecuting = false;
            EndRunning(rootTask);
        }

        void OnEnable()
        {
            ClaimGraph();
            if (resumeOnEnable || (startWhenEnabled && !started))
            {
                EnableBehavior();
            }
            resumeOnEnable = false;
        }

        void OnDisable()
        {
            resumeOnEnable = isExecuting;
            DisableBehavior();
        }

        // A finished root starts again on the next tick. An exception ends the run the same way.
        void Update()
        {
            if (!isExecuting)
            {
                return;
            }
            try
            {
                rootTask.Run();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                EndRunning(rootTask);
            }
        }

        void OnCollisionEnter(Collision collision)
        {
            if (!isExecuting)
            {
                return;
            }
            foreach (Task task in All(rootTask))
            {
                if (task.isRunning)
                {
                    task.OnCollisionEnter(collision);
                }
            }
        }

        // The tasks belong to this tree: a graph not bound to it yet (a new one, or this tree's copy
        // made by Instantiate, whose runtime state starts afresh) is bound here.
        void ClaimGraph()
        {
            if (rootTask == null || ReferenceEquals(rootTask.owner, this))
            {
                return;
            }
            foreach (Task task in All(rootTask))
            {
                task.Bind(this);
            }
        }

        static IEnumerable<Task> All(Task task)
        {
            yield return task;
            ParentTask parent = task as ParentTask;
            if (parent != null)
            {
                foreach (Task child in parent.children)
                {
                    foreach (Task t in All(child))
                    {
                        yield return t;
                    }
                }
            }
        }

        // Children end before their parents.
        internal static void EndRunning(Task task)
        {
            ParentTask parent = task as ParentTask;
            if (parent != null)
            {
                foreach (Task child in parent.children)
                {
                    EndRunning(child);
                }
            }
            if (!task.isRunning)
            {
                return;
            }
            task.isRunning = false;
            try
            {
                task.OnEnd();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
