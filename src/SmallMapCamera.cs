using UnityEngine;

/// <summary>
/// Holds no behaviour; both Unity callbacks are empty.
/// </summary>
public class SmallMapCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

	private static bool debug = false;

	// Update is called once per frame
	void Update () {
		
	}
}
