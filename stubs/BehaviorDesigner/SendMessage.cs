// Stand-in for Behavior Designer's built-in SendMessage task: sends a message to the tree's own object.
namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    public class SendMessage : Action
    {
        public SharedString message;

        public override TaskStatus OnUpdate()
        {
            gameObject.SendMessage(message.Value);
            return TaskStatus.Success;
        }
    }
}
