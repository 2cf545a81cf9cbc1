/*
 * Destroys its own object when a collider whose tag equals m_Tag, by default Player, enters its
 * trigger.
 */
using UnityEngine;

public class DestroyOnTrigger : MonoBehaviour
{
    public string m_Tag = "Player";
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == m_Tag)
            Destroy(this.gameObject);
    }
}
