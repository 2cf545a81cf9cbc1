// Stand-in for Easy Touch Controls' ETCJoystick (a touch stick; the host raises its events).
using UnityEngine;
using UnityEngine.Events;

public class ETCJoystick : MonoBehaviour
{
    public class OnMoveHandler : UnityEvent<Vector2>
    {
    }

    public class OnMoveEndHandler : UnityEvent
    {
    }

    // Raised while the stick is held off centre, with its position; onMoveEnd when let go.
    public OnMoveHandler onMove = new OnMoveHandler();
    public OnMoveEndHandler onMoveEnd = new OnMoveEndHandler();
}
