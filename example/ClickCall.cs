// Stand-in for a Button's On Click entry set in the inspector (target object and method name): the
// entry is part of the object, so a copy of the button calls the copy of its target.
using UnityEngine;
using UnityEngine.UI;

public class ClickCall : MonoBehaviour
{
    public GameObject target;
    public string method;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => target.SendMessage(method));
    }
}
