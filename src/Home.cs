using UnityEngine;

/// <summary>
/// The home scene: loads the save if none is loaded yet and brings each saved penguin on stage.
/// The statics carry the save and the "new award" flags between scenes.
/// </summary>
public class Home : MonoBehaviour
{
    public static UserData userData;
    public static bool newPenguin;
    public static int newPenguinType;
    public static bool newHat;
    public static bool newFurniture;

    private void Awake()
    {
        if (userData == null)
        {
            userData = UserDataManager.GetUserData();
        }
    }

    private void Start()
    {
        foreach (PenguinData penguin in userData.penguins)
        {
            GameController.instance.GeneratePlayer(1, penguin);
        }
    }
}
