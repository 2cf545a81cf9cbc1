// Stand-in for Behavior Designer's parent tasks and its two composites, Sequence and Selector.
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class ParentTask : Task
    {
        public List<Task> children = new List<Task>();

        public void AddChild(Task child)
        {
            children.Add(child);
        }
    }

    public abstract class Composite : ParentTask
    {
        protected int currentChild;

        public override void OnStart()
        {
            currentChild = 0;
        }
    }

    // Runs its children in order: fails on the first failure, succeeds when all succeed.
    public class Sequence : Composite
    {
        public override TaskStatus OnUpdate()
        {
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

    // Runs its children in order: succeeds on the first success, fails when all fail.
    public class Selector : Composite
    {
        public override TaskStatus OnUpdate()
        {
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
