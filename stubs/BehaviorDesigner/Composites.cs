// Stand-in for Behavior Designer's parent tasks and its two composites, Sequence and Selector.
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class ParentTask : Task
    {
        public List<Task> children = new List<Task>();
    }

    public enum AbortType
    {
        None,
        Self,
        LowerPriority,
        Both
    }

    public abstract class Composite : ParentTask
    {
        public AbortType abortType;
        protected int currentChild;

        public override void OnStart()
        {
            currentChild = 0;
        }
    }

    // Runs its children in order: fails on the first failure, succeeds when all succeed. With a Self
    // (or Both) abort, the conditionals before a running child are checked again each tick, and one that no
    // longer succeeds ends that child and fails the sequence.
    public class Sequence : Composite
    {
        public override TaskStatus OnUpdate()
        {
            for (int i = 0; (abortType == AbortType.Self || abortType == AbortType.Both) && i < currentChild; i++)
            {
                if (children[i] is Conditional && children[i].Run() != TaskStatus.Success)
                {
                    BehaviorTree.EndRunning(children[currentChild]);
                    return TaskStatus.Failure;
                }
            }
            for (; currentChild < children.Count; currentChild++)
            {
                TaskStatus status = children[currentChild].Run();
                if (status != TaskStatus.Success)
                {
                    return status;
                }
            }
            return TaskStatus.Success;
        }
    }

    // Runs its children in order: succeeds on the first success, fails when all fail. While a child
    // runs, each earlier child with a LowerPriority (or Both) abort is tried again every tick, and one that
    // then succeeds or runs ends the running child and takes its place.
    public class Selector : Composite
    {
        public override TaskStatus OnUpdate()
        {
            for (int i = 0; i < currentChild; i++)
            {
                TaskStatus status = children[i] is Composite branch && (branch.abortType == AbortType.LowerPriority || branch.abortType == AbortType.Both)
                    ? children[i].Run() : TaskStatus.Failure;
                if (status == TaskStatus.Success || status == TaskStatus.Running)
                {
                    BehaviorTree.EndRunning(children[currentChild]);
                    currentChild = i;
                    return status;
                }
            }
            for (; currentChild < children.Count; currentChild++)
            {
                TaskStatus status = children[currentChild].Run();
                if (status != TaskStatus.Failure)
                {
                    return status;
                }
            }
            return TaskStatus.Failure;
        }
    }
}
