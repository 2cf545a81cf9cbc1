/*
 * Tracks players standing inside a wind-safe trigger. Entry sets the player's flag, calls
 * resetSpeedBuff and lists the player once; exit clears the flag and drops it. Disabling the
 * trigger clears the flag on each listed player and empties the list, so no one stays marked safe
 * after the zone is switched off.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindSafeTrigger : MonoBehaviour {
	public List<PlayerController> currentSafePlayers;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnDisable() {
		foreach (PlayerController playerController in currentSafePlayers) {
			playerController.inWindSafeArea = false;
		}
		currentSafePlayers.Clear();
	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Player") {
			Debug.Log(other.gameObject.name + " " + gameObject.name + " inWindSafeArea");
			PlayerController playerController = other.gameObject.GetComponent<PlayerController>();
			playerController.inWindSafeArea = true;
			playerController.resetSpeedBuff();
			// The Contains check keeps a player listed once even if entry fires for several of its
			// colliders.
			if (!currentSafePlayers.Contains(playerController)) {
				currentSafePlayers.Add(playerController);
			}
		}
	}

	void OnTriggerExit(Collider other) {
		if (other.gameObject.tag == "Player") {
			Debug.Log(other.gameObject.name + " " + gameObject.name + " exitWindSafeArea");
			PlayerController playerController = other.gameObject.GetComponent<PlayerController>();
			playerController.inWindSafeArea = false;
			if (currentSafePlayers.Contains(playerController)) {
				currentSafePlayers.Remove(playerController);
			}
		}
	}
}
