/*
 * Shows a one-time tutorial overlay on the map. It hides itself in Start. Each ShowMapGuide call
 * waits 1.6 s, and if PlayerPrefs "mapNewBieGuide" is still 0, sets it to 1, opens the select
 * panel, closes the confirm panel, plays "MapGuide" and hides again 13.2 s later.
 */
using UnityEngine;
using UnityEngine.UI;
using MovementEffects;
public class MapGuide : MonoBehaviour
{
    public GameObject confirmPanel, selectActorPanel;
    public Animator guideAnimator;
    void Start()
    {
        gameObject.SetActive(false);
    }

    public void ShowMapGuide()
    {
        Timing.CallDelayed(1.6f,()=>{
            if (isMapGuide())
            {
                setMapGuide();
                gameObject.SetActive(true);
                confirmPanel.SetActive(false);
                selectActorPanel.SetActive(true);

                guideAnimator.Play("MapGuide",0,0);
                Timing.CallDelayed(13.2f,()=>{
                    gameObject.SetActive(false);
                });
            }
            else
            {
                gameObject.SetActive(false);
            }
        });
    }

    public bool isMapGuide()
    {
        return PlayerPrefs.GetInt("mapNewBieGuide", 0) == 0;
    }

    public void setMapGuide()
    {
        PlayerPrefs.SetInt("mapNewBieGuide", 1);
    }
}
