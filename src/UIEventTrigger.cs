using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Click handler: onClick2 gets the clicked object, onClick3 the world point clicked.
/// </summary>
public class UIEventTrigger : MonoBehaviour, IPointerClickHandler
{
    public Action<GameObject> onClick2;
    public Action<Vector3> onClick3;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick2 != null)
        {
            onClick2(gameObject);
        }
        if (onClick3 != null)
        {
            onClick3(eventData.pointerCurrentRaycast.worldPosition);
        }
    }
}
