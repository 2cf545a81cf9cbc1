/*
 * Keeps the language choice as two flags in one instance that survives scene loads, read from
 * PlayerPrefs on Start and written back by Save.
 */
using UnityEngine;
using DG.Tweening;
public class LanguageManager : MonoBehaviour {
	static LanguageManager manager;
	public bool cnLanguage = false;
	public bool engLanguage = true;

	public static LanguageManager Instance {
		get {
			if (manager == null) {
				manager = new GameObject ("LanguageManager").AddComponent<LanguageManager> ();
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
		// When nothing is saved, English defaults to on and Chinese to off.
		engLanguage = PlayerPrefs.GetInt ("engLanguage", 1) == 1;
		cnLanguage = PlayerPrefs.GetInt ("cnLanguage", 0) == 1;
	}

	public void Save () {
		// Each flag is stored separately as 1 or 0 to match the == 1 checks in Init, and
		// PlayerPrefs.Save then flushes both.
		if (engLanguage) {
			PlayerPrefs.SetInt ("engLanguage", 1);
		} else {
			PlayerPrefs.SetInt ("engLanguage", 0);
		}
		if (cnLanguage) {
			PlayerPrefs.SetInt ("cnLanguage", 1);
		} else {
			PlayerPrefs.SetInt ("cnLanguage", 0);
		}
		PlayerPrefs.Save ();
	}


}
