// Stand-in for Behavior Designer's task base classes (Task, Action, Conditional, TaskStatus).
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Inactive,
        Failure,
        Success,
        Running
    }

    public abstract class Task
    {
        protected GameObject gameObject;
        protected Transform transform;
        [System.NonSerialized]
        internal BehaviorTree owner;
        [System.NonSerialized]
        internal bool isRunning;

        public virtual void OnAwake()
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        public virtual void OnEnd()
        {
        }

        public virtual void OnReset()
        {
        }

        public virtual void OnCollisionEnter(Collision collision)
        {
        }

        protected T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal void Bind(BehaviorTree tree)
        {
            owner = tree;
            isRunning = false;
            gameObject = tree.gameObject;
            transform = tree.transform;
        }

        // One tick: starts the task if needed, updates it and ends it once it is no longer running.
        // A tree disabled meanwhile answers Inactive, so its parents stop too.
        internal TaskStatus Run()
        {
            if (!owner.isExecuting)
            {
                return TaskStatus.Inactive;
            }
            if (!isRunning)
            {
                isRunning = true;
                OnStart();
            }
            TaskStatus status = isRunning ? OnUpdate() : TaskStatus.Inactive;
            if (status != TaskStatus.Running && isRunning)
            {
                isRunning = false;
                OnEnd();
            }
            return status;
        }
    }

    public abstract class Action : Task
    {
    }

    public abstract class Conditional : Task
    {
    }
}
