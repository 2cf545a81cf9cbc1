/*
 * Flags Player-tagged colliders inside this trigger as in snow and shows their snow-walk effect,
 * clearing both on exit; each tagged object must carry a PlayerController.
 */
using UnityEngine;

public class SnowAreaTrigger : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Player") {
			PlayerController playerController = other.gameObject.GetComponent<PlayerController>();
			playerController.inSnowArea = true;
			playerController.snowWalkFx.SetActive(true);
		}
	}

	void OnTriggerExit(Collider other) {
		if (other.gameObject.tag == "Player") {
			PlayerController playerController = other.gameObject.GetComponent<PlayerController>();
			playerController.inSnowArea = false;
			playerController.snowWalkFx.SetActive(false);
		}
	}
}
