/*
 * Animates one team's king, whose team comes from its tag: Team1King gives team 1, any other tag
 * team 2. It grows through the levelFatKing stages by the score of the team its eating credits,
 * shows a nearby-fish effect when the shared GameController fish comes within 20 units, and on
 * eating a delivered fish adds score, plays an eat effect and after 1.5 seconds moves to the new
 * stage.
 */
using MovementEffects;
using UnityEngine;

public class TeamKing : MonoBehaviour {
	private int team;
	public Animator animator;
	public GameObject fishNearByFx;
	public GameObject eatFishFx;
	private int currentScore;
	public GameObject[] levelFatKing;

	public GameObject crashFx1, crashFx2, crashFx3;

	// Use this for initialization
	void Start() {
		fishNearByFx.SetActive(false);
		eatFishFx.SetActive(false);
		team = this.tag == "Team1King" ? 1 : 2;
		currentScore = team == 1 ? GameController.team2Score : GameController.team1Score;
		setLevel(currentScore - 1);
	}

	// Update is called once per frame
	void Update() {
		if (GameController.instance.fish) {
			float distance = Vector3.Distance(transform.position, GameController.instance.fish.transform.position);
			// Switches on only when first in range; once shown it stays while the fish exists,
			// even beyond 20 units, and clears only when the fish is gone.
			if (distance < 20 && !fishNearByFx.activeSelf) {
				fishNearByFx.SetActive(distance < 20);
				animator.SetBool("fishNearBy", distance < 20);
			}
		} else {
			if (fishNearByFx.activeSelf) {
				fishNearByFx.SetActive(false);
				animator.SetBool("fishNearBy", false);
			}
		}
	}

	private void setLevel(int level) {
		foreach (var stage in levelFatKing) {
			stage.SetActive(false);
		}
		// Example: score 0 gives -1, clamped to stage 0; a score above the stage count shows the
		// last stage.
		level = Mathf.Clamp(level, 0, levelFatKing.Length - 1);
		if (level < levelFatKing.Length) {
			levelFatKing[level].SetActive(true);
		}
		crashFx1.SetActive(false);
		crashFx2.SetActive(false);
		crashFx3.SetActive(false);
		// Crash effects match scores 1 to 3 only; any other score shows none.
		if (currentScore == 1) {
			crashFx1.SetActive(true);
		} else if (currentScore == 2) {
			crashFx2.SetActive(true);
		} else if (currentScore == 3) {
			crashFx3.SetActive(true);
		}
	}

	private void OnTriggerEnter(Collider other) {
		if (other.isTrigger) {
			return;
		}
		if (other.gameObject.tag == "Fish") {
			if (team == 1) {
				GameController.instance.AddScore(2);
			} else {
				GameController.instance.AddScore(1);
			}
			Eat();
			Destroy(other.gameObject);
		} else if (other.gameObject.tag == "Player") {
			// In the level 1-1 newbie guide any player touching the king scores 1, fish or not.
			if (GameController.isNewbieGuide() && GameController.instance.levelType == LevelType.level1_1) {
				GameController.instance.AddScore(1);
			} else {
				// Otherwise only the current fish carrier delivers, credited like a loose fish: 2
				// for team 1's king, 1 for the other.
				if (GameController.instance.currentFishPlayer != null && GameController.instance.currentFishPlayer.gameObject.Equals(other.gameObject)) {
					GameController.instance.currentFishPlayer.deliverFish();
					if (team == 1) {
						GameController.instance.AddScore(2);
					} else {
						GameController.instance.AddScore(1);
					}
					Eat();
				}
			}
		}
	}

	public void Eat() {
		// Read after the callers' AddScore, so the delayed stage change uses the new total.
		currentScore = team == 1 ? GameController.team2Score : GameController.team1Score;
		fishNearByFx.SetActive(false);
		animator.SetBool("fishNearBy", false);
		eatFishFx.SetActive(true);
		Timing.Instance.CallDelayedOnInstance(1.5f, () => {
			eatFishFx.SetActive(false);
			setLevel(currentScore - 1);
			// LevelUp plays only for new totals 1 and 2.
			if (currentScore == 1 || currentScore == 2) {
				animator.SetTrigger("LevelUp");
			}
		});
	}
}
