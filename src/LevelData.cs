/*
 * Holds one level's setup: goal, award, team size limits, score cap, wind flag, enemy penguins and
 * AI tuning values. SetAiIntention takes floats and stores them as doubles; ToString prints each
 * scalar field but leaves out target, award and the enemy list.
 */
using System.Collections.Generic;
using MovementEffects;
using UnityEngine;
using UnityEngine.UI;

public class LevelData {

	public GameTargetData target;
	public AwardsData award;
	public int level;
	public int enemyNumLimit;
	public int selfNumLimit;
	public int maxScore = 5;
	public bool hasWind;

	public List<PenguinData> enemyPenguins = new List<PenguinData>();

	/// <summary>
	/// Defaults give full intention for jump, sprint and attack and no chance of missing the fish
	/// until SetAiIntention overrides them.
	/// </summary>
	public double evadeJumpIntention = 1;
	public double evadeSprintIntention = 1;
	public double attackIntention = 1;
	public double missingFishProbality = 0;

	/// <summary>
	/// Fields are assigned in a different order from the parameters; the parameter names alone
	/// decide where each value lands.
	/// </summary>
	public void SetAiIntention(float _evadeJumpIntention, float _evadeSprintIntention, float _attackIntention,float _missingFishProbality) {
		this.evadeSprintIntention = _evadeSprintIntention;
		this.evadeJumpIntention = _evadeJumpIntention;
		this.attackIntention = _attackIntention;
		this.missingFishProbality = _missingFishProbality;
	}

	public override string ToString() {
		return "level: " + level + " enemyNumLimit: " + enemyNumLimit + " selfNumLimit: " + selfNumLimit + " maxScore: " + maxScore + " hasWind: " + hasWind + " evadeSprintIntention: " + evadeSprintIntention + " evadeJumpIntention: " + evadeJumpIntention + " attackIntention: " + attackIntention+ " missingFishProbality: "+ missingFishProbality;
	}
}
