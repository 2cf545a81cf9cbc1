/*
 * A behavior-tree conditional that randomly decides whether this agent should miss the fish. It
 * never succeeds on Normal levels, for team 1, or when no level data was loaded in OnStart.
 * Otherwise it succeeds with a probability that rises while team 2 leads.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if player can jump")]
    public class ShouldMissingFish : Conditional
    {
        private LevelData currentLevel;
        private float randomProbability = 0;
        private PlayerController playerController;


        public ShouldMissingFish()
        {

        }
        public override void OnAwake()
        {
            playerController = GetComponent<PlayerController>();
        }
        public override void OnStart()
        {
            base.OnStart();
            currentLevel = GameController.instance.levelData;
        }


        public double getProbality()
        {
            // When team 1 is level or ahead, the level's base missingFishProbality is returned
            // unchanged.
            if (GameController.team1Score >= GameController.team2Score)
            {
                return currentLevel.missingFishProbality;
            }

            // Each point of team 2's lead adds 0.1, clamped to [0, 1]. For example, a base of 0.2
            // with scores 1 to 3 gives 0.2 + 2 × 0.1 = 0.4, and a lead of 10 clamps to 1.
            double probability = currentLevel.missingFishProbality + (GameController.team2Score - GameController.team1Score) * 0.1f;
            probability = Mathf.Clamp01((float)probability);
            return probability;
        }

        public override TaskStatus OnUpdate()
        {
            if (GameController.instance.levelType == LevelType.Normal)
            {
                return TaskStatus.Failure;
            }

            if (playerController.team == 1)
                return TaskStatus.Failure;

            if (currentLevel == null)
            {
                return TaskStatus.Failure;
            }

            // Random.Range with floats includes both ends. The task succeeds when rnd is at most
            // the probability, so a probability of 0 still succeeds if rnd is exactly 0.
            float rnd = Random.Range(0.0f, 1.0f);

            if (rnd > getProbality())
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }
    }
}
