/*
 * Forces one sorting layer and order onto every Renderer on this object and its children. Each
 * property setter stores the value and pushes it to the renderers. OnEnable reapplies the
 * serialized values through those setters.
 */
using UnityEngine;

public class EffectDepth : MonoBehaviour
{
    [SerializeField]
    private string  m_SortingLayerName;
    [SerializeField]
    private int m_SortingOrder;


    private void    OnEnable()
    {
        this.SortingLayerName = this.m_SortingLayerName;
        this.SortingOrder = this.m_SortingOrder;
    }


    public string SortingLayerName
    {
        get { return this.m_SortingLayerName; }
        set
        {
            this.m_SortingLayerName = value;
            // GetComponentsInChildren includes this object's own renderer but skips inactive
            // children, so their renderers keep their old sorting.
            Renderer[] renderers = this.GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in renderers)
            {
                renderer.sortingLayerName = this.m_SortingLayerName;
            }
        }
    }

    public int  SortingOrder
    {
        get { return this.m_SortingOrder; }
        set
        {
            this.m_SortingOrder = value;
            Renderer[] renderers = this.GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in renderers)
            {
                renderer.sortingOrder = this.m_SortingOrder;
            }
        }
    }
}
