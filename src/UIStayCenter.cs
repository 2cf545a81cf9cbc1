using UnityEngine;
using UnityEngine.UI;

public class UIStayCenter : MonoBehaviour
{
    private RectTransform rectTransform;
	// Use this for initialization
	void Start ()
    {
        rectTransform = GetComponent<RectTransform>();
        // A fixed pixel position: the centre of a 1920×1080 screen.
        rectTransform.position = new Vector3(960f, 540f, 0);
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Set again every frame so nothing else can move it off centre.
        rectTransform.position = new Vector3(960f, 540f, 0);
	}
}
