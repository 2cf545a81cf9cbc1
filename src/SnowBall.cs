/*
 * A thrown snowball that stops at the first non-trigger collider it touches: an opposing player is
 * hit along the ball's forward direction, then a hit effect spawns for three seconds and the ball
 * is destroyed.
 */
using UnityEngine;

public class SnowBall : MonoBehaviour {
	public GameObject hitFx;
	[HideInInspector]
	public int team = -1;
	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update() {

	}

	void OnTriggerEnter(Collider other) {
		Debug.Log(other.gameObject.name + "_________________________________________");
		if (other.isTrigger) {
			return;
		}
		if (other.gameObject.CompareTag("Player")) {
			PlayerController playerController = other.gameObject.GetComponent<PlayerController>();
			// Same-team players let the ball pass through with no effect.
			if (playerController.team == team) {
				return;
			}
			playerController.BeHitBySnowBall(transform.forward);
		}
		GameObject hitEffect = GameObject.Instantiate(hitFx);
		hitEffect.transform.position = transform.position;
		Destroy(hitEffect, 3f);
		Destroy(gameObject);
	}
}
