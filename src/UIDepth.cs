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
		Canvas c = GetComponent<Canvas>();
		if (c == null) {
			c = gameObject.AddComponent<Canvas>();
		}
		c.overrideSorting = true;
		c.sortingOrder = order;
	}
}
