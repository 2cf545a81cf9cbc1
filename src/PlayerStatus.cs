/*
 * Drives one player card in the battle UI through three states. Wait and Online slide the card 232
 * units outward, right for team 2 and left otherwise, showing the ready badge only in Wait;
 * Offline centres it, shows the revive mask and starts a countdown. Each setter returns early when
 * already in its state, so repeat calls start no second timer. The countdown ticks once per second
 * using a speed read from the shared GameController team lists, and at zero moves the card to Wait
 * and calls TryBornPlayer. SetHat refreshes hat and colour on each state change.
 */
using MovementEffects;
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatus : MonoBehaviour {
	public BattleState currentBattleState = BattleState.None;
	public int order;
	public int team;
	/// <summary>
	/// Alpha 125 of 255 makes both colours about half transparent.
	/// </summary>
	private Color green = new Color32(39, 204, 109, 125);
	private Color red = new Color32(244, 27, 27, 125);
	public PenguinData data;
	private Image bgColor;
	private Text playerReviveTime;
	private GameObject ReviveMask;
	private GameObject readyState;
	public Transform hatPositionTransform;
	private RectTransform root;

	/// <summary>
	/// Caches child widgets by fixed hierarchy paths; a renamed path makes Find return null and
	/// GetComponent throw. Starts with badge and mask hidden and the time text empty.
	/// </summary>
	public void Awake() {
		bgColor = transform.Find("root/bgColor").GetComponent<Image>();
		root = transform.Find("root").GetComponent<RectTransform>();
		ReviveMask = transform.Find("root/Revive").gameObject;
		playerReviveTime = transform.Find("root/Revive/PlayerRevivetime").GetComponent<Text>();
		readyState = transform.Find("root/PenguinState/Ready").gameObject;
		readyState.SetActive(false);
		ReviveMask.SetActive(false);
		playerReviveTime.text = string.Empty;
	}
 
	/// <summary>
	/// Repeats the Awake lookups only while bgColor is still null, so a call made before Awake has
	/// run still finds the widgets.
	/// </summary>
	public void Init() {
		if (bgColor == null) {
			bgColor = transform.Find("root/bgColor").GetComponent<Image>();
			root = transform.Find("root").GetComponent<RectTransform>();
			ReviveMask = transform.Find("root/Revive").gameObject;
			playerReviveTime = transform.Find("root/Revive/PlayerRevivetime").GetComponent<Text>();
			readyState = transform.Find("root/PenguinState/Ready").gameObject;
			readyState.SetActive(false);
			ReviveMask.SetActive(false);
			playerReviveTime.text = string.Empty;
		}
	}

	/// <summary>
	/// Hides every hat first so at most one stays shown; a hatIndex of -1 means no hat. Without
	/// data the card keeps its background colour.
	/// </summary>
	public void SetHat() {
		foreach (Transform hat in hatPositionTransform) {
			hat.gameObject.SetActive(false);
		}
		if (data != null && data.hatIndex != -1) {
			// Any index other than -1 must be below the hat child count, or GetChild throws.
			hatPositionTransform.GetChild(data.hatIndex).gameObject.SetActive(true);
		}
		if (data == null) {
			return;
		}
		// Types outside 0-4 leave the colour as it was.
		if (data.type == 0) {
			bgColor.color = ColorConstant.type_0;
		} else if (data.type == 1) {
			bgColor.color = ColorConstant.type_1;
		} else if (data.type == 2) {
			bgColor.color = ColorConstant.type_2;
		} else if (data.type == 3) {
			bgColor.color = ColorConstant.type_3;
		} else if (data.type == 4) {
			bgColor.color = ColorConstant.type_4;
		}
	}

	public void SetWait() {
		if (currentBattleState == BattleState.Wait) {
			return;
		}
		currentBattleState = BattleState.Wait;
		ReviveMask.SetActive(false);
		readyState.SetActive(true);
		if (team == 2) {
			root.anchoredPosition = new Vector2(232f, 0);
		} else {
			root.anchoredPosition = new Vector2(-232f, 0);
		}
		SetHat();
	}

	public void SetOnline() {
		if (currentBattleState == BattleState.Online) {
			return;
		}
		currentBattleState = BattleState.Online;
		if (team == 2) {
			root.anchoredPosition = new Vector2(232f, 0);
		} else {
			root.anchoredPosition = new Vector2(-232f, 0);
		}
		ReviveMask.SetActive(false);
		readyState.SetActive(false);
		SetHat();
	}

	/// <summary>
	/// Countdown step per tick: 1.5 when a team with at least three cards has none waiting or
	/// online (2.5 for team 2 on levels 1-4 to 1-8), else 1.
	/// </summary>
	public float getReliveSpeed(int team) {
		// The parameter shadows the team field; SetOffline passes the field, so both agree on that
		// path.
		if (team == 1) {
			int count = GameController.instance.team1PlayerStatusList.Count;
			bool noneInPlay = true;
			foreach (PlayerStatus playerState in GameController.instance.team1PlayerStatusList) {
				if (playerState.currentBattleState == BattleState.Wait || playerState.currentBattleState == BattleState.Online) {
					noneInPlay = false;
				}
			}
			if (noneInPlay && count >= 3) {
				return 1.5f;
			}
			return 1f;
		} else {
			int count = GameController.instance.team2PlayerStatusList.Count;
			bool noneInPlay = true;
			foreach (PlayerStatus playerState in GameController.instance.team2PlayerStatusList) {
				if (playerState.currentBattleState == BattleState.Wait || playerState.currentBattleState == BattleState.Online) {
					noneInPlay = false;
				}
			}
			if (noneInPlay && count >= 3) {
				if (GameController.instance.levelType == LevelType.level1_4 || GameController.instance.levelType == LevelType.level1_5
					|| GameController.instance.levelType == LevelType.level1_6 || GameController.instance.levelType == LevelType.level1_7
					|| GameController.instance.levelType == LevelType.level1_8) {
					// Every team other than 1 reaches this branch, so a team other than 2 gets 1.5
					// even on these levels.
					if (team == 2) {
						return 2.5f;
					}
				}
				return 1.5f;
			}
			return 1f;
		}
	}

	/// <summary>
	/// time is the starting count, shown unrounded, so 1.5 steps display values such as 3.5.
	/// </summary>
	public void SetOffline(int time) {
		if (currentBattleState == BattleState.Offline) {
			return;
		}
		currentBattleState = BattleState.Offline;
		root.anchoredPosition = new Vector2(0, 0);
		ReviveMask.SetActive(true);
		readyState.SetActive(false);
		playerReviveTime.text = time + string.Empty;
		SetHat();
		float countDownTimer = time;
		// The tag is unique to this card's instance, so the kill call below stops only this card's
		// timer.
		Timing.Instance.CallPeriodicallyOnInstance(time, 1f, () => {
			if (GameController.gameEnd) {
				return;
			}
			// Example: time 5 at speed 1.5 gives 3.5, 2, 0.5, then -1, which is clamped to 0 and
			// ends the countdown on the fourth tick.
			countDownTimer -= getReliveSpeed(team);
			if (countDownTimer <= 0) {
				countDownTimer = 0f;
				Timing.Instance.KillCoroutinesOnInstance("PlayerStatusSetOffline" + gameObject.GetInstanceID());
				if (GameController.gameEnd) {
					return;
				}
				// The card is already in Wait when TryBornPlayer runs.
				SetWait();
				GameController.instance.TryBornPlayer();
			}
			// Runs after the zero branch as well, so the last tick displays 0.
			if (playerReviveTime != null) {
				playerReviveTime.text = countDownTimer + string.Empty;
			}
		}, "PlayerStatusSetOffline" + gameObject.GetInstanceID(), () => {

		});
	}

}
