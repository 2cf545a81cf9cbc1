using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A battle-order slot (its index is its place under the order list). A penguin card dropped on
/// it puts a card for that penguin into the slot and raises OnDropAction(slot index, penguin).
/// </summary>
public class DropableUIObject : MonoBehaviour, IDropHandler
{
    public Action<int, PenguinData> OnDropAction;

    public void OnDrop(PointerEventData eventData)
    {
        if (eventData.pointerDrag == null)
        {
            return;
        }
        PenguinDataSingleItem dropped = eventData.pointerDrag.GetComponent<PenguinDataSingleItem>();
        if (dropped == null || dropped.data == null)
        {
            return;
        }
        PenguinData data = dropped.data;
        int index = transform.GetSiblingIndex();

        // A slot holds one card and a penguin sits in one slot: the cards they had are taken out.
        foreach (PenguinDataSingleItem card in transform.parent.GetComponentsInChildren<PenguinDataSingleItem>())
        {
            GameObject cardRoot = card.transform.parent.parent.gameObject;
            if (cardRoot.transform.parent == transform || card.data == data)
            {
                ShowListMask(card.data, false);
                Destroy(cardRoot);
            }
        }
        // The dragged card leaves its old slot here, so its end of drag must not empty a slot.
        dropped.currentOrder = -1;

        // The new card, made as Map's auto select makes one.
        GameObject newCard = Instantiate(Map.instance.defaultActorItem, transform);
        newCard.SetActive(true);
        newCard.transform.position = transform.position;
        DragableUIObject duo = newCard.GetComponentInChildren<DragableUIObject>();
        PenguinDataSingleItem item = duo.GetComponent<PenguinDataSingleItem>();
        item.data = data;
        item.currentOrder = index;
        duo.keepOriginalObj = false;
        item.InitBgColor();

        if (OnDropAction != null)
        {
            OnDropAction(index, data);
        }
        ShowListMask(data, true);
    }

    static void ShowListMask(PenguinData data, bool show)
    {
        PenguinDataSingleItem listItem = Map.instance.penguinDataItems.FirstOrDefault(a => a.data == data);
        if (listItem != null)
        {
            listItem.ShowMask(show);
        }
    }
}
