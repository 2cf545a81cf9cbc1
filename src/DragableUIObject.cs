/*
 * Lets a UI element be dragged across a canvas, either as a fresh copy of a prefab or, when
 * keepOriginalObj is false, by moving its own grandparent. The dragged object is put on top of the
 * canvas and follows the pointer. On release, any battle order held by the dragged item is cleared
 * and the dragged object is destroyed, which in the non-copy mode is the grandparent itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;
public class DragableUIObject : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
    public Canvas canv;
    public GameObject dragObj_Prefab;
    private GameObject dragObj;
    private RectTransform canvasRect;
    public bool keepOriginalObj=true;

    // Use this for initialization
    void Start () {
        canvasRect = canv.transform as RectTransform;
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("OnBeginDrag");

        if (!keepOriginalObj)
        {
            dragObj = transform.parent.parent.gameObject;
        }
        else
        {
            dragObj = Instantiate(dragObj_Prefab);
        }

        

        var draggedCard = dragObj.GetComponentInChildren<DragableUIObject>();

        // With raycasts off on the dragged image, pointer events reach whatever lies under it,
        // such as a drop target.
        draggedCard.GetComponent<Image>().raycastTarget = false;

        dragObj.transform.SetParent(canv.transform, false);
        // As the last child, it is drawn above its siblings.
        dragObj.transform.SetAsLastSibling();

        ObjFollowMouse(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {

        ObjFollowMouse(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (eventData.pointerDrag!=null)
        {
            var dragged = eventData.pointerDrag;
            if (dragged != null)
            {
                var lastData = dragged.transform.GetComponent<PenguinDataSingleItem>();


                // The -1 check comes first, so battleOrder is never indexed with -1. The slot is
                // cleared only while it still holds this item's data.
                if (lastData.currentOrder!=-1 && Map.battleOrder[lastData.currentOrder] == lastData.data)
                {
                    //取消他已有指令的标记
                    var listItem = Map.instance.penguinDataItems.Where(a => a.data == lastData.data).FirstOrDefault();
                    if (listItem)
                        listItem.ShowMask(false);
                    Map.battleOrder[lastData.currentOrder] = null;
                }
            }

        }

        if (dragObj != null)
        {
            Destroy(dragObj);
        }

    }

    private void ObjFollowMouse(PointerEventData eventData)
    {


        if (dragObj != null)
        {
            var dragRect = dragObj.GetComponent<RectTransform>();
            Vector3 globalMousePos;
            // pressEventCamera is the camera that took the press, so the mapping matches the
            // canvas the drag began on.
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(canvasRect, eventData.position, eventData.pressEventCamera, out globalMousePos))
            {
                dragRect.position = globalMousePos;
                dragRect.rotation = canvasRect.rotation;//强制使控件方向与采集到参考一致
            }
        }
    }
}
