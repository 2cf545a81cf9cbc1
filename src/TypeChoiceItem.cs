/*
 * One option in the attack-type panel. InitType arrives through the card's broadcast and shows the
 * badge for the card's current type. ShowType applies this option's attackType to the card in
 * PenguinDataSingleItem.lastSubmitData, saves user data, redraws the card and then hides the
 * panel.
 */
using UnityEngine;

public class TypeChoiceItem : MonoBehaviour
{
    public GameObject assault;
    public GameObject crazy;
    public GameObject defense;
    public GameObject typeChoice;
    public int attackType = 1;


    public void ShowType()
    {
        assault.SetActive(false);
        crazy.SetActive(false);
        defense.SetActive(false);
        if (attackType == 1)
        {
            assault.SetActive(true);
        }
        else if (attackType == 2)
        {
            crazy.SetActive(true);
        }
        else if (attackType == 3)
        {
            defense.SetActive(true);
        }

        // Requires lastSubmitData to have been set by ShowTypeChoise. The type is written before
        // saving and before InitBgColor, so the redraw shows the new badge.
        PenguinDataSingleItem.lastSubmitData.data.attackType = attackType;
        UserDataManager.SaveUserData(Home.userData);
        PenguinDataSingleItem.lastSubmitData.SendMessage("InitBgColor");
        MovementEffects.Timing.CallDelayed(0.1f, () => { typeChoice.SetActive(false); });
    }

    public void InitType(int type)
    {
        assault.SetActive(false);
        crazy.SetActive(false);
        defense.SetActive(false);
        if (type == 1)
        {
            assault.SetActive(true);
        }
        else if (type == 2)
        {
            crazy.SetActive(true);
        }
        else if (type == 3)
        {
            defense.SetActive(true);
        }
    }
}
