// Stand-in for Behavior Designer's BehaviorTree component (ticks its task tree once a frame).
using System;
using System.Collections.Generic;
using System.Reflection;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class BehaviorTree : MonoBehaviour
    {
        public Task rootTask;
        public bool startWhenEnabled = true;
        internal bool isExecuting;
        bool started;
        bool resumeOnEnable;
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

        // The tasks belong to one tree. A graph bound to another tree is cloned (each shared variable
        // once); one bound under another instance id is this tree's copy made by Instantiate. Either
        // way the tasks are bound to this tree and its run starts afresh, OnAwake included.
        void ClaimGraph()
        {
            if (rootTask == null || (ReferenceEquals(rootTask.owner, this) && rootTask.ownerId == GetInstanceID()))
            {
                return;
            }
            if (!ReferenceEquals(rootTask.owner, null) && !ReferenceEquals(rootTask.owner, this))
            {
                rootTask = Clone(rootTask, new Dictionary<SharedVariable, SharedVariable>());
            }
            foreach (Task task in All(rootTask))
            {
                task.Bind(this);
            }
            isExecuting = false;
            started = false;
            resumeOnEnable = false;
            tasksAwoken = false;
        }

        static Task Clone(Task task, Dictionary<SharedVariable, SharedVariable> shared)
        {
            Task copy = task.ShallowCopy();
            for (Type type = copy.GetType(); type != typeof(Task); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    SharedVariable variable = typeof(SharedVariable).IsAssignableFrom(field.FieldType) ? (SharedVariable)field.GetValue(copy) : null;
                    if (variable == null)
                    {
                        continue;
                    }
                    SharedVariable variableCopy;
                    if (!shared.TryGetValue(variable, out variableCopy))
                    {
                        variableCopy = variable.Copy();
                        shared[variable] = variableCopy;
                    }
                    field.SetValue(copy, variableCopy);
                }
            }
            ParentTask parent = copy as ParentTask;
            if (parent != null)
            {
                parent.children = parent.children.ConvertAll(child => Clone(child, shared));
            }
            return copy;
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
