/*
 * Behavior Designer actions and conditionals that drive an AI PlayerController in a team game
 * about delivering a fish to a king object. Each task caches the PlayerController from its own
 * GameObject in OnAwake, then reads GameController.instance for the player list, level data,
 * scores and the current fish holder. Selector and target actions write into shared variables such
 * as target, targetPosition, throwDirection and evadeDirection, which later tasks in the same tree
 * read; for example, SetThrowDirection feeds ThrowFish. Conditionals combine a random gate with
 * PlayerController checks such as canSprint or hasWaterInFrontOfMe, and several lower their odds
 * as team 2's score lead grows.
 */
using System;
using System.Linq;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Movement;
using MovementEffects;
using Random=UnityEngine.Random;


namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject
{
    /// <summary>
    /// Chooses the nearest teammate, other than this agent, whose isSeekingFish flag is set, and
    /// stores its GameObject in target; fails when no teammate qualifies.
    /// </summary>
    [TaskCategory("Dev/Action")]
    public class SelectTeamate_SeekingFishPlayer : Action
	{
        [Tooltip("the enemy target")]
		public SharedGameObject target;
        private PlayerController playerController;

        public override void OnAwake()
        {
            playerController = this.GetComponent<PlayerController>();
        }

		public override TaskStatus OnUpdate()
		{
            // The LINQ query filters by same team, not self and isSeekingFish, then sorts by
            // straight-line distance from this agent, so FirstOrDefault yields the closest match
            // or null.
            var seekingTeammates = from a in GameController.instance.totalPlayers
                               where a.team == playerController.team && a != playerController && a.isSeekingFish
                               orderby Vector3.Distance(transform.position, a.transform.position) ascending
                               select a;

            var player = seekingTeammates.FirstOrDefault();
            // The conditional uses UnityEngine.Object's bool conversion, so a null player leaves
            // target null instead of throwing.
            target.Value = player ? player.gameObject : null;
          
            if (target.Value == null) {
                return TaskStatus.Failure;
            }
            return TaskStatus.Success;
		}

		public override void OnReset()
		{
			target.Value = null;
		}
	}

    /// <summary>
    /// Same nearest-teammate search as above, but it keeps teammates whose attackType is not 3
    /// instead of those seeking the fish.
    /// </summary>
    [TaskCategory("Dev/Action")]
    public class SelectTeamate_UnDefensePlayer : Action
    {
        [Tooltip("the enemy target")]
        public SharedGameObject target;
        private PlayerController playerController;

        public override void OnAwake()
        {
            playerController = this.GetComponent<PlayerController>();
        }

        public override TaskStatus OnUpdate()
        {
            var teammates = from a in GameController.instance.totalPlayers
                               where a.team == playerController.team && a != playerController && a.attackType != 3
                               orderby Vector3.Distance(transform.position, a.transform.position) ascending
                               select a;

            var player = teammates.FirstOrDefault();
            target.Value = player ? player.gameObject : null;

            if (target.Value == null)
            {
                return TaskStatus.Failure;
            }
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            target.Value = null;
        }
    } 

    /// <summary>
    /// Sets targetPosition near the opposing king. Team 1 aims at the object named Team2King, and
    /// any other team value aims at Team1King. It always succeeds and also publishes this agent's
    /// team in the shared team variable.
    /// </summary>
    [TaskCategory("Dev/Action")]
    [TaskDescription("SetEnemyKingTarget to deliver the fish")]
    public class SetEnemyKingTarget : Action
    {
        public SharedInt team;
        public SharedVector3 targetPosition;
        private PlayerController playerController;

        public override void OnAwake()
        {
            playerController = this.GetComponent<PlayerController>();
        }

        public override TaskStatus OnUpdate()
        {
            team.Value = playerController.team;

            Vector3 random = UnityEngine.Random.insideUnitSphere;
            if (playerController.enemyTarget == null) {
                // The king is looked up by name only while enemyTarget is null; after that the
                // cached object is reused, with no further GameObject.Find call.
                playerController.enemyTarget = playerController.team == 1 ? GameObject.Find("Team2King") : GameObject.Find("Team1King");
            }
            // insideUnitSphere has length at most 1, so the absolute x and z add a jitter of 0 to
            // 1 unit on each axis, always toward positive x and z. For example, random (-0.3, 0.5,
            // 0.6) gives offset (0.3, 0, 0.6).
            targetPosition.Value = playerController.enemyTarget.transform.position + new Vector3(Mathf.Abs(random.x),0,Mathf.Abs(random.z));
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            // -1 and Vector3.zero mark the shared values as unset; SetThrowDirection treats a zero
            // targetPosition as having no target.
            team.Value = -1;
            targetPosition.Value = Vector3.zero;
        }
    }

    /// <summary>
    /// Writes to evadeDirection a unit vector in the horizontal plane, at right angles to the line
    /// from evadeTarget to this agent, so moving along it goes sideways relative to the target.
    /// </summary>
    [TaskCategory("Dev/Action")]
    [TaskDescription("ThrowFish")]
    public class SetEvadeDirection : Action
    {
        public SharedGameObject evadeTarget;
        public SharedVector3 evadeDirection;
        private PlayerController playerController;

        public override void OnAwake()
        {
            base.OnAwake();
            playerController = this.GetComponent<PlayerController>();
        }
        public override TaskStatus OnUpdate()
        {
            var awayFromTarget = transform.position - evadeTarget.Value.transform.position;
            // Flattening before normalizing stops a height difference from shortening the
            // horizontal result.
            awayFromTarget.y = 0;
            awayFromTarget = awayFromTarget.normalized;
            // (x, z) becomes (-z, x), a 90-degree turn in the XZ plane: away (1, 0, 0) gives (0,
            // 0, 1). If both positions share x and z, the normalized vector is zero and so is the
            // result.
            evadeDirection.Value = new Vector3(-awayFromTarget.z, 0, awayFromTarget.x);
            return TaskStatus.Success;
        }


    }

	
	/// <summary>
	/// Like SetEnemyKingTarget, but aims at this agent's own king (Team1King for team 1, Team2King
	/// otherwise) and caches it in kingTarget.
	/// </summary>
	[TaskCategory("Dev/Action")]
    [TaskDescription("SetEnemyKingTarget to deliver the fish")]
    public class SetSelfKingTarget : Action
    {
        public SharedInt team;
        public SharedVector3 targetPosition;
        private PlayerController playerController;

        public override void OnAwake()
        {
            playerController = this.GetComponent<PlayerController>();
        }

        public override TaskStatus OnUpdate()
        {
            team.Value = playerController.team;

            Vector3 random = UnityEngine.Random.insideUnitSphere;
            if (playerController.kingTarget == null)
            {
                playerController.kingTarget = playerController.team == 1 ? GameObject.Find("Team1King") : GameObject.Find("Team2King");
            }
            targetPosition.Value = playerController.kingTarget.transform.position + new Vector3(Mathf.Abs(random.x), 0, Mathf.Abs(random.z));
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            team.Value = -1;
            targetPosition.Value = Vector3.zero;
        }
    }

    /// <summary>
    /// Turns targetPosition into a horizontal throw vector whose length grows with distance. It
    /// writes the vector to the shared throwDirection and to the PlayerController, then schedules
    /// its clearing.
    /// </summary>
    [TaskCategory("Dev/Action")]
    [TaskDescription("ThrowFish")]
    public class SetThrowDirection : Action
    {
        public SharedVector3 targetPosition;
        public SharedVector2 throwDirection;
        private PlayerController playerController;

		public float waitTime = 0.5f;

        public override void OnAwake()
        {
            base.OnAwake();
            playerController = this.GetComponent<PlayerController>();
        }

        public override TaskStatus OnUpdate()
        {
			Vector3 dir = Vector3.zero;
			// A zero targetPosition counts as unset, which is the state SetEnemyKingTarget.OnReset
			// leaves it in; the throw then follows the agent's facing at a fixed distance of 10.
			if (targetPosition != null && targetPosition.Value != Vector3.zero)
			{
				dir = targetPosition.Value - transform.position;
			}
			else
			{
				dir = transform.forward * 10;
			}
			Debug.DrawLine(transform.position, targetPosition.Value, Color.cyan, 10);
			// Strength is distance over 20, clamped to 0..1. A target 10 units away gives 0.5, 30
			// units gives 1, and the forward fallback of 10 gives 0.5.
			var length = dir.magnitude / 20f;
			length = Mathf.Clamp01(length);
			// Only x and z are used. The normalized 2D direction is scaled by the strength, so the
			// vector's length equals the strength, or is zero when the target lies straight above
			// or below.
			throwDirection.Value = new Vector2(dir.x, dir.z).normalized * length;
			playerController.throwDirection = throwDirection.Value;

			// The direction is cleared on the controller after waitTime seconds, unless another
			// has been written since then.
			Vector2 thrown = throwDirection.Value;
			// thrown is a local copy taken now, so later writes to the shared variable do not
			// change what the delayed check compares against.
			Timing.CallDelayed(waitTime, () => {
				if (playerController.throwDirection == thrown)
					playerController.throwDirection = Vector2.zero;
			});

			return TaskStatus.Success;
        }
    }

    /// <summary>
    /// Calls PlayerController.SnowAttack on each update and succeeds in the same tick.
    /// </summary>
    [TaskCategory("Dev/Action")]
    [TaskDescription("BoomAttack")]
    public class SnowAttack : Action
    {
		private PlayerController playerController;
		public SharedGameObject target;

        public override void OnAwake()
        {
            base.OnAwake();
			playerController = this.GetComponent<PlayerController>();

        }

        public override TaskStatus OnUpdate()
        {
            playerController.SnowAttack();
            return TaskStatus.Success;
        }
    }
    
    
    
	/// <summary>
	/// Starts a sprint once in OnStart and reports Running until PlayerController.isSprint turns
	/// false, jumping along the way when water is close ahead.
	/// </summary>
	[TaskCategory("Dev/Action")]
	[TaskDescription("Sprint")]
    public class SprintAction : Action
    {
        public SharedVector3 sprintDirection;

        private bool canSprint;
        private PlayerController playerController;

        public override void OnAwake()
        {
            base.OnAwake();
            playerController = this.GetComponent<PlayerController>();
        }

        public override void OnStart()
        {
            // A non-zero shared sprintDirection selects the directional Sprint overload; a missing
            // or zero one falls back to the parameterless Sprint.
            if (sprintDirection != null && sprintDirection.Value != Vector3.zero)
            {
                canSprint = playerController.Sprint(sprintDirection.Value);
            }
            else {
                canSprint = playerController.Sprint();
            }
        }

        public override TaskStatus OnUpdate()
        {
            // If the sprint was refused in OnStart, the task fails on the first update and on
            // every update until it starts again.
            if (!canSprint) {
                return TaskStatus.Failure;
            }
            // Water detected 4 units ahead along the current facing triggers a Jump while the
            // sprint is in progress.
            if (playerController.hasWaterInFrontOfMe(transform.forward, 4)) {
				playerController.Jump();
			}
            return playerController.isSprint ? TaskStatus.Running : TaskStatus.Success;
        }


    }
    
    /// <summary>
    /// Chases the nearest enemy on the NavMesh and sprints at it once within 20 units, provided
    /// sprinting is allowed and no water lies within 10 units in that direction.
    /// </summary>
    [TaskCategory("Dev/Action")]
    [TaskDescription("SprintAttack")]
	public class SprintAttack_AttackClosetPlayer : NavMeshMovement
	{
        private Animator animator;

        private bool canSprint;

        private PlayerController playerController;

		public override void OnAwake()
        {
			base.OnAwake();
            playerController = this.GetComponent<PlayerController>();
            animator = this.GetComponent<Animator>();
        }

        public override void OnStart()
        {
            // The agent is enabled on every start, whatever state an earlier task left it in.
            playerController.agent.enabled = true;

        }

        public override TaskStatus OnUpdate()
        {
            
            // Enemies are all players on another team, nearest first by straight-line distance. If
            // there are none, FirstOrDefault gives null and the task fails.
            var enemies = from a in GameController.instance.totalPlayers
                              where a.team != playerController.team
                              orderby Vector3.Distance(transform.position, a.transform.position) ascending
                              select a;

            var enemy = enemies.FirstOrDefault();
            if (enemy == null) {
                return TaskStatus.Failure;
            }
            var direction = enemy.transform.position - playerController.transform.position;
            // Zeroing y keeps the look rotation upright and makes the water probe horizontal.
            direction.y = 0;

            if (Vector3.Distance(transform.position, enemy.transform.position) < 20 && playerController.canSprint() && !playerController.hasWaterInFrontOfMe(direction, 10))
            {

                if (enemy != null)
                {
                    this.playerController.transform.rotation = Quaternion.LookRotation(direction);
                    this.canSprint = playerController.Sprint();
                }
                // The task stays Running while the sprint lasts; once isSprint is false, it
                // succeeds.
                return playerController.isSprint ? TaskStatus.Running : TaskStatus.Success;
            } else {
                 // When out of range or unable to sprint, a grounded agent that is not sprinting
                 // paths toward the enemy and plays Run. In mid-air or mid-sprint it only waits,
                 // and both branches keep the task Running.
                 if (!playerController.isSprint && playerController.onGround) {
                    if(SetDestination(enemy.transform.position))
                    {
                        // aiMoveDirection is updated only when SetDestination accepts the
                        // destination.
                        playerController.aiMoveDirection = direction;
                    }
                    playerController.PlayAnimation("Run");
                    return TaskStatus.Running;
                }
                return TaskStatus.Running;
            }
        }

        public override void OnEnd()
        {
            base.OnEnd();
        }
    }
    
    
    /// <summary>
    /// Same chase-and-sprint pattern, aimed at GameController.instance.currentFishPlayer, with no
    /// team check on the holder.
    /// </summary>
    [TaskCategory("Dev/Action")]
    [TaskDescription("SprintAttack")]
    public class SprintAttack_AttackFishPlayer : NavMeshMovement
    {
        private Animator animator;

        private bool canSprint;

        private PlayerController playerController;

        public override void OnAwake()
        {
            base.OnAwake();
            playerController = this.GetComponent<PlayerController>();
            animator = this.GetComponent<Animator>();
        }

        public override TaskStatus OnUpdate()
        {

            var fishPlayer = GameController.instance.currentFishPlayer;
            // With no fish holder there is nothing to chase, so the task fails.
            if (fishPlayer == null) {
                return TaskStatus.Failure;
            }
            var direction = fishPlayer.transform.position - playerController.transform.position;
            direction.y = 0;

            if (Vector3.Distance(transform.position, fishPlayer.transform.position) < 20 && playerController.canSprint() && !playerController.hasWaterInFrontOfMe(direction, 10))
            {

                if (fishPlayer != null)
                {
                    this.playerController.transform.rotation = Quaternion.LookRotation(direction);
                    this.canSprint = playerController.Sprint();
                }
                // Unlike the closest-player variant, if isSprint is false right after the Sprint
                // call, this task fails instead of succeeding.
                return playerController.isSprint ? TaskStatus.Running : TaskStatus.Failure;
            } else {
                 // Pathing also requires the agent to be on the NavMesh; otherwise the task keeps
                 // Running without moving.
                 if (!playerController.isSprint && playerController.onGround && playerController.agent.isOnNavMesh) {
                    if(SetDestination(fishPlayer.transform.position))
                    {
                        playerController.aiMoveDirection = direction;
                    }
                    playerController.PlayAnimation("Run");
                    return TaskStatus.Running;
                }
                return TaskStatus.Running;
            }
        }

        public override void OnEnd()
        {
            base.OnEnd();
        }
    }
    
    /// <summary>
    /// Defends the fish holder by sprinting once, in OnStart, at the nearest enemy that stands near
    /// the holder and faces it.
    /// </summary>
    [TaskCategory("Dev/Action")]
    [TaskDescription("SprintAttack")]
    public class SprintAttack_ProtectTeamate : Action
    {
        private bool canSprint;

        private PlayerController playerController;

        public override void OnAwake()
        {
            base.OnAwake();
            playerController = this.GetComponent<PlayerController>();
        }

        public override void OnStart()
        {
            var fishPlayer = GameController.instance.currentFishPlayer;
            // The agent stays disabled from here until OnEnd re-enables it, so it is off for the
            // whole sprint.
            playerController.agent.enabled = false;
            // Looks for enemies within 10 units of the fish holder, if any, that face it (dot above
            // 0.8, roughly within 37 degrees), nearest to the holder first.
            var threats = from p in GameController.instance.totalPlayers
                               where fishPlayer != null && (Vector3.Dot(p.transform.forward, (fishPlayer.transform.position- p.transform.position).normalized) > 0.8f ) &&  (Vector3.Distance(p.transform.position, fishPlayer.transform.position) < 10) &&  p.team != playerController.team
                               orderby Vector3.Distance(p.transform.position, fishPlayer.transform.position) ascending
                               select p;

            var threat = threats.FirstOrDefault();
            // With no threatening enemy there is no sprint, and OnUpdate fails.
            this.canSprint = false;
            if (threat != null)
            {
                var direction = threat.transform.position - playerController.transform.position;
                direction.y = 0;
                playerController.transform.rotation = Quaternion.LookRotation(direction);
                // Sprint's return value is kept so OnUpdate can fail when the sprint was refused.
                this.canSprint = playerController.Sprint();
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (!canSprint) {
                return TaskStatus.Failure;
            }
            // The task stays Running while the sprint lasts and succeeds once it ends.
            return playerController.isSprint ? TaskStatus.Running : TaskStatus.Success;
        }

        public override void OnEnd()
        {
            base.OnEnd();
            playerController.agent.enabled = true;
        }
    }
    
    
    /// <summary>
    /// Keeps the agent still: every update stops movement and replays Idle0, and the task never
    /// finishes on its own.
    /// </summary>
    [TaskCategory("Dev/Action")]
    [TaskDescription("StandIdle")]
	public class StandIdle : Action
	{
        public SharedVector3 targetPosition;
      
        private PlayerController playerController;

        private Vector3 start = new Vector3(-10, 0, -10);
        private Vector3 end = new Vector3(20, 0, -10);

        public override void OnAwake()
        {
            base.OnAwake();
            playerController = this.GetComponent<PlayerController>();
        }

        public override TaskStatus OnUpdate()
        {
            playerController.StopMove();
            playerController.PlayAnimation("Idle0");
			return TaskStatus.Running;
        }
      
    }
    
    
    /// <summary>
    /// Throws the fish using the shared throwDirection, or straight along the agent's horizontal
    /// facing when that vector is missing or zero.
    /// </summary>
    [TaskCategory("Dev/Action")]
    [TaskDescription("ThrowFish")]
    public class ThrowFish : Action
    {
        public SharedVector2 throwDirection;
        private PlayerController playerController;

        public override void OnAwake()
        {
            base.OnAwake();
            playerController = this.GetComponent<PlayerController>();
        }

        public override TaskStatus OnUpdate()
        {
            if (throwDirection != null && throwDirection.Value != Vector2.zero)
            {
                playerController.ThrowFish(throwDirection.Value);
            }
            else {
                // The fallback has length 1, the top of the 0..1 strength range that
                // SetThrowDirection produces.
                playerController.ThrowFish(new Vector2(transform.forward.x, transform.forward.z).normalized);
            }
           
            return TaskStatus.Success;
        }
    }

    /// <summary>
    /// Continuous version of SetThrowDirection: it recomputes the vector every tick and stays
    /// Running, with no fallback for a zero target and no delayed clearing.
    /// </summary>
    [TaskCategory("Dev/Action")]
    [TaskDescription("ThrowFish")]
    public class UpdateThrowDirection : Action
    {
        public SharedVector3 targetPosition;
        public SharedVector2 throwDirection;
        private PlayerController playerController;

        public override void OnAwake()
        {
            base.OnAwake();
            playerController = this.GetComponent<PlayerController>();
        }

        public override TaskStatus OnUpdate()
        {
            Vector3 dir = targetPosition.Value - transform.position;
            Debug.DrawLine(transform.position, targetPosition.Value, Color.cyan, 10);
            // Distance is divided by 25 rather than 20, so full strength needs 25 units; 12.5
            // units gives 0.5.
            var length = dir.magnitude / 25f;
            length = Mathf.Clamp01(length);
            throwDirection.Value = new Vector2(dir.x, dir.z).normalized * length;
            playerController.throwDirection = throwDirection.Value;
            return TaskStatus.Running;
        }


    }
    

	/// <summary>
	/// Succeeds only when a random roll passes, the shared target exists within 5 units, and
	/// PlayerController.canBoomAttack allows it.
	/// </summary>
	[TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if player can sprint")]
    public class CanBoomAttack : Conditional
    {
        public SharedVector3 targetDirection;
        public SharedGameObject target;
        private PlayerController playerController;
        public float randomProbability = 1;

        public override void OnAwake()
        {
            this.playerController = this.GetComponent<PlayerController>();
        }

        public override TaskStatus OnUpdate()
        {
            // Random gate: a roll in 0..1 above randomProbability fails, so a value of 1 always
            // passes and 0.3 passes about 30% of the time.
            if (UnityEngine.Random.Range(0f, 1f) > randomProbability) {
                return TaskStatus.Failure;
            }
            // A target farther than 5 units fails here, and a missing target fails at the next
            // check, so the order of the two checks does not change the result.
            if (target != null && target.Value != null && Vector3.Distance(transform.position, target.Value.transform.position) >5) {
                return TaskStatus.Failure;
            }
            if (target == null || target.Value == null) {
                return TaskStatus.Failure;
            }
            return playerController.canBoomAttack() ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
    
    /// <summary>
    /// Succeeds exactly when PlayerController.canControl is true.
    /// </summary>
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if player can control")]
    public class CanControl : Conditional
    {
        public float randomProbability;
        private PlayerController playerController;

        public override void OnAwake()
        {
            this.playerController = this.GetComponent<PlayerController>();
        }

        public override TaskStatus OnUpdate()
        {
            return playerController.canControl ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
    
    /// <summary>
    /// Decides whether to evade by jumping. The answer is always yes in the final level or for team
    /// 1; otherwise it is a random roll against a level-set chance that drops as team 2 leads.
    /// </summary>
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if player can jump")]
    public class CanEvadeJump : Conditional
    {
        private LevelData currentLevel;
        private float randomProbability;
        private PlayerController playerController;

        public override void OnAwake()
        {
            this.playerController = this.GetComponent<PlayerController>();
        }

        public override void OnStart()
        {
            base.OnStart();
            // Level data is read each time the task starts, before any OnUpdate; OnUpdate fails
            // while it is still null.
            currentLevel = GameController.instance.levelData;
        }

        /// <summary>
        /// Returns evadeJumpIntention when team 1 is level or ahead. Otherwise it subtracts 0.2 per
        /// point of team 2's lead and clamps to 0..1; for example, intention 0.8 with scores 0 to 2
        /// gives 0.8 - 0.4 = 0.4.
        /// </summary>
        public double getProbality() {
            if (GameController.team1Score >= GameController.team2Score) {
                return currentLevel.evadeJumpIntention;
            }
            double probality = currentLevel.evadeJumpIntention-(GameController.team2Score - GameController.team1Score) * 0.2f;

            probality = Mathf.Clamp01((float)probality);
            return probality;
        }

        public override TaskStatus OnUpdate()
        {

            // The final level and team 1 skip the roll entirely and always succeed.
            if (GameController.instance.levelType == LevelType.FINAL){
                return TaskStatus.Success;
            }
            if (playerController.team == 1)
            {
                return TaskStatus.Success;
            }
            if (currentLevel == null) {
                return TaskStatus.Failure;
            }
            // Fails when the roll exceeds the score-adjusted chance.
            if (UnityEngine.Random.Range(0f, 1f) > getProbality()) {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }
    }
    
    /// <summary>
    /// Same decision as CanEvadeJump, driven by evadeSprintIntention.
    /// </summary>
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if player can jump")]
    public class CanEvadeSprint : Conditional
    {
        private LevelData currentLevel;
        private float randomProbability;
        private PlayerController playerController;

        public override void OnAwake()
        {
            this.playerController = this.GetComponent<PlayerController>();
        }

        public override void OnStart()
        {
            base.OnStart();
            currentLevel = GameController.instance.levelData;
        }

        public double getProbality()
        {
            if (GameController.team1Score >= GameController.team2Score)
            {
                return currentLevel.evadeSprintIntention;
            }
            // For example, evadeSprintIntention 0.5 with team 2 ahead by 3 gives 0.5 - 0.6 = -0.1,
            // clamped to 0, so the roll almost always fails.
            double probality = currentLevel.evadeSprintIntention - (GameController.team2Score - GameController.team1Score) * 0.2f;

            probality = Mathf.Clamp01((float)probality);
            return probality;
        }

        public override TaskStatus OnUpdate()
        {
            if (GameController.instance.levelType == LevelType.FINAL)
            {
                return TaskStatus.Success;
            }
            if (playerController.team == 1)
            {
                return TaskStatus.Success;
            }
            if (currentLevel == null)
            {
                return TaskStatus.Failure;
            }
            if (UnityEngine.Random.Range(0f, 1f) > getProbality())
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }
    }

    /// <summary>
    /// A random gate followed by PlayerController.canJump. randomProbability defaults to 0, so the
    /// gate fails on nearly every roll unless a value is set on the task.
    /// </summary>
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if player can jump")]
    public class CanJump : Conditional
    {
       
        public float randomProbability;
        private PlayerController playerController;

        public override void OnAwake()
        {
            this.playerController = this.GetComponent<PlayerController>();
        }

        public override TaskStatus OnUpdate()
        {
            if (UnityEngine.Random.Range(0f,1f) > randomProbability) {
                return TaskStatus.Failure;
            }

            return playerController.canJump() ? TaskStatus.Success : TaskStatus.Failure;
        }
    }

    /// <summary>
    /// A random gate followed by PlayerController.canSnowAttack.
    /// </summary>
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if player can sprint")]
    public class CanSnowAttack : Conditional
    {
        public SharedVector3 targetDirection;
        public SharedGameObject target;
        private PlayerController playerController;
        public float randomProbability = 1;

        public override void OnAwake()
        {
            this.playerController = this.GetComponent<PlayerController>();
        }

        public override TaskStatus OnUpdate()
        {
            if (UnityEngine.Random.Range(0f, 1f) > randomProbability) {
                return TaskStatus.Failure;
            }
            return playerController.canSnowAttack() ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
    
    /// <summary>
    /// Gates sprinting on a random roll, the target's distance, and water ahead, then defers to
    /// PlayerController.canSprint.
    /// </summary>
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if player can sprint")]
    public class CanSprint : Conditional
    {
        public SharedVector3 targetDirection;
        public SharedGameObject target;
        private PlayerController playerController;
        public float randomProbability = 1;

        public override void OnAwake()
        {
            this.playerController = this.GetComponent<PlayerController>();
        }

        public override TaskStatus OnUpdate()
        {
            if (UnityEngine.Random.Range(0f,1f) > randomProbability) {
                return TaskStatus.Failure;
            }
            // With a target, a distance over 20 units fails, and so does water within 10 units
            // along the line to it; targetDirection is then ignored.
            if (target != null && target.Value != null  && Vector3.Distance(transform.position, target.Value.transform.position) > 20) {
                return TaskStatus.Failure;
            }

			if (target != null && target.Value != null && playerController.hasWaterInFrontOfMe(target.Value.transform.position- transform.position, 10))
			{
				return TaskStatus.Failure;
			}

            // Without a target, the water probe uses targetDirection when it is set and non-zero,
            // and otherwise the current facing.
            if (target == null || target.Value == null) {
                if (targetDirection == null || targetDirection.Value == Vector3.zero){
                    if (playerController.hasWaterInFrontOfMe(playerController.transform.forward, 10))
                    {
                        return TaskStatus.Failure;
                    }
                }else if(targetDirection != null && targetDirection.Value != Vector3.zero){
                    if (playerController.hasWaterInFrontOfMe(targetDirection.Value, 10))
                    {
                        return TaskStatus.Failure;
                    }
                }
            }
           
            return playerController.canSprint() ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
    
	/// <summary>
    /// 安全距离
    /// </summary>
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if player can jump")]
	public class DistanceCheck : Conditional
    { 
        /// <summary>
        /// dis is an inclusive threshold: the task succeeds when the point from Target() is at most
        /// dis units away. With the default of 0, only an exact match succeeds.
        /// </summary>
        public float dis;
        public SharedVector3 targetPosition;
        public SharedGameObject target;
        private PlayerController playerController;

        public override void OnAwake()
        {
            this.playerController = this.GetComponent<PlayerController>();
        }

        public override TaskStatus OnUpdate()
        {
            float distance = Vector3.Distance(Target(), transform.position);

            return (distance <= dis) ? TaskStatus.Success : TaskStatus.Failure;
        }

        public override void OnCollisionEnter(Collision collision)
        {
            base.OnCollisionEnter(collision);
            // Logs the name of any object this agent collides with, at error level.
            Debug.LogError(collision.gameObject.name);
        }

        /// <summary>
        /// Prefers the shared target GameObject's position and falls back to targetPosition when
        /// target is missing or empty.
        /// </summary>
        public Vector3 Target()
        {
            Vector3 result;
            if (target != null && target.Value != null)
            {
                result = target.Value.transform.position;
            }
            else
            {
                result = this.targetPosition.Value;
            }
            return result;
        }
        
    }

    /// <summary>
    /// Succeeds while the static GameController.gameEnd flag is set; GameStart below does the same
    /// with gameStart.
    /// </summary>
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if the has fish on the ground, otherwise Failure.")]
    public class GameEnd : Conditional
    {

        public override TaskStatus OnUpdate()
        {
            return GameController.gameEnd ? TaskStatus.Success : TaskStatus.Failure;
        }
    }

    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if the has fish on the ground, otherwise Failure.")]
    public class GameStart : Conditional
    {

        public override TaskStatus OnUpdate()
        {
            return GameController.gameStart ? TaskStatus.Success : TaskStatus.Failure;
        }
    }

    /// <summary>
    /// Same structure as CanEvadeJump, using attackIntention, but the final chance is scaled by
    /// 0.1, so success is ten times rarer.
    /// </summary>
    [TaskCategory("Dev/Conditional")]
    [TaskDescription("Returns Success if player can jump")]
    public class HasAttackIntention : Conditional
    {
        private LevelData currentLevel;
        private float randomProbability;
        private PlayerController playerController;

        public override void OnAwake()
        {
            this.playerController = this.GetComponent<PlayerController>();
        }

        public override void OnStart()
        {
            base.OnStart();
            currentLevel = GameController.instance.levelData;
        }

        public double getProbality()
        {
            if (GameController.team1Score >= GameController.team2Score)
            {
                return currentLevel.attackIntention;
            }
            double probality = currentLevel.attackIntention - (GameController.team2Score - GameController.team1Score) *0.2f;

            probality = Mathf.Clamp01((float)probality);
            return probality;
        }

        public override TaskStatus OnUpdate()
        {

            if (GameController.instance.levelType == LevelType.FINAL)
            {
                return TaskStatus.Success;
            }

            if (playerController.team == 1)
            {
                return TaskStatus.Success;
            }


            if (currentLevel == null)
            {
                return TaskStatus.Failure;
            }
            // For example, attackIntention 0.5 with team 2 ahead 3 to 1 gives 0.5 - 0.4 = 0.1,
            // then times 0.1 = 0.01, so about 1 call in 100 succeeds.
            if (UnityEngine.Random.Range(0f, 1f) > getProbality()*0.1f)
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }
    }
    

}
