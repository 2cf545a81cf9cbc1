/*
 * Holds the shadow setting in one instance that survives scene loads, loading it from PlayerPrefs
 * on Start and persisting it with Save.
 */
using UnityEngine;
using DG.Tweening;
public class QuatlityManager : MonoBehaviour {
	static QuatlityManager manager;
	public bool shadowOn = false;
	public static QuatlityManager Instance {
		get {
			if (manager == null) {
				manager = new GameObject ("QuatlityManager").AddComponent<QuatlityManager> ();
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
		// Shadows default to on when no value has been saved.
		shadowOn = PlayerPrefs.GetInt ("shadowOn", 1) == 1;
	}

	public void Save () {
		// Stored as 1 or 0 because PlayerPrefs has no bool type, then flushed with
		// PlayerPrefs.Save.
		if (shadowOn) {
			PlayerPrefs.SetInt ("shadowOn", 1);
		} else {
			PlayerPrefs.SetInt ("shadowOn", 0);
		}
		PlayerPrefs.Save ();
	}

}
