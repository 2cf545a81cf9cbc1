using UnityEngine;
using UnityEngine.UI;
public class ThumbUtility : MonoBehaviour
{
    Image[] uis;
    Image thumb;
    // Use this for initialization
    void Start()
    {
        // Collected once, so Images added later are not synced. The list also includes this
        // object's own Image.
        uis = GetComponentsInChildren<Image>();
        thumb = transform.parent.GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame, every Image mirrors the parent's enabled state.
        foreach (Image image in uis)
            image.enabled = thumb.enabled;
    }
}
