/*
 * Hides the lock overlay on each hat button whose hat the player owns, as listed in saved user
 * data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HatsManager : MonoBehaviour {
	UserData userData;
	Dictionary<int, GameObject> hatLocks = new Dictionary<int, GameObject> ();
	// Use this for initialization
	public void Start () {
		// Buttons are numbered 1 to 17 but keyed 0 to 16, so hat id 0 unlocks Btn_Hat_1; an owned
		// id outside 0..16 throws.
		for (int i = 1; i <= 17; i++) {
			hatLocks.Add(i - 1, transform.Find ("BG/Content/Btn_Hat_" + i).Find ("Locking").gameObject);
		}
		if (userData == null) {
			userData = UserDataManager.GetUserData ();
		}
		foreach (int hat in userData.hatsData)  {
			hatLocks [hat].SetActive (false);
		}
	}

}
