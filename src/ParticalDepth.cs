/*
 * Each time it is enabled, it sets sortingOrder to order on every renderer on this object and its
 * children.
 */
using UnityEngine;

public class ParticalDepth : MonoBehaviour
{
    public int order;
    void OnEnable()
    {
        Renderer[] renders = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renders.Length; i++)
        {
            renders[i].sortingOrder = order;
        }
    }
}
