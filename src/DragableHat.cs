/*
 * Spawns a copy of the hat prefab picked by index when a drag starts and keeps it under the
 * pointer while dragging. On release it gives the copy physics so it falls. OnBeginDrag creates
 * the object in dragObj, and OnDrag and OnEndDrag then work on it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class DragableHat : MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private GameObject dragObj;

    public int index;

    public GameObject[] hats;

    RectTransform canvasRect;



    void Start()
    {
        // The root of this object's hierarchy is used as the canvas that pointer positions are
        // projected onto.
        canvasRect = transform.root.GetComponent<RectTransform>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        dragObj = GameObject.Instantiate(hats[index]);

        ObjFollowMouse(eventData);
    }
    private void ObjFollowMouse(PointerEventData eventData)
    {
        

        if (dragObj != null)
        {
            var dragTrans = dragObj.transform;
            Vector3 globalMousePos;
            // If the pointer cannot be mapped onto the canvas plane through Camera.main, the hat
            // keeps its last position.
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(canvasRect, eventData.position, Camera.main, out globalMousePos))
            {
                dragTrans.position = globalMousePos;
                dragTrans.rotation = hats[index].transform.rotation;
            }
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        ObjFollowMouse(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        var rb = dragObj.gameObject.AddComponent<Rigidbody>();
        // The hat is named after its prefab index, so index 3 gives the name "3".
        dragObj.name = "" + index;
        dragObj.gameObject.tag = "Hat";
        rb.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
        dragObj.AddComponent<ConstantForce>().force = Vector3.down * 10;
    }
}
