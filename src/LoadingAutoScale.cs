/*
 * Stretches the loading screen vertically by 1.34 on screens whose width/height ratio is 1.55 or
 * less, such as 4:3 (1.33). It scales the texts and circle by 0.78, so they end near their normal
 * height (1.34 × 0.78 ≈ 1.05).
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingAutoScale : MonoBehaviour
{
    public GameObject text1;
    public GameObject text2;
    public GameObject circle;

    void Start()
    {
        float aspect = ((float)Screen.width) / Screen.height;
        //16/9=1.777777  18.5/9=2.05
        if (aspect <= 1.55)//ipad
        {
            transform.localScale = new Vector3(1f,1.34f,1f);//iPad和ipad pro都优化
            text1.transform.localScale = new Vector3(1f, 0.78f, 1f);
            text2.transform.localScale = new Vector3(1f, 0.78f, 1f);

            circle.transform.localScale = new Vector3(1f, 0.78f, 1f);
            circle.GetComponent<RectTransform>().anchoredPosition = new Vector2(90, 250);
        }
    }

    void Update()
    {

    }
}
