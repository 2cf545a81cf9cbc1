/*
 * Shows the award icons the player has earned: every child is indexed by an award id parsed from
 * its name and hidden, then the children whose ids appear in saved user data are shown again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AwardsManager : MonoBehaviour {
	UserData userData;
	Dictionary<int, GameObject> awardObjs = new Dictionary<int, GameObject> ();
	// Use this for initialization
	public void Start () {
		foreach (Transform child in transform) {
			// Takes the third '_'-separated part as the id, so a child named X_Y_7 maps to 7; a
			// name with fewer parts, a non-integer id or a repeated id throws.
			int awardId = int.Parse (child.name.Split (new char[]{ '_' })[2]);
			awardObjs.Add (awardId, child.gameObject);
			child.gameObject.SetActive (false);
		}
		if (userData == null) {
			userData = UserDataManager.GetUserData ();
		}
		List<int> awards = userData.awardsData;
		foreach (int awardId in awards) {
			// Saved ids with no matching child are ignored.
			if (awardObjs.ContainsKey (awardId)) {
				awardObjs [awardId].SetActive (true);
			}
		}
	}
}
