// Stand-in for Behavior Designer's built-in SetFieldValue task: sets a field of a component on the tree's own
// object, found by the component's type name. The trees set bool fields only.
namespace BehaviorDesigner.Runtime.Tasks
{
    public class SetFieldValue : Action
    {
        public SharedString componentName;
        public SharedString fieldName;
        public SharedBool fieldValue;

        public override TaskStatus OnUpdate()
        {
            foreach (UnityEngine.Component component in gameObject.GetComponents<UnityEngine.Component>())
            {
                if (component.GetType().Name == componentName.Value)
                {
                    component.GetType().GetField(fieldName.Value).SetValue(component, fieldValue.Value);
                    return TaskStatus.Success;
                }
            }
            return TaskStatus.Failure;
        }
    }
}
