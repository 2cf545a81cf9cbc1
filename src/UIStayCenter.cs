using UnityEngine;
using UnityEngine.UI;

public class UIStayCenter : MonoBehaviour
{
    private RectTransform rectTransform;
	// Use this for initialization
	void Start ()
    {
        rectTransform = GetComponent<RectTransform>();
        // The centre of the screen, in pixels.
        rectTransform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Set again every frame so nothing else can move it off centre.
        rectTransform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
	}
}
