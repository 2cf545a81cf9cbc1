using UnityEngine;

/** 
 * 修改层级顺序
 * 
 * This script is attached to the top most object whose child
 * components need to be uniformly sorted. This allows UI panels
 * to change their sorting order without knowing about each other.
 */

public class UIDepth : MonoBehaviour {
	public int order;

	/// <summary>
	/// Adds a Canvas if needed and forces its sort order, so panels layer without knowing each
	/// other.
	/// </summary>
	void OnEnable() {
		Canvas canvas = GetComponent<Canvas>();
		if (canvas == null) {
			canvas = gameObject.AddComponent<Canvas>();
		}
		canvas.overrideSorting = true;
		canvas.sortingOrder = order;
	}
}
