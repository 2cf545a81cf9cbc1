/*
 * A pickup that a team-1 player collects by entering its trigger. Collecting it adds to
 * GameController's collectionNum and records the id in collectionObjectIdList, then the object is
 * destroyed. If PlayerPrefs already holds a nonzero value for this level type and id, the object
 * removes itself at Start.
 */
using UnityEngine;

public class CollectionObject : MonoBehaviour
{
    public int id = 0;
    public void Start()
    {
        // The key combines the numeric level type and the id. For example, level type 2 and id 5
        // give "2_TargetAwards_Collection_Object_5".
        var collected = PlayerPrefs.GetInt((int)GameController.instance.levelType + "_TargetAwards_Collection_Object_" + this.id, 0);
        if (collected != 0)
        {
            Destroy(this.gameObject);
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            var player = other.gameObject.GetComponent<PlayerController>();

            // Only team 1 can collect it. The stored flag is checked again here before counting.
            if (player.team == 1)
            {
                var collected = PlayerPrefs.GetInt((int)GameController.instance.levelType + "_TargetAwards_Collection_Object_" + this.id, 0);

                if (collected == 0)
                {
                    GameController.instance.collectionNum += 1;
                    GameController.instance.collectionObjectIdList.Add(this.id);

                    Destroy(this.gameObject);
                }
            }
        }
    }
}
