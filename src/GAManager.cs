/*
 * Forwards game analytics to the Umeng SDK through one instance that persists across scenes. Start
 * signs the device in and records a launch. The other public methods send level progress, tutorial
 * steps and totals read from Home.userData. Application pause, resume and quit are passed on to
 * the SDK.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GAManager : MonoBehaviour {
	static GAManager manager;
	public static GAManager Instance {
		get {
			if (manager == null) {
				manager = new GameObject ("GAManager").AddComponent<GAManager> ();
			} 			
			return manager;
		} 	
	}

	 public void Awake () {
		if (manager == null) {
			manager = this;
			DontDestroyOnLoad(gameObject);
		} else if (manager != this) {
			Destroy(gameObject);
		}
	}

	// Use this for initialization
	public void Start () {
		Init ();
	}

	public void Init () {
		Umeng.Analytics.Start ();
		Umeng.Analytics.SetLogEnabled (false);
		// The device's unique identifier serves as the profile id for later events.
		Umeng.GA.ProfileSignIn (SystemInfo.deviceUniqueIdentifier);
		Umeng.Analytics.Event (GAConstant.StartCount);
	}


	public void SetPenguinsCount () {
		var attributes = new Dictionary<string, string>();
		// If user data is not loaded yet, the event is still sent, only without the attribute.
		if (Home.userData != null) {
			attributes.Add("totalPenguinsCount", Home.userData.penguins.Count().ToString());
		}
		Umeng.Analytics.Event(GAConstant.TotalPenguinsCount, attributes);
	}

	public void SetTotalStarCount () {
		
		var attributes = new Dictionary<string, string>();
		if (Home.userData != null) {
			attributes.Add ("totalStarCount", Home.userData.starsData.Sum().ToString());
		}
		Umeng.Analytics.Event(GAConstant.TotalStarCount, attributes);
	}

	public void RecordNewAccount () {
		Umeng.Analytics.Event(GAConstant.NewAccount);	
	}

	/// <summary>
	/// The user level comes from the argument, while the attribute reports
	/// Home.userData.currentLevel.
	/// </summary>
	public void SetLevel (int level) {
		Umeng.GA.SetUserLevel (level);
		var attributes = new Dictionary<string, string>();
		if (Home.userData != null) {
			attributes.Add("currentLevelCount", Home.userData.currentLevel.ToString());
		}
		Umeng.Analytics.Event(GAConstant.CurrentLevelCount, attributes);
	}

	public void StartLevel (string level) {
		Umeng.GA.StartLevel (level);
	}

	public void FailedLevel (string level) {
		Umeng.GA.FailLevel (level);
	}

	public void FinishedLevel (string level) {
		Umeng.GA.FinishLevel (level);
	}

	public void GANewBieGuideLevel1 () {
		Umeng.Analytics.Event (GAConstant.NewBieLevel1);	
	}

	public void GANewBieGuideLevel2 () {
		Umeng.Analytics.Event (GAConstant.NewBieLevel2);
	}

	void OnApplicationPause (bool isPause) {
		Debug.Log ("Umeng:OnApplicationPause" + isPause);
		if (isPause) { 
			Umeng.Analytics.onPause ();
		} else {
			Umeng.Analytics.onResume ();
			var attributes = new Dictionary<string, string>();
			// On each resume, the seconds since application start are sent as total online time,
			// formatted by float.ToString with the current culture.
			attributes.Add("totalOnlineTime", Time.realtimeSinceStartup.ToString());
			Umeng.Analytics.Event(GAConstant.OnlineTime, attributes);
		}
	}

	void OnApplicationQuit () {
		// Signs the profile off before the SDK is told the process is ending.
		Umeng.GA.ProfileSignOff ();
		Umeng.Analytics.onKillProcess ();
	}
}
