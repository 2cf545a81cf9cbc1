/*
 * A wind shelter facing either left-right or top-down. isSafe compares that axis with the
 * controller's next wind direction: safe only against wind along its own axis, and safe for any
 * direction that is neither horizontal nor vertical. ShowWindDirection hides both zones for
 * cross-axis wind and otherwise switches on the zone for the wind's side.
 */
using UnityEngine;
public class WindSafeArea : MonoBehaviour {
	public SafeAreaDirection direction;
	public GameObject left_down_SafeZone;
	public GameObject right_up_SafeZone;

	public bool isSafe() {
		WindDirection nextWindDirect = GameController.instance.nextWindDirection;

		if (nextWindDirect == WindDirection.left || nextWindDirect == WindDirection.right) {
			if (direction == SafeAreaDirection.left_right) {
				return true;
			}
			return false;
		} else {
			if (nextWindDirect == WindDirection.up || nextWindDirect == WindDirection.down) {
				if (direction == SafeAreaDirection.top_down) {
					return true;
				}
				return false;
			}
		}
		return true;
	}

	public void Awake() {
		left_down_SafeZone.SetActive(false);
		right_up_SafeZone.SetActive(false);
	}

	public void Start() {
	}

	public void ShowWindDirection(WindDirection wind) {
		if (direction == SafeAreaDirection.left_right && wind != WindDirection.left && wind != WindDirection.right) {
			left_down_SafeZone.SetActive(false);
			right_up_SafeZone.SetActive(false);
			return;
		}
		if (direction == SafeAreaDirection.top_down && wind != WindDirection.up && wind != WindDirection.down) {
			left_down_SafeZone.SetActive(false);
			right_up_SafeZone.SetActive(false);
			return;
		}
		// Only the matching zone is switched on here; the other zone is left as it was.
		if (wind == WindDirection.down || wind == WindDirection.left) {
			left_down_SafeZone.SetActive(true);
		}
		else if (wind == WindDirection.up || wind == WindDirection.right) {
			right_up_SafeZone.SetActive(true);
		}
		else{
			left_down_SafeZone.SetActive(false);
			right_up_SafeZone.SetActive(false);
		}
	}
	public void Update() {
	}
}
