/*
 * Places a minimap icon over one world object: each frame the target's position is turned into a
 * viewport fraction by the minimap camera and scaled by the canvas size. One SetMapItem call must
 * come first, since it picks the visible icon and runs Init, which finds the camera and clears
 * isPrefab. A non-prefab item destroys itself once its target is gone. For players, team 1
 * switches between player and teammate icons by who is controlled, and a child of the icon marks
 * fish carrying.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

public class SmallMapItem : MonoBehaviour {
	public GameObject target;
	public PlayerController playerController;
	public RectTransform canvasRect;
	public RectTransform enemy, teammate, player, fish;
	public bool isPrefab = true;
	private GameObject fishIconEffect; 
	public RectTransform currentMapItemObject;

	private Camera mapCamera;
	private Vector3 bottomLeftCoordinate;
	private Vector3 topRightCoordinate;
	private Vector2 size;
	private RectTransform rectTransform;

	// Use this for initialization
	void Start () {
		rectTransform = GetComponent<RectTransform>();
	}

	public void Init() {
		mapCamera = GameObject.Find("CameraSmallMap").GetComponent<Camera>();
		// World area the map camera sees at the target's depth below it; the corners lie half of
		// it either side along X and Z.
		size = Utils.GetScreenSizeInWorldCoords(mapCamera, mapCamera.transform.position.y - target.transform.position.y);
		bottomLeftCoordinate = mapCamera.transform.position - 0.5f * new Vector3(size.x, 0, size.y);
		topRightCoordinate = mapCamera.transform.position + 0.5f * new Vector3(size.x, 0, size.y);
		isPrefab = false;
	}

	public void SetMapItem_Fish() {
		currentMapItemObject = fish;
		// Child 0 of each icon is taken as its fish badge; an icon with no children makes GetChild
		// throw.
		fishIconEffect = currentMapItemObject.transform.GetChild(0).gameObject;
		enemy.gameObject.SetActive(false);
		teammate.gameObject.SetActive(false);
		player.gameObject.SetActive(false);
		fish.gameObject.SetActive(true);
		Init();
	}

	public void SetMapItem_Enemy() {
		currentMapItemObject = enemy;
		fishIconEffect = currentMapItemObject.transform.GetChild(0).gameObject;
		enemy.gameObject.SetActive(true);
		teammate.gameObject.SetActive(false);
		player.gameObject.SetActive(false);
		fish.gameObject.SetActive(false);
		Init();
	}

	public void SetMapItem_Teammate() {
		currentMapItemObject = teammate;
		fishIconEffect = currentMapItemObject.transform.GetChild(0).gameObject;
		enemy.gameObject.SetActive(false);
		teammate.gameObject.SetActive(true);
		player.gameObject.SetActive(false);
		fish.gameObject.SetActive(false);
		Init();
	}

	public void Update() {

		// A prefab copy keeps itself when its target is missing; only items set up through Init
		// are removed.
		if (target == null) {
			if (!isPrefab) {
				Destroy(this.gameObject);
			}
			return;
		}

		// Without a player controller, only a target tagged Fish shows its icon.
		if (playerController == null) {
			if (target.tag == "Fish") {
				currentMapItemObject.gameObject.SetActive(true);
			} else {
				currentMapItemObject.gameObject.SetActive(false);
			}
		} else {
			// Team 1 icons follow control changes each frame; other teams keep the icon chosen at
			// setup.
			if (playerController.team == 1) {
				if (playerController.playerControl) {
					teammate.gameObject.SetActive(false);
					player.gameObject.SetActive(true);
					currentMapItemObject = player;
					fishIconEffect = currentMapItemObject.transform.GetChild(0).gameObject;
				} else {
					teammate.gameObject.SetActive(true);
					player.gameObject.SetActive(false);
					currentMapItemObject = teammate;
					fishIconEffect = currentMapItemObject.transform.GetChild(0).gameObject;
				}
			}
			if (playerController.hasFish) {
				fishIconEffect.SetActive(true);
			} else {
				fishIconEffect.SetActive(false);
			}
		}
		if (currentMapItemObject != null) {
			Vector3 viewportPoint = mapCamera.WorldToViewportPoint(target.transform.position);
			// Example: viewport (0.25, 0.5) on an 800 by 600 canvas places the icon at (200, 300)
			// from its anchor.
			rectTransform.anchoredPosition3D = new Vector3((viewportPoint.x * canvasRect.sizeDelta.x), (viewportPoint.y * canvasRect.sizeDelta.y), 0);
		}
	}
}
