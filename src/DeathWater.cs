/*
 * Kills players, hats and fish that fall into the water volume. A player on the Player layer loses
 * control and is removed from the controller's player list. The player is then respawned through
 * GameController.RebornPlayer with its own settings, and its object is destroyed. A carried fish
 * is reported with GenerateFish(-1). Fish-tagged objects are destroyed with the same call, and
 * hats are simply destroyed. hasFx gates the splash sound and effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeathWater : MonoBehaviour
{
    public GameObject hitWaterFx;
    public bool hasFx = true;

    private void Start()
    {
        // When a UIEventTrigger is present, its onClick3 callback passes a position and shows the
        // splash effect there.
        if (GetComponent<UIEventTrigger>() != null)
        {
            GetComponent<UIEventTrigger>().onClick3 = HitWaterFx;
        }
    }

    private void Update()
    {

    }

    public void GenerateFish()
    {
        // A new fish is requested only when none exists, so calls made while a fish exists do
        // nothing.
        if (GameController.instance.fish == null)
        {
            GameController.instance.GenerateFish(1);
        }
    }

    public void HitWaterFx(Vector3 pos)
    {
        GameController.instance.ShowFx(GameController.instance.inWaterFx, 5, pos);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            PlayerController player = other.gameObject.GetComponent<PlayerController>();
            player.canControl = false;

            if (player.hasFish)
            {
                GameController.instance.GenerateFish(-1);
            }

            GameController.instance.totalPlayers.Remove(player);

            // All arguments are read before the Destroy below, so the respawn gets the player's
            // current state.
            GameController.instance.RebornPlayer(player.team, player.playerControl, player.type, player.playerIndex, player.gameObject.name, player.reliveTimer, player.hatIndex, player.attackType, player.playerStatus);

            Destroy(player.gameObject);
            
            if (hasFx)
            {
                GameController.instance.PlaySound(GameController.instance.inWaterClip, true, false, 0);
                // Unity defers Destroy to the end of the frame, so the position is still readable
                // here.
                GameController.instance.ShowFx(GameController.instance.inWaterFx, 5, other.gameObject.transform.position);
            }          
        }

        if (other.gameObject.tag == "Hat")
        {
            Destroy(other.gameObject);
        }

        if (other.gameObject.tag == "Fish")
        {
            Destroy(other.gameObject);

            GameController.instance.GenerateFish(-1);

            if (hasFx)
            {
                GameController.instance.PlaySound(GameController.instance.inWaterClip, true, false, 0);
                GameController.instance.ShowFx(GameController.instance.inWaterFx, 5, other.gameObject.transform.position);
            }    
        }
    }
}
