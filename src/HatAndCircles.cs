/*
 * Shows a team ring under the player and a hat on its head, and shows a control ring while the
 * player holds the fish. Awake hides all three rings and caches the control ring's material. Start
 * then enables the team ring and tints that material blue for team 1 or red for any other team,
 * except in test levels. Start and UpdateHat share the hat step, and Update toggles the control
 * ring every frame.
 */
using UnityEngine;

public class HatAndCircles : MonoBehaviour
{
    public GameObject team1Circle;
    public GameObject team2Circle;
    public GameObject controlCircle;
    Color32 blue = new Color32(110, 182, 253, 255);
    Color32 red = new Color32(255, 131, 131, 255);
    PlayerController self;

    private Material controlMat;

    public Transform headPosTransform;

    void Awake()
    {
        self = GetComponent<PlayerController>();

        team2Circle.SetActive(false);
        team1Circle.SetActive(false);
        controlCircle.SetActive(false);
        // Renderer.material returns this renderer's own material instance, so tinting it does not
        // recolour other players' rings.
        controlMat = controlCircle.GetComponent<Renderer>().material;
    }

    void Start ()
    {
        if (GameController.instance.levelType != LevelType.test)
        {
            if (self.team == 1)
            {
                team1Circle.SetActive(true);
                controlMat.color = blue;//球状态的颜色
            }
            else
            {
                team2Circle.SetActive(true);
                controlMat.color = red;
            }
        }

        //reset hat
        if (headPosTransform != null)
        {
            foreach (Transform child in headPosTransform)
            {
                child.gameObject.SetActive(false);
            }
        }
        
        // Every hat is hidden first, so only one stays visible; nothing is shown unless there are
        // at least 15 children and hatIndex is zero or more.
        if (headPosTransform != null && headPosTransform.childCount >=15 && self.hatIndex>=0)
        {
            //开启对应帽子
            headPosTransform.GetChild(self.hatIndex).gameObject.SetActive(true);//头上帽子效果
        }
    }
    /// <summary>
    /// Repeats the hat step from Start so it can be called again after hatIndex changes.
    /// </summary>
    public void UpdateHat()
    {
        //reset hat
        if (headPosTransform != null)
        {
            foreach (Transform child in headPosTransform)
            {
                child.gameObject.SetActive(false);
            }
        }
        if (headPosTransform != null && headPosTransform.childCount >= 15 && self.hatIndex >= 0)
        {
            //开启对应帽子
            headPosTransform.GetChild(self.hatIndex).gameObject.SetActive(true);//头上帽子效果
        }
    }

    void Update()
    {
        controlCircle.SetActive(self.hasFish);
        
    }
}
