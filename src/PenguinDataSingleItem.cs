/*
 * A UI card for one PenguinData. InitBgColor draws the card's sprite, background colour, hat and
 * attack-type badge from the data. ShowTypeChoise moves a shared type-choice panel over the card
 * and stores the card in the static lastSubmitData. The panel's TypeChoiceItem uses that reference
 * to write the chosen type back and redraw. The last child of the card's parent serves as a mask
 * that ShowMask toggles.
 */
using DG.Tweening;
using TelriNex.Utility;
using UnityEngine;
using UnityEngine.UI;

public class PenguinDataSingleItem : MonoBehaviour
{
    DragableUIObject duo;
    public Transform hatRoot = null;
    public PenguinData data = null;
    public Image bgColor;
    public GameObject typeChoise;
    public GameObject assault;
    public GameObject crazy;
    public GameObject defense;
    public GameObject choosen;
    public static PenguinDataSingleItem lastSubmitData = null;
    public Image penguinImg;
    public Image penguinShadowImg;
    public Sprite[] penguinSprites;

    public int currentOrder = -1;
    // Start is called before the first frame update
    void Start()
    {
        // Takes the fifth child of the object named SelectActorPanel; if no such object exists,
        // Start throws.
        typeChoise = GameObject.Find("SelectActorPanel").transform.GetChild(4).gameObject;
        duo = GetComponent<DragableUIObject>();
    }

    public void ShowMask(bool show)
    {
        transform.parent.GetChild(transform.parent.childCount - 1).gameObject.SetActive(show);
    }
    public bool MaskShow()
    {
        return transform.parent.GetChild(transform.parent.childCount - 1).gameObject.activeSelf;
    }

    public void InitBgColor()
    {
        {
            // data.type indexes penguinSprites directly, so it must lie within the array; type
            // values outside 0–4 leave bgColor unchanged.
            penguinImg.sprite = penguinSprites[data.type];
            penguinShadowImg.sprite = penguinSprites[data.type];
        }

        penguinImg.SetNativeSize();
        penguinShadowImg.SetNativeSize();
        penguinImg.transform.localScale = Vector3.one * 0.4f;
        penguinShadowImg.transform.localScale = Vector3.one * 0.4f;
        {
            if (data.type == 0)
            {
                bgColor.color = ColorConstant.type_0;
            }
            else if (data.type == 1)
            {
                bgColor.color = ColorConstant.type_1;
            }
            else if (data.type == 2)
            {
                bgColor.color = ColorConstant.type_2;
            }
            else if (data.type == 3)
            {
                bgColor.color = ColorConstant.type_3;
            }
            else if (data.type == 4)
            {
                bgColor.color = ColorConstant.type_4;
            }
            bgColor.transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(100f, 100f);
        }

        foreach (Transform hat in hatRoot)
        {
            hat.gameObject.SetActive(false);
        }
        // A hatIndex of -1 means no hat. All hats are hidden first, so at most one child of
        // hatRoot is shown.
        if (data.hatIndex != -1)
        {
            hatRoot.GetChild(data.hatIndex).gameObject.SetActive(true);
        }
        assault.SetActive(false);
        crazy.SetActive(false);
        defense.SetActive(false);
        if (data.attackType == 1)
        {
            assault.SetActive(true);
        }
        else if (data.attackType == 2)
        {
            crazy.SetActive(true);
        }
        else if (data.attackType == 3)
        {
            defense.SetActive(true);
        }
    }

    public void ShowTypeChoise()
    {
        if (duo.keepOriginalObj)
        {
            typeChoise.SetActive(true);
            typeChoise.transform.position = this.transform.position;
            lastSubmitData = this;
            typeChoise.BroadcastMessage("InitType", data.attackType);
        }
    }

}
