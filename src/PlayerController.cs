/*
 * Drives one penguin on a CharacterController, steered either by a human or by a behavior tree.
 * Update runs MoveUpdate (stuck and off-navmesh checks, input or AI steering, then Move with
 * friction), then CheckGround (cooldowns, ground probe, gravity), then the skill UI, and last
 * reads input. Horizontal and vertical velocity live in separate vectors that steering, jumps,
 * collisions and attacks write and Move consumes. Fish state flows through EventProperty fields
 * whose listeners, attached in OnEnable, apply the speed debuff, draw the throw arc and claim a
 * touched fish. Skill timers sit at -1 when ready, restart at 0 on use and count upward, while
 * keyed delayed callbacks restore speed and control.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TelriNex.Event;
using TelriNex.Utility;
using MovementEffects;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Unity adds a CharacterController when this component is attached; Awake fetches it, and Move and
/// CheckGround cannot work without it.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Team number. In Start, 1 picks Team1King as kingTarget and any other value picks Team2King.
    /// Collisions, boom attack, anti attack and the water probe compare it against other players'
    /// team.
    /// </summary>
    public int team = 1;
    /// <summary>
    /// Appended to the axis and button names read in PlayerUpdate and NormalMove, so each local
    /// player reads its own bindings; also handed to RebornPlayer.
    /// </summary>
    public int playerIndex;
    /// <summary>
    /// Character kind used as a gate: 2 gets a delayed second jump when stuck and plays
    /// FallOnGround on hard landings, 3 may BoomAttack, 4 may SnowAttack, and neither 3 nor 4 may
    /// sprint.
    /// </summary>
    public int type = 0;
    /// <summary>
    /// Passed to RebornPlayer, and one of the keys used to find this penguin's saved entry when a
    /// hat is picked up.
    /// </summary>
    public int attackType = 0;
    /// <summary>
    /// Current speed cap. Steering clamps horizontal speed to maxSpeed * speedFactor; Awake sets it
    /// to normalMaxSpeed, and sprint and slide raise it and then tween it back.
    /// </summary>
    public float maxSpeed = 10f;
    public float normalMaxSpeed = 10f;
    public float sprintMaxSpeed = 20f;
    public float slideMaxSpeed = 20f;
    public float mass = 1f;
    /// <summary>
    /// Scales the aim marker offset in updateThrowDirection; half of it sets the horizontal impulse
    /// in ThrowFish.
    /// </summary>
    public float throwPower = 15;
    /// <summary>
    /// True for a human-driven penguin. Update sets aiControl to its negation every frame; it also
    /// shows the arrow, turns off the off-navmesh respawn check and marks whose hits shake the
    /// camera.
    /// </summary>
    public bool playerControl = false;
    public BezierUpdater bezierUpdater;
    public GameObject arrow;
    /// <summary>
    /// Passed to RebornPlayer and used, together with type, hatIndex and attackType, to find the
    /// saved penguin entry on hat pickup.
    /// </summary>
    public int reliveTimer = 3;

    public int hatIndex;
    /// <summary>
    /// Checked by canJump; clearing it blocks the ground jump, and with it SecoundJump, whose
    /// window only opens after a ground jump.
    /// </summary>
    public bool canFirstJump = true;

    public bool canSecoundJump = true;
    /// <summary>
    /// -1 when no second jump is pending. Jump sets it to 0 and CheckGround advances it only while
    /// airborne; SecoundJump accepts it only strictly between 0.3 and 1 second.
    /// </summary>
    float secoundJumpTimer = -1f;

    public AudioClip beHitClip1;
    public AudioClip beHitClip2;
    public AudioClip beHitClip3;
    public AudioClip hitGroundClip;
    public AudioClip jumpClip;
    public AudioClip jump2Clip;
    public AudioClip sprintClip;
    public AudioClip throwFishClip;
    public AudioClip throwSnowBallClip;
    public AudioClip beSnowBallHit;
    public AudioClip snowBallDissnessClip;
    public AudioClip boomAttackDissnessClip;
    public AudioClip boomAttackClip;

    public GameObject beHitFx;
    public GameObject attackFx;
    public GameObject hitGroundFx;
    public GameObject jumpFx;
    public GameObject snowBallPrefab;
    public GameObject snowWalkFx;
    public GameObject dizzinessFx;
    public GameObject boomAttackFx;
    public GameObject antiAttackFx;
    public GameObject hatFx;
    public GameObject rebornFx;
    Transform spawnSnowBallTransform;

    /// <summary>
    /// Multiplier on speedFactor while holding a fish; with 0.5 the cap drops from 10 to 5.
    /// </summary>
    public float fishSpeedDeBuff = 0.5f;
    /// <summary>
    /// Multiplier on jump impulses while holding a fish; with 0.5 a ground jump gives 12.5 instead
    /// of 25.
    /// </summary>
    public float fishJumpDeBuff = 0.5f;
    float jumpInterval = 0.5f;
    /// <summary>
    /// -1 when idle, 0 right after a jump, then counts up in CheckGround until it reaches
    /// jumpInterval and returns to -1. While it is non-negative the ground probe is skipped, so a
    /// fresh jump is not cancelled by the ground it is leaving.
    /// </summary>
    float jumpTimer = -1;
    public float jumpPower = 25f;

    float antiAttackInterval = 4f;
    /// <summary>
    /// Anti attack cooldown, same -1 / 0 / counting scheme; it advances only while canControl is
    /// true.
    /// </summary>
    float antiAttackTimer = -1;

    float boomAttackInterval = 4f;
    /// <summary>
    /// Boom attack cooldown, same scheme as the other timers; with the 4 s interval the UI mask
    /// drains over four seconds of controllable time.
    /// </summary>
    float boomAttackTimer = -1;

    float sprintInterval = 2f;
    /// <summary>
    /// Sprint cooldown; CheckGround does not advance it while isSprint is true, so the 2 s wait
    /// starts once the dash ends.
    /// </summary>
    float sprintTimer = -1;
    /// <summary>
    /// Snowball charges, kept between 0 and 3; each SnowAttack spends one and schedules its own
    /// refill.
    /// </summary>
    int snowBullet = 3;
    float snowAttackInterval = 1f;
    /// <summary>
    /// Restarted by SnowAttack and read only by UISkillUpdate to draw the snow mask when no charges
    /// are left.
    /// </summary>
    float snowAttackTimer = -1;

    /// <summary>
    /// Horizontal velocity added along the dash direction by Sprint.
    /// </summary>
    float sprintPower = 30f;
    /// <summary>
    /// Gravity in CheckGround is 7 * 9.81, about 68.7 units/s² while airborne, so a 25 jump impulse
    /// stops rising after roughly 0.36 s.
    /// </summary>
    float gravityMultiple = 7f; //重力调整因子
    public bool isSeekingFish;
    public Renderer skinMeshRender;
    public Material choosenMaterial;
    public Material normalMaterial;

    Animator snowBallFireAnimator;
    /// <summary>
    /// Multiplies maxSpeed in steering: 1 normally, fishSpeedDeBuff while holding a fish, 1.5 (or
    /// 0.75 with a fish) in wind, and tweened back to 1 after dropping a fish.
    /// </summary>
    [HideInInspector] public float speedFactor = 1;
    /// <summary>
    /// hasWaterInFrontOfMe scales this by 2.5, starting its rays 3.75 units above the penguin.
    /// </summary>
    [HideInInspector] public Vector3 centerOffset = new Vector3(0, 1.5f, 0);
    [HideInInspector] public bool inSnowArea = false;
    /// <summary>
    /// When true, both steering methods skip the wind push and the wind speed factor.
    /// </summary>
    [HideInInspector] public bool inWindSafeArea = false;
    [HideInInspector] public PlayerStatus playerStatus;
    /// <summary>
    /// Desired AI heading; zero means no steering. AiMove normalizes and flattens it, and
    /// CheckStuck only counts time stuck while it is non-zero.
    /// </summary>
    [HideInInspector] public Vector3 aiMoveDirection;
    [HideInInspector] public Vector3 agentVelocity;
    /// <summary>
    /// The fish parented to this penguin while carried; ThrowFish, lostFish and deliverFish release
    /// or destroy it and clear the field.
    /// </summary>
    [HideInInspector] public GameObject handledFish;
    [HideInInspector] public GameObject kingTarget;
    [HideInInspector] public GameObject enemyTarget;
    /// <summary>
    /// Found among the children; enabled only under AI control. Its path corners feed
    /// getNextPathPosition and its velocity is reported by getRealVelocity.
    /// </summary>
    [HideInInspector] public NavMeshAgent agent;
    /// <summary>
    /// True during a dash. It blocks Run animations and the ground turn rule in NormalMove, and
    /// makes anti attack send this penguin sliding instead of stunning it.
    /// </summary>
    [HideInInspector] public bool isSprint;
    /// <summary>
    /// True while knocked into a slide. Move then applies only a tiny friction, steering stops, and
    /// a new collision from this penguin is ignored.
    /// </summary>
    [HideInInspector] public bool isSlide;
    [HideInInspector] public float evadeWaterProbability = 1;
    CharacterController characterController;
    Animator animator;
    BehaviorDesigner.Runtime.BehaviorTree behaviorTree;
    /// <summary>
    /// Upper bound on the vertical speed copy in the steering methods; that clamped value is
    /// written back only when the horizontal cap is exceeded.
    /// </summary>
    float maxVerticalSpeed = 30f;
    float environmentFactor = 1; //环境因子  
    /// <summary>
    /// Ground deceleration per second, scaled by mass; with mass 1 an unsteered speed of 10 reaches
    /// the sleep threshold in about a second.
    /// </summary>
    float groundFriction = 10f;
    /// <summary>
    /// Cleared for 2 s after a tree bounce; while it is false, NormalMove ignores input in the air
    /// and further tree bounces are skipped.
    /// </summary>
    bool airControl = true;
    public bool onGround = true;

    /// <summary>
    /// Only x and z are ever non-zero, because the Set and Add helpers zero y; Move adds it to
    /// verticalVelocity.
    /// </summary>
    [HideInInspector] public Vector3 horizontalVelocity;

    /// <summary>
    /// Only y is ever non-zero; gravity and jumps add to it, and CheckGround zeroes it on landing.
    /// </summary>
    [HideInInspector] public Vector3 verticalVelocity;
    ETCJoystick moveJoystick;
    ETCJoystick throwJoystick;
    CameraFollow cameraFollow;
    AudioSource audioSource;
    /// <summary>
    /// Template AudioSource child; each PlaySound clones it under this penguin and destroys the
    /// clone when the clip ends.
    /// </summary>
    AudioSource audioTempObj;
    /// <summary>
    /// False while stunned, sliding or winding up a boom. It stops input, steering acceleration, AI
    /// turning and the advance of every cooldown except the jump timer.
    /// </summary>
    [HideInInspector] public bool canControl = true;
    /// <summary>
    /// Wired in OnEnable to updateAiControl, which switches the behavior tree and the nav agent.
    /// </summary>
    EventProperty<bool> aiControlProperty = new EventProperty<bool>(false);
    public bool aiControl
    {
        get { return aiControlProperty.propValue; }
        set { aiControlProperty.propValue = value; }
    }

    /// <summary>
    /// Last horizontal speed computed by steering; wired to updateTempVelocity, which picks Run or
    /// Idle0 for a human penguin.
    /// </summary>
    EventProperty<float> tempVelocityProperty = new EventProperty<float>(0);
    public float currentHorizontalVelocityLength
    {
        get { return tempVelocityProperty.propValue; }
        set { tempVelocityProperty.propValue = value; }
    }

    /// <summary>
    /// Set true by storeFish; its listener claims lastHitFish and sets it back to false so the next
    /// storeFish triggers it again.
    /// </summary>
    EventProperty<bool> hasHitFishProperty = new EventProperty<bool>(false);

    bool hasHitFish
    {
        get { return hasHitFishProperty.propValue; }
        set { hasHitFishProperty.propValue = value; }
    }

    /// <summary>
    /// Stick aim in x/z; its listener hides the arc when it is zero and otherwise places the arc's
    /// end.
    /// </summary>
    EventProperty<Vector2> throwDirectionProperty = new EventProperty<Vector2>(Vector2.zero);

    public Vector2 throwDirection
    {
        get { return throwDirectionProperty.propValue; }
        set { throwDirectionProperty.propValue = value; }
    }

    /// <summary>
    /// Its listener applies the fish speed debuff on true and starts the recovery tween on false.
    /// </summary>
    EventProperty<bool> hasFishProperty = new EventProperty<bool>(false); //是否拿到小鱼

    public bool hasFish
    {
        get { return hasFishProperty.propValue; }
        set { hasFishProperty.propValue = value; }
    }

    /// <summary>
    /// Shared HUD images found by name in Start; their fillAmount shows the remaining cooldown for
    /// the penguin the camera follows.
    /// </summary>
    Image sprintAttack_skillMask;
    Image snowAttack_skillMask;
    Image jump_skillMask;
    Image boomAttack_skillMask;
    Image antiAttack_skillMask;
    Text jump_Num;

    Text snowAttack_Num;

    /// <summary>
    /// Position at the previous stuck check; an unchanged position means no progress was made.
    /// </summary>
    Vector3 lastPosition;

    /// <summary>
    /// -1 while a navmesh point lies within 2 units; otherwise it counts seconds, and past 5 the
    /// penguin is respawned.
    /// </summary>
    public float offNavMeshTimer = -1f;

    /// <summary>
    /// Direction to keep steering while airborne on an off-mesh link; set by Jump(forward) or by
    /// setOffMeshLinkJumpDirection.
    /// </summary>
    Vector3 offMeshLinkJumpDirection;

    /// <summary>
    /// Caches components and scene objects. GameController.instance and Camera.main must already
    /// exist, and a child named AudioSourcePrefab must hold an AudioSource. The last call puts the
    /// behavior tree and agent into the state of the current aiControl value.
    /// </summary>
    public void Awake()
    {
        maxSpeed = normalMaxSpeed;
        throwJoystick = GameController.instance.ThrowJoystick.GetComponent<ETCJoystick>();
        moveJoystick = GameController.instance.MoveJoystick.GetComponent<ETCJoystick>();
        audioSource = GetComponent<AudioSource>();
        behaviorTree = GetComponent<BehaviorDesigner.Runtime.BehaviorTree>();
        agent = GetComponentInChildren<NavMeshAgent>();
        animator = GetComponent<Animator>();
        // The Animator may sit on a child model rather than on this object.
        if (animator == null)
        {
            animator = GetComponentInChildren<Animator>();
        }
        characterController = GetComponent<CharacterController>();
        cameraFollow = Camera.main.GetComponent<CameraFollow>();
        audioTempObj = transform.Find("AudioSourcePrefab").GetComponent<AudioSource>();
        // The arc and the arrow start hidden; updateThrowDirection and setFishRotation show them
        // when needed.
        bezierUpdater.gameObject.SetActive(false);
        arrow.SetActive(false);
        updateAiControl(aiControl);
    }

    /// <summary>
    /// -1 when not stuck; otherwise it accumulates time during which the AI steered but did not
    /// move.
    /// </summary>
    float stuckTimer = -1f;

    // Use this for initialization
    public void Start()
    {
        kingTarget = team == 1 ? GameObject.Find("Team1King") : GameObject.Find("Team2King");
        enemyTarget = team == 1 ? GameObject.Find("Team2King") : GameObject.Find("Team1King");
        // The child is optional; the field stays null without it, yet SnowAttack triggers it.
        snowBallFireAnimator = transform.Find("FX_SnowBallFire") != null
            ? transform.Find("FX_SnowBallFire").GetComponent<Animator>()
            : null;
        spawnSnowBallTransform = transform.Find("SnowBallShotPosition");
        snowWalkFx.SetActive(inSnowArea);
        dizzinessFx.SetActive(false);
        snowAttack_skillMask = GameObject.Find("snowAttack_skillMask").GetComponent<Image>();
        jump_skillMask = GameObject.Find("jump_skillMask").GetComponent<Image>();
        boomAttack_skillMask = GameObject.Find("boomAttack_skillMask").GetComponent<Image>();
        sprintAttack_skillMask = GameObject.Find("sprintAttack_skillMask").GetComponent<Image>();
        antiAttack_skillMask = GameObject.Find("antiAttack_skillMask").GetComponent<Image>();
        jump_Num = GameObject.Find("jump_Num").GetComponent<Text>();
        snowAttack_Num = GameObject.Find("snowAttack_Num").GetComponent<Text>();
        jump_Num.text = string.Empty;
        if (GameController.gameStart)
        {
            if (GameController.instance.levelType != LevelType.story)
            {
                var fx = Instantiate(rebornFx, transform.position, Quaternion.identity);
                Destroy(fx, 8f);
                // Deactivating fires OnDisable, which drops all listeners until OnEnable adds them
                // back on reactivation.
                gameObject.SetActive(false);
                Timing.Instance.CallDelayedOnInstance(5f, () =>
                {
                    if (!GameController.gameEnd)
                    {
                        gameObject.SetActive(true);
                    }
                });
            }
        }
    }

    /// <summary>
    /// Stored here and handed back to RebornPlayer when the off-navmesh check respawns this
    /// penguin.
    /// </summary>
    public void SetPlayerStatus(PlayerStatus s)
    {
        playerStatus = s;
    }

    /// <summary>
    /// Subscribes to the shared throw joystick and to this penguin's property listeners; OnDisable
    /// removes the same set, so a deactivated penguin does not react to either.
    /// </summary>
    void OnEnable()
    {
        throwJoystick.onMove.AddListener(throwJoystick_onMove);
        throwJoystick.onMoveEnd.AddListener(throwJoystick_onMoveEnd);
        hasFishProperty.AddSetListener(updateHasFishProperty);
        throwDirectionProperty.AddSetListener(updateThrowDirection);
        hasHitFishProperty.AddSetListener(updateHitFish);
        aiControlProperty.AddSetListener(updateAiControl);
        tempVelocityProperty.AddSetListener(updateTempVelocity);
    }

    /// <summary>
    /// Only a human-controlled penguin holding a fish takes stick aim, and assigning throwDirection
    /// moves the arc through its listener.
    /// </summary>
    void throwJoystick_onMove(Vector2 vec)
    {
        if (!aiControl)
        {
            if (hasFish)
            {
                throwDirection = vec;
            }
        }
    }

    /// <summary>
    /// Releasing the stick throws along the last aim; ThrowFish does nothing without a fish.
    /// </summary>
    void throwJoystick_onMoveEnd()
    {
        if (!aiControl)
        {
            Debug.LogError("throwJoystick_onMoveEnd " + throwDirection);
            ThrowFish(throwDirection);
        }
    }

    /// <summary>
    /// Kills tweens whose id is this gameObject, which is the fish-drop recovery tween, and
    /// restores full speed at once.
    /// </summary>
    public void resetSpeedBuff()
    {
        DOTween.Kill(gameObject);
        speedFactor = 1;
    }

    /// <summary>
    /// On pickup, kills any running recovery tween and applies the debuff. On drop, clears the aim
    /// and tweens speedFactor from fishSpeedDeBuff back to 1 over 2 seconds, tagged with the
    /// gameObject so resetSpeedBuff or a new pickup can stop it.
    /// </summary>
    void updateHasFishProperty(bool value)
    {
        if (value)
        {
            DOTween.Kill(gameObject);
            speedFactor = fishSpeedDeBuff;
        }
        else
        {
            throwDirection = Vector2.zero;
            DOTween.To(() => fishSpeedDeBuff, a => speedFactor = a, 1, 2).SetId(gameObject);
        }
    }

    /// <summary>
    /// Zero hides the arc. Otherwise the end point lies at the aim scaled by throwPower on the
    /// ground plane; aim (1, 0) with throwPower 15 puts it 15 units along +x from the penguin.
    /// </summary>
    void updateThrowDirection(Vector2 value)
    {
        if (value == Vector2.zero)
        {
            bezierUpdater.gameObject.SetActive(false);
        }
        else
        {
            bezierUpdater.gameObject.SetActive(true);
            Vector2 aimOffset = value * throwPower;
            bezierUpdater.throwLineEnd.position =
                transform.position + new Vector3(aimOffset.x, 0, aimOffset.y);
        }
    }

    /// <summary>
    /// Runs when storeFish sets the flag. It clears the flag at once, then ignores a fish tagged
    /// Untagged, which is the tag a carried fish gets here; otherwise it parents the fish at zero
    /// offset, turns off its Fish behaviour, collider and physics, and records this penguin as
    /// carrier.
    /// </summary>
    void updateHitFish(bool value)
    {
        if (value)
        {
            hasHitFish = false;
            var fish = lastHitFish;
            if (fish.tag != "Untagged")
            {
                fish.tag = "Untagged";
                fish.transform.parent = transform;
                fish.transform.localPosition = Vector3.zero;
                fish.transform.localRotation = Quaternion.identity;
                fish.GetComponentInChildren<Fish>().SetActive(false);
                // Cancels a pending collider re-enable left by a recent throw or drop, which would
                // otherwise switch the collider back on while the fish is carried.
                Timing.Instance.KillCoroutinesOnInstance("resetFishCollider" + fish.gameObject.GetInstanceID());
                fish.GetComponent<BoxCollider>().enabled = false;
                fish.GetComponent<Rigidbody>().isKinematic = true;
                GameController.instance.currentFishPlayer = this;
                handledFish = fish;
                // Set last so the debuff listener runs with the fish fully attached.
                hasFish = true;
            }
        }
    }

    void OnDisable()
    {
        throwJoystick.onMove.RemoveListener(throwJoystick_onMove);
        throwJoystick.onMoveEnd.RemoveListener(throwJoystick_onMoveEnd);
        hasFishProperty.RemoveSetListener(updateHasFishProperty);
        throwDirectionProperty.RemoveSetListener(updateThrowDirection);
        hasHitFishProperty.RemoveSetListener(updateHitFish);
        aiControlProperty.RemoveSetListener(updateAiControl);
        tempVelocityProperty.RemoveSetListener(updateTempVelocity);
    }

    /// <summary>
    /// The behavior tree runs only under AI control, and the nav agent is enabled only while AI
    /// drives the penguin.
    /// </summary>
    public void updateAiControl(bool value)
    {
        if (value)
        {
            behaviorTree.EnableBehavior();
        }
        else
        {
            behaviorTree.DisableBehavior();
        }

        agent.enabled = aiControl;
    }

    /// <summary>
    /// Returns a point to head toward. With an AI path it moves 80% of the way to the first corner
    /// after the start: corners[1] with two corners, otherwise corners[2]; from (0,0,0) to a corner
    /// at (10,0,0) gives (8,0,0). Without a usable path, or under player control, it looks 6 units
    /// ahead and returns a random navmesh point within 15 of it when otherTeam matches (own team
    /// for AI, team 1 for a player), else that point itself.
    /// </summary>
    public Vector3 getNextPathPosition(int otherTeam)
    {
        if (aiControl)
        {
            var corners = agent.path.corners;
            if (corners.Length == 0 || corners.Length == 1)
            {
                Vector3 point;
                Vector3 origin = transform.position + transform.forward * 6;
                if (otherTeam == team && NavMeshUtility.RandomPoint(origin, 15, out point))
                {
                    return point;
                }
                else
                {
                    return origin;
                }
            }

            if (corners.Length == 2)
            {
                return Vector3.Lerp(transform.position, corners[1], 0.8f);
            }

            return Vector3.Lerp(transform.position, corners[2], 0.8f);
        }
        else
        {
            Vector3 point;
            Vector3 origin = transform.position + transform.forward * 6;
            if (otherTeam == 1 && NavMeshUtility.RandomPoint(origin, 15, out point))
            {
                return point;
            }
            else
            {
                return origin;
            }
        }
    }

    /// <summary>
    /// Only for a grounded human penguin. A speed of 5 plays Run and 2 plays Idle0, while a sprint
    /// blocks both. Speeds at or above normalMaxSpeed leave the current animation playing.
    /// </summary>
    public void updateTempVelocity(float value)
    {
        if (onGround==true && !aiControl)
        {
            if (value > 3)
            {
                if (value < normalMaxSpeed && !isSprint)
                {
                    PlayAnimation("Run");
                }
            }
            else
            {
                if (!isSprint)
                    PlayAnimation("Idle0");
            }
        }
    }

    /// <summary>
    /// First check: an AI that steers but whose position matches lastPosition adds
    /// Time.fixedDeltaTime on each call, and once the total passes 1 it jumps forward and throws
    /// any fish forward. Second check: a non-human penguin with no navmesh within 2 units for over
    /// 5 seconds is replaced through RebornPlayer and destroyed.
    /// </summary>
    void CheckStuck()
    {
        if (canControl && aiMoveDirection != Vector3.zero && GameController.gameStart && aiControl)
        {
            if (MathUtility.isEqual(transform.position, lastPosition))
            {
                if (stuckTimer == -1)
                {
                    stuckTimer = 0f;
                }

                stuckTimer += Time.fixedDeltaTime;
                if (stuckTimer > 1)
                {
                    stuckTimer = -1;
                    Jump(transform.forward);
                    if (type == 2)
                    {
                        // The 0.35 s delay places the call inside SecoundJump's window, which only
                        // opens after 0.3 s of airtime.
                        Timing.Instance.CallDelayedOnInstance(0.35f, () => { SecoundJump(); });
                    }

                    if (hasFish)
                        ThrowFish(new Vector2(transform.forward.x, transform.forward.z).normalized);
                }
            }
            else
            {
                stuckTimer = -1;
            }

            lastPosition = transform.position;
        }
        else
        {
            stuckTimer = -1;
            // Zeroed so that a later stuck check starts from a fresh comparison.
            lastPosition = Vector3.zero;
        }

        if (!playerControl)
        {
            NavMeshHit hit;

            if (NavMesh.SamplePosition(transform.position, out hit, 2, NavMesh.AllAreas))
            {
                offNavMeshTimer = -1;
            }
            else
            {
                if (offNavMeshTimer == -1)
                {
                    offNavMeshTimer = 0;
                }
            }

            if (offNavMeshTimer >= 0)
            {
                offNavMeshTimer += Time.deltaTime;
            }

            if (offNavMeshTimer > 5)
            {
                offNavMeshTimer = -1;

                // Removed from totalPlayers before the respawn request, so loops over totalPlayers
                // stop reaching this penguin before it is destroyed.
                GameController.instance.totalPlayers.Remove(this);
                GameController.instance.RebornPlayer(team, playerControl,
                    type, playerIndex, name, reliveTimer,hatIndex,attackType,playerStatus);
                canControl = false;
                // A carried fish is destroyed with its parent, so a new one is generated in its
                // place.
                if (hasFish)
                {
                    GameController.instance.GenerateFish(-1);
                }
               
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Runs after animation each frame, so these corrections override any pose the animator
    /// applied.
    /// </summary>
    void LateUpdate()
    {
        setFishRotation();
    }

    /// <summary>
    /// Shows the arrow only for a human penguin, with a fixed world rotation so it stays flat
    /// whatever way the penguin faces. It pins a held fish to its parent's origin and strips any
    /// pitch or roll while keeping yaw.
    /// </summary>
    void setFishRotation()
    {
        if (playerControl)
        {
            arrow.SetActive(true);
            arrow.transform.rotation = Quaternion.Euler(90, 0, 0);
        }
        else
        {
            arrow.SetActive(false);
        }

        if (hasFish)
        {
            handledFish.transform.localPosition = Vector3.zero;
            handledFish.transform.localEulerAngles = Vector3.zero;
        }

        if (transform.localEulerAngles.x != 0 || transform.localEulerAngles.z != 0)
        {
            transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
        }
    }

    /// <summary>
    /// Only the penguin the camera follows writes the shared HUD. A cooling skill shows 1 - timer /
    /// interval, and a ready skill shows 0; a boom timer at 1 of 4 s gives 0.75. The jump mask is
    /// not refreshed while a second-jump window is pending, and the snow mask shows cooldown only
    /// with no charges left.
    /// </summary>
    public void UISkillUpdate()
    {
        if (cameraFollow.target != null)
        {
            if (cameraFollow.target == this)
            {
                if (canSecoundJump)
                {
                    jump_Num.text = "x2";
                    if (secoundJumpTimer == -1)
                    {
                        jump_skillMask.fillAmount = jumpTimer >= 0 ? 1 - jumpTimer / jumpInterval : 0;
                    }
                }
                else
                {
                    jump_Num.text = string.Empty;
                    jump_skillMask.fillAmount = jumpTimer >= 0 ? 1 - jumpTimer / jumpInterval : 0;
                }

                boomAttack_skillMask.fillAmount = boomAttackTimer >= 0 ? 1 - boomAttackTimer / boomAttackInterval : 0;

                sprintAttack_skillMask.fillAmount = sprintTimer >= 0 ? 1 - sprintTimer / sprintInterval : 0;

                antiAttack_skillMask.fillAmount = antiAttackTimer >= 0 ? 1 - antiAttackTimer / antiAttackInterval : 0;


                snowAttack_Num.text = "x" + snowBullet;
                if (snowBullet == 0)
                {
                    snowAttack_skillMask.fillAmount = snowAttackTimer >= 0 ? 1 - snowAttackTimer / snowAttackInterval : 0;
                }
                else
                {
                    snowAttack_skillMask.fillAmount = 0;
                }
            }
        }
    }

    /// <summary>
    /// Movement and ground checks run before aiControl is refreshed from playerControl, so this
    /// frame's movement uses last frame's mode. When canControl is false only input is skipped;
    /// knockback and slides keep moving.
    /// </summary>
    public void Update()
    {
        MoveUpdate();
        CheckGround();
        UISkillUpdate();

        aiControl = !playerControl;
        if (playerControl)
        {
            isSeekingFish = false;
        }

        if (!hasFish)
        {
            bezierUpdater.gameObject.SetActive(false);
        }

        if (!canControl)
        {
            return;
        }

        if (!aiControl) //玩家控制
        {
            PlayerUpdate();
        }
    }

    /// <summary>
    /// Under AI it reports the agent's velocity rather than the horizontalVelocity that Move
    /// applies.
    /// </summary>
    public Vector3 getRealVelocity()
    {
        if (aiControl)
        {
            return agent.velocity;
        }
        else
        {
            return horizontalVelocity;
        }
    }

    /// <summary>
    /// Steering only changes the velocity vectors; Move then applies them and the friction.
    /// </summary>
    public void MoveUpdate()
    {
        CheckStuck();
        if (!aiControl)
        {
            NormalMove();
        }
        else
        {
            AiMove();
        }

        Move();
    }

    /// <summary>
    /// With fixRotation the effect copies this penguin's facing; each instance is destroyed after
    /// time seconds.
    /// </summary>
    public void ShowFx(GameObject fxPrefab, float time, Vector3 position, bool fixRotation = false)
    {
        var fx = Instantiate(fxPrefab);
        fx.transform.position = position;
        if (fixRotation)
        {
            fx.transform.rotation = transform.rotation;
        }

        Destroy(fx, time);
    }

    /// <summary>
    /// Knocks the fish out of the target's hands: raised 8 units and given a 6-unit upward impulse
    /// plus a horizontal one of 5, 6 or 7 (the integer Random.Range excludes 8) at a whole-degree
    /// angle. Angle 90 with force 6 gives about (0, 6, 6).
    /// </summary>
    void lostFish(PlayerController targetPlayerController)
    {
        if (targetPlayerController.hasFish)
        {
            // Clearing hasFish first starts the target's speed recovery through its listener.
            targetPlayerController.hasFish = false;
            GameController.instance.currentFishPlayer = null;
            var fish = targetPlayerController.handledFish;
            fish.tag = "Fish";
            fish.transform.parent = null;
            fish.transform.position = new Vector3(fish.transform.position.x, fish.transform.position.y + 8,
                fish.transform.position.z);
            fish.transform.localRotation = Quaternion.identity;
            fish.GetComponent<Rigidbody>().isKinematic = false;
            float angle = Random.Range(0, 360) * Mathf.Deg2Rad;
            float force = Random.Range(5, 8);
            Vector3 dir = new Vector3(force * Mathf.Cos(angle), 0, force * Mathf.Sin(angle));
            fish.GetComponent<Rigidbody>().AddForce(dir + Vector3.up * 6, ForceMode.Impulse);
            // Keyed like the cancel in updateHitFish, so a fish grabbed again within 0.5 s does
            // not get its collider turned back on while carried.
            Timing.Instance.CallDelayedOnInstance(0.5f, () =>
            {
                fish.GetComponent<BoxCollider>().enabled = true;
                fish.GetComponentInChildren<Fish>().SetActive(true);
            }, "resetFishCollider" + fish.gameObject.GetInstanceID());
            targetPlayerController.handledFish = null;
        }
    }

    /// <summary>
    /// Random.Range(1, 4) on integers yields 1, 2 or 3, one per clip; the last return covers the
    /// paths that no roll reaches.
    /// </summary>
    AudioClip getRandomHitClip()
    {
        int clipValue = Random.Range(1, 4);
        if (clipValue == 1)
        {
            return beHitClip1;
        }
        else if (clipValue == 2)
        {
            return beHitClip2;
        }
        else if (clipValue == 3)
        {
            return beHitClip3;
        }

        return beHitClip1;
    }

    /// <summary>
    /// The penguin whose controller touched the other one resolves the hit. It needs a momentum
    /// difference above 2, must not itself be sliding, must carry at least as much momentum as the
    /// target, and needs speed * mass above 10. The target then loses its fish and slides for 1.5
    /// s, and both velocities are exchanged elastically.
    /// </summary>
    void OnPlayerColliderHit(ControllerColliderHit hit)
    {
        if (hit.collider != null)
        {
            if (hit.collider.gameObject.tag == "Player")
            {
                PlayerController targetPlayerController = hit.collider.GetComponent<PlayerController>();

                if ((targetPlayerController.GetMomentum() - GetMomentum()).magnitude > 2)
                {
                    if (!isSlide)
                    {
                        if (targetPlayerController.GetMomentum().sqrMagnitude > GetMomentum().sqrMagnitude)
                        {
                            return;
                        }

                        if (currentHorizontalVelocityLength * mass > 10)
                        {
                            lostFish(targetPlayerController);
                            ShowFx(beHitFx, 3f, hit.point);
                            targetPlayerController.PlaySound(getRandomHitClip(), true);
                            targetPlayerController.resetSpeedBuff();
                            targetPlayerController.setToSlideMaxSpeed(1.5f);
                            // Saved because this penguin's velocity is overwritten before the
                            // target's new velocity is computed from it.
                            Vector3 velocityBeforeHit = horizontalVelocity;
                            SetHorizontalVelocity(
                                getHitAfterVelocity(horizontalVelocity,
                                    targetPlayerController.horizontalVelocity, mass,
                                    targetPlayerController.mass));
                            targetPlayerController.SetHorizontalVelocity(
                                getHitAfterVelocity(targetPlayerController.horizontalVelocity,
                                    velocityBeforeHit, targetPlayerController.mass, mass));
                            // Restarts the target's sprint cooldown; CheckGround will not advance
                            // it until the slide hands control back.
                            targetPlayerController.sprintTimer = 0;
                            targetPlayerController.canControl = false;
                            targetPlayerController.isSlide = true;
                            targetPlayerController.PlayAnimation("Slide");
                            if (targetPlayerController.playerControl || playerControl)
                            {
                                if (GameController.instance.levelType != LevelType.story)
                                {
                                    Camera.main.DOShakePosition(0.1f, 1f);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// One-dimensional elastic collision, applied per component. With m1 = 1, m2 = 2, v1 = (9,0,0)
    /// and v2 = 0 it returns (-3,0,0), and the target's call returns (6,0,0): the total momentum of
    /// 9 is kept.
    /// </summary>
    public Vector3 getHitAfterVelocity(Vector3 v1, Vector3 v2, float m1, float m2)
    {
        return ((m1 - m2) * v1 + 2 * m2 * v2) / (m1 + m2);
    }


    /// <summary>
    /// Unity calls this when CharacterController.Move touches a collider; each handler filters by
    /// tag.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        OnPlayerColliderHit(hit);
        OnTreeColliderHit(hit);
        OnHatColliderHit(hit);
    }

    /// <summary>
    /// The hat object's name must parse as an integer. A different index updates the first saved
    /// entry that matches this penguin's current settings, saves it, sends UpdateHat to this
    /// object's components, hops and removes the hat. Touching a hat of the current index changes
    /// nothing and leaves the hat in place.
    /// </summary>
    void OnHatColliderHit(ControllerColliderHit hit)
    {
        if (hit.collider != null)
        {
            if (hit.collider.gameObject.tag == "Hat")
            {
                Debug.LogError("OnHatColliderHit " + hit.collider.gameObject.name);
                int index = int.Parse(hit.collider.gameObject.name);
                if (index != this.hatIndex)
                {
                    // The query runs before hatIndex changes, because the old index is one of the
                    // keys that find the entry.
                    var penguinData = Home.userData.penguins.Where(a =>
                                              a.reliveTime == reliveTimer && a.type == type && a.hatIndex == hatIndex &&
                                              a.attackType == attackType)
                                          .FirstOrDefault();
                    penguinData.hatIndex = index;
                    this.hatIndex = index;
                    UserDataManager.SaveUserData(Home.userData);
                    var fx = Instantiate(hatFx, transform);
                    fx.transform.localPosition = Vector3.zero;
                    fx.transform.localRotation = Quaternion.identity;
                    Destroy(fx, 3f);
                    SendMessage("UpdateHat");
                    Jump();
                    Destroy(hit.collider.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// While moving vertically and still allowed air control, the penguin is pushed off the tree
    /// along the flattened contact normal at 1.5 * maxSpeed, 15 at normal speed. The next steering
    /// pass clamps that back to maxSpeed * speedFactor. Air control then stays off for 2 s.
    /// </summary>
    void OnTreeColliderHit(ControllerColliderHit hit)
    {
        if (hit.collider != null)
        {
            if (hit.collider.gameObject.tag == "Tree")
            {
                if (Mathf.Abs(verticalVelocity.y) > 0 && airControl)
                {
                    Debug.Log("OnTreeColliderHit " + horizontalVelocity + "  " + verticalVelocity + " dotValue: " +
                              Vector3.Dot(hit.normal, horizontalVelocity.normalized));
                    Vector3 bounceDirection = new Vector3(hit.normal.x, 0, hit.normal.z);
                    AddHorizonVelocity(bounceDirection * maxSpeed * 1.5f);
                    // Dropping the previous pending reset means repeated bounces restart the 2 s
                    // window.
                    Timing.Instance.KillCoroutinesOnInstance("resetAirControl" + gameObject.GetInstanceID());
                    airControl = false;
                    Timing.Instance.CallDelayedOnInstance(2, () => { airControl = true; },
                        "resetAirControl" + gameObject.GetInstanceID());
                }
            }
        }
    }

    /// <summary>
    /// Clearing hasFish first starts the speed recovery; destroying the fish and stopping AI
    /// steering follow.
    /// </summary>
    public void deliverFish()
    {
        hasFish = false;
        Destroy(handledFish);
        PlayAnimation("Idle1");
        StopMove();
    }

    private GameObject lastHitFish;

    /// <summary>
    /// Only records the fish and raises the flag; updateHitFish does the actual claim.
    /// </summary>
    public void storeFish(GameObject go)
    {
        lastHitFish = go;
        hasHitFish = true;
    }

    // Player控制
    public void PlayerUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Space) || cInput.GetKeyDown("ButtonA" + playerIndex) ||
            ETCInput.GetButtonDown("Jump"))
        {
            // On the ground Jump succeeds and the following SecoundJump fails, since its window
            // timer has just been set to 0. In the air Jump fails and SecoundJump tries the
            // window.
            Jump();
            SecoundJump();
        }

        if (Input.GetKeyDown(KeyCode.F) || cInput.GetKeyDown("ButtonB" + playerIndex) ||
            ETCInput.GetButtonDown("Sprint"))
            if (!hasFish)
            {
                Sprint();
            }

        // The shoulder button throws along the current aim; with a zero aim the fish still goes
        // straight up.
        if (cInput.GetKeyDown("RB" + playerIndex))
        {
            ThrowFish(throwDirection);
        }

        if (Input.GetKeyDown(KeyCode.Q) || cInput.GetKeyDown("ButtonB" + playerIndex) ||
            ETCInput.GetButtonDown("BoomAttack"))
            BoomAttack();

        if (Input.GetKeyDown(KeyCode.F) || cInput.GetKeyDown("ButtonB" + playerIndex) ||
            ETCInput.GetButtonDown("SnowAttack"))
            SnowAttack();

        if (Input.GetKeyDown(KeyCode.E) || cInput.GetKeyDown("ButtonB" + playerIndex) ||
            ETCInput.GetButtonDown("AntiAttack"))
            AntiAttack();

        // With a controller attached, the right stick sets the aim every frame, so letting the
        // stick return to zero hides the arc.
        if (hasFish)
        {
            bezierUpdater.transform.rotation = Quaternion.identity;
            if (hasJoystickConnected())
            {
                throwDirection =
                    new Vector2(cInput.GetAxis("ViewHorizontal" + playerIndex),
                        cInput.GetAxis("ViewVertical" + playerIndex));
            }
        }
        else
        {
            bezierUpdater.gameObject.SetActive(false);
            throwDirection = Vector2.zero;
        }
    }

    /// <summary>
    /// Clearing the aim and hasFish first hides the arc and starts the speed recovery. The fish is
    /// freed 4 units up with an impulse of direction * throwPower * 0.5 (7.5 per unit of aim) plus
    /// bezierUpdater.height upward. Its collider comes back after 0.5 s under the key that a pickup
    /// cancels.
    /// </summary>
    public void ThrowFish(Vector2 direction)
    {
        if (hasFish)
        {
            Debug.Log("ThrowFish");
            PlaySound(throwFishClip);
            throwDirection = Vector2.zero;
            hasFish = false;
            GameController.instance.currentFishPlayer = null;

            var fish = handledFish;
            fish.tag = "Fish";
            fish.transform.parent = null;
            fish.transform.position = new Vector3(fish.transform.position.x, fish.transform.position.y + 4,
                fish.transform.position.z);
            fish.transform.localRotation = Quaternion.identity;
            fish.GetComponent<Rigidbody>().isKinematic = false;
            fish.GetComponent<Rigidbody>().AddForce(
                new Vector3(direction.x, 0, direction.y) * throwPower * 0.5f +
                Vector3.up * bezierUpdater.height, ForceMode.Impulse);
            Timing.Instance.CallDelayedOnInstance(0.5f, () =>
            {
                fish.GetComponentInChildren<BoxCollider>().enabled = true;
                fish.GetComponentInChildren<Fish>().SetActive(true);
            }, "resetFishCollider" + fish.gameObject.GetInstanceID());
            handledFish = null;
        }
    }

    public void setOffMeshLinkJumpDirection(Vector3 direction)
    {
        offMeshLinkJumpDirection = direction;
    }

    /// <summary>
    /// Adds the wind's axis times 1.5 to the vector; wind up is +z and down is -z. Input (1,0,0)
    /// under left wind becomes (-0.5,0,0). Without wind the vector is unchanged.
    /// </summary>
    public void setWindVelocity(ref Vector3 currentVelocity)
    {
        Vector3 windVelocity = Vector3.zero;

        switch (GameController.instance.currentWindDirection)
        {
            case WindDirection.down:
                windVelocity = Vector3.back;
                break;
            case WindDirection.left:
                windVelocity = Vector3.left;
                break;
            case WindDirection.right:
                windVelocity = Vector3.right;
                break;
            case WindDirection.up:
                windVelocity = Vector3.forward;
                break;
        }

        currentVelocity = currentVelocity + windVelocity * 1.5f;
    }

    /// <summary>
    /// Slides cancel steering. Wind sets speedFactor and bends the heading; on an off-mesh link in
    /// the air the stored jump direction replaces the heading. The facing turns toward the heading
    /// at rate 5 * deltaTime. Above the cap the speed is clamped; otherwise the penguin accelerates
    /// at 20 units/s² along the heading.
    /// </summary>
    public void AiMove()
    {
        Vector3 tempHorizontalVelocity = horizontalVelocity;
        float tempVerticalVelocity = verticalVelocity.y;
        float tempHorizontalVelocityMagnitude = tempHorizontalVelocity.magnitude;
        tempVerticalVelocity = Mathf.Clamp(tempVerticalVelocity, -1000, maxVerticalSpeed);

        if (isSlide)
        {
            aiMoveDirection = Vector3.zero;
            speedFactor = 1;
        }

        if (aiMoveDirection != Vector3.zero)
        {
            aiMoveDirection = aiMoveDirection.normalized;
        }

        if (!inWindSafeArea && GameController.instance.currentWindDirection != WindDirection.none)
        {
            //中间地区不受风的影响
            //手持鱼的企鹅会受到风的影响
            if (!hasFish)
            {
                speedFactor = 1.5f;
            }
            else
            {
                // With the default debuff 0.5 this is 0.75, so a fish carrier in wind has a cap of
                // 7.5 at normal speed.
                speedFactor = fishSpeedDeBuff * 1.5f;
            }

            setWindVelocity(ref aiMoveDirection);
        }

        if (!onGround && agent.isOnOffMeshLink)
        {
            aiMoveDirection = offMeshLinkJumpDirection;
        }

        // Flattened after the off-mesh override because the stored link direction may carry a
        // vertical part.
        aiMoveDirection.y = 0;

        if (aiMoveDirection != Vector3.zero)
        {
            aiMoveDirection = aiMoveDirection.normalized;
        }

        if (aiMoveDirection != Vector3.zero && canControl && !agent.isOnOffMeshLink)
        {
            Quaternion lookRotation = Quaternion.LookRotation(aiMoveDirection);
            transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 5f);
        }

        // The clamp keeps direction and changes only length; a carrier at 8 with cap 5 drops to
        // exactly 5.
        if (tempHorizontalVelocityMagnitude > maxSpeed * speedFactor)
        {
            //超过该企鹅最大速度等于最大速度
            horizontalVelocity = maxSpeed * speedFactor * tempHorizontalVelocity.normalized;
            verticalVelocity = new Vector3(0, tempVerticalVelocity, 0);
            currentHorizontalVelocityLength = maxSpeed * speedFactor;
        }
        else
        {
            if (canControl && GameController.gameStart)
            {
                AddHorizonVelocity(aiMoveDirection * 20f * Time.deltaTime);//玩家操作会翻车
                currentHorizontalVelocityLength = tempHorizontalVelocityMagnitude;
            }
        }

        // The Animator's speed parameter is 30% of horizontal speed, so 10 units/s gives 3.
        animator.SetFloat("speed", currentHorizontalVelocityLength * 0.3f);
    }

    /// <summary>
    /// Any reported joystick name switches input to the per-player controller axes instead of the
    /// on-screen ones.
    /// </summary>
    public bool hasJoystickConnected()
    {
        return Input.GetJoystickNames().Length > 0;
    }

    /// <summary>
    /// Reads the per-player controller axes when a joystick is present, otherwise the on-screen
    /// ones. The penguin faces the raw input at once; wind is added afterwards, so it drifts even
    /// without input. Below the cap it accelerates at 40 units/s², and on the ground outside a
    /// sprint the velocity is re-aimed halfway toward the input.
    /// </summary>
    private void NormalMove()
    {
        Vector3 tempHorizontalVelocity = horizontalVelocity;
        float tempVerticalVelocity = verticalVelocity.y;
        float tempHorizontalVelocityMagnitude = tempHorizontalVelocity.magnitude;
        tempVerticalVelocity = Mathf.Clamp(tempVerticalVelocity, -1000, maxVerticalSpeed);
        float x = 0;
        float z = 0;
        if (hasJoystickConnected())
        {
            x = cInput.GetAxis("MoveHorizontal" + playerIndex);
            z = cInput.GetAxis("MoveVertical" + playerIndex);
        }
        else
        {
            x = ETCInput.GetAxis("Horizontal");
            z = ETCInput.GetAxis("Vertical");
        }


        Vector3 direction = new Vector3(x, 0, z);
        // Airborne after a tree bounce, input is dropped entirely until airControl returns.
        if (!onGround && !airControl)
        {
            direction = Vector3.zero;
        }

        if (isSlide)
        {
            speedFactor = 1;
        }

        if (direction != Vector3.zero && canControl)
        {
            transform.rotation = Quaternion.LookRotation(direction);
        }

        //火山中心区不受风的影响
        if (!inWindSafeArea && GameController.instance.currentWindDirection != WindDirection.none)
        {
            //中间地区不受风的影响
            //手持鱼的企鹅会受到风的影响
            if (!hasFish)
            {
                speedFactor = 1.5f;
            }
            else
            {
                speedFactor = fishSpeedDeBuff * 1.5f;
            }

            setWindVelocity(ref direction);
        }

        if (tempHorizontalVelocityMagnitude > maxSpeed * speedFactor)
        {
            //超过该企鹅最大速度等于最大速度
            horizontalVelocity = maxSpeed * speedFactor * tempHorizontalVelocity.normalized;
            verticalVelocity = new Vector3(0, tempVerticalVelocity, 0);
            currentHorizontalVelocityLength = maxSpeed * speedFactor;
        }
        else
        {
            if (canControl && GameController.gameStart)
            {
                AddHorizonVelocity(direction * 40f * Time.deltaTime);//玩家操作会翻车

                if (direction != Vector3.zero && !isSprint && onGround)
                {
                    // Keeps only the part of the speed that lies along the input. At speed
                    // (10,0,0), input (0,0,1) and dt 0.02, the added push makes (10,0,0.8); the
                    // kept speed is 0.8, and the halfway direction gives about (0.40,0,0.43), so a
                    // hard turn bleeds most of the speed.
                    float dotValue =
                        Vector3.Dot(horizontalVelocity.normalized, direction.normalized) *
                        horizontalVelocity.magnitude;
                    // Reversing against the motion would give a negative length, so it is replaced
                    // by one frame's acceleration along the new heading.
                    if (dotValue < 0f)
                    {
                        dotValue = direction.magnitude * 40f * Time.deltaTime;
                    }

                    horizontalVelocity =
                        dotValue * Vector3.Lerp(horizontalVelocity.normalized, direction.normalized, 0.5f);
                }

                currentHorizontalVelocityLength = tempHorizontalVelocityMagnitude;
            }
        }

        animator.SetFloat("speed", currentHorizontalVelocityLength * 0.3f);
    }

    //判断角色是否落地
    private void CheckGround()
    {
        if (jumpTimer >= 0)
        {
            jumpTimer += Time.deltaTime;
        }

        if (jumpTimer >= jumpInterval)
        {
            jumpTimer = -1;
        }

        if (canControl)
        {
            if (sprintTimer >= 0 && !isSprint)
            {
                sprintTimer += Time.deltaTime;
            }

            if (sprintTimer > sprintInterval)
            {
                sprintTimer = -1;
            }

            if (boomAttackTimer >= 0)
            {
                boomAttackTimer += Time.deltaTime;
            }

            if (boomAttackTimer > boomAttackInterval)
            {
                boomAttackTimer = -1;
            }

            if (antiAttackTimer >= 0)
            {
                antiAttackTimer += Time.deltaTime;
            }

            if (antiAttackTimer > antiAttackInterval)
            {
                antiAttackTimer = -1;
            }

            if (snowAttackTimer >= 0)
            {
                snowAttackTimer += Time.deltaTime;
            }

            if (snowAttackTimer > snowAttackInterval)
            {
                snowAttackTimer = -1;
            }
        }

        if (jumpTimer == -1)
        {
            Vector3 center = transform.TransformPoint(characterController.center);

            // Vertical span between the capsule's two sphere centres, plus 0.5. With height 2 and
            // radius 0.5 this is 1.5, so probeCenter sits 0.75 below the centre. The probe sphere then
            // reaches 0.25 below the capsule's bottom.
            float distanceToGround = characterController.height - 2 * characterController.radius + 0.5f;
            Vector3 probeCenter = center + Vector3.down * distanceToGround / 2;
            // Tree and Hat layers and triggers are ignored, so trunks and hat pickups never count
            // as ground.
            Collider[] hitColliders = Physics.OverlapSphere(probeCenter, characterController.radius,
                ~((1 << LayerMask.NameToLayer("Tree") | 1 << LayerMask.NameToLayer("Hat"))),
                QueryTriggerInteraction.Ignore);
            // More than one hit is required because the sphere also overlaps the penguin's own
            // CharacterController collider.
            if (hitColliders.Length > 1)
            {
                if (!onGround)
                {
                    // Only landings faster than 10 units/s play the thud sound and the effect.
                    if (Mathf.Abs(verticalVelocity.y) > 10)
                    {
                        PlaySound(hitGroundClip, true);
                        ShowFx(hitGroundFx, 3f, transform.position);
                        if (type == 2)
                        {
                            PlayAnimation("FallOnGround");
                        }
                    }
                }

                verticalVelocity = Vector3.zero;
                onGround = true;
                // Landing ends the first jump's window for a second one.
                secoundJumpTimer = -1;
            }
            else
            {
                onGround = false;
            }
        }

        if (!onGround)
        {
            AddVerticalVelocity(Vector3.down * gravityMultiple * 9.81f * Time.deltaTime);
            if (secoundJumpTimer >= 0)
            {
                secoundJumpTimer += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// A penguin can jump only when ready, grounded, controllable and allowed a first jump.
    /// </summary>
    public bool canJump()
    {
        return jumpTimer == -1 && onGround && canControl && canFirstJump;
    }

    /// <summary>
    /// Allowed once per airtime, between 0.3 and 1 s after a ground jump. It adds 1.5 times the
    /// jump impulse (37.5, or 18.75 with a fish) to the current vertical speed; 0.5 s into a 25
    /// jump vy is about -9.3, so it becomes about 28.2. Setting jumpTimer to 0 keeps the ground
    /// probe off for another 0.5 s.
    /// </summary>
    public bool SecoundJump()
    {
        if (!canSecoundJump)
        {
            return false;
        }

        if (onGround)
        {
            return false;
        }

        if (secoundJumpTimer > 0.3f && secoundJumpTimer < 1f)
        {
            jumpTimer = 0;
            secoundJumpTimer = -1;
            PlaySound(jump2Clip, true);
            ShowFx(jumpFx, 5, transform.position);
            PlayAnimation("Jump2");
            if (hasFish)
            {
                AddVerticalVelocity(Vector3.up * fishJumpDeBuff * jumpPower * 1.5f);
            }
            else
            {
                AddVerticalVelocity(Vector3.up * jumpPower * 1.5f);
            }

            Debug.Log("SecoundJump");
            return true;
        }

        return false;
    }

    /// <summary>
    /// Both timers restart: jumpTimer keeps the ground probe from landing the penguin at once, and
    /// secoundJumpTimer opens the second-jump window.
    /// </summary>
    public bool Jump()
    {
        if (!canJump())
        {
            return false;
        }

        if (onGround)
        {
            jumpTimer = 0;
            secoundJumpTimer = 0;
            onGround = false;
            PlaySound(jumpClip, true);
            ShowFx(jumpFx, 5, transform.position);
            PlayAnimation("Jump");
            if (hasFish)
            {
                AddVerticalVelocity(Vector3.up * fishJumpDeBuff * jumpPower);
            }
            else
            {
                AddVerticalVelocity(Vector3.up * jumpPower);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Used by AI: the flattened direction also becomes the steering and off-mesh heading. After
    /// the jump, horizontal velocity is set to 50 times the direction, and the next steering pass
    /// clamps it to the cap.
    /// </summary>
    public bool Jump(Vector3 forward)
    {
        if (!canJump())
        {
            return false;
        }
        forward.y = 0;
        aiMoveDirection = forward;
        setOffMeshLinkJumpDirection(forward);
        bool jumpResult = Jump();
        SetHorizontalVelocity(forward * 50);
        return jumpResult;
    }

    /// <summary>
    /// Needs a finished cooldown, ground contact and control; types 3 and 4 never sprint.
    /// </summary>
    public bool canSprint()
    {
        return sprintTimer == -1 && onGround && canControl && type != 4 && type != 3;
    }

    /// <summary>
    /// Casts 30-unit rays downward, triggers included, from 3.75 units above the penguin at 1, 3,
    /// 5, 7 and 9 units ahead for the default 10. The first Water hit returns true and an enemy
    /// Player hit returns false at once. Any other hit, or no hit, moves on to the next sample.
    /// </summary>
    public bool hasWaterInFrontOfMe(Vector3 forward, int dis = 10)
    {
        RaycastHit hit;
        for (float i = 1; i <= dis; i += 2)
        {
            if (Physics.Raycast(transform.position + centerOffset * 2.5f + forward.normalized * i,
                Vector3.down,
                out hit,
                30f, Physics.AllLayers, QueryTriggerInteraction.Collide))
            {
                if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Water"))
                {
                    return true;
                }

                if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Player"))
                {
                    if (hit.collider.GetComponent<PlayerController>().team != team)
                    {
                        return false;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// BoomAttack calls this on every player, so the team check skips the attacker and its allies.
    /// Only enemies closer than 5 units to the attacker are stunned and pushed away at
    /// normalMaxSpeed: at offset (3,0,3), distance 4.24, the push is about (7.07,0,7.07).
    /// </summary>
    public void BeHitByBoomAttack(PlayerController attacker)
    {
        if (attacker.team != team)
        {
            float distance = Vector3.Distance(attacker.transform.position, transform.position);
            if (distance < 5)
            {
                Vector3 knockback = transform.position - attacker.transform.position;
                knockback = knockback.normalized * normalMaxSpeed;
                Dissiness();
                if (playerControl&& GameController.instance.levelType != LevelType.story)
                {
                    Camera.main.DOShakePosition(0.1f, 1f);
                }

                PlaySound(boomAttackDissnessClip);
                SetHorizontalVelocity(knockback);
            }
        }
    }

    /// <summary>
    /// Pushes the penguin along the ball's travel at normalMaxSpeed, plays both hit sounds and
    /// stuns it; the ball's velocity sets only the direction, not the strength.
    /// </summary>
    public void BeHitBySnowBall(Vector3 snowBallVelocity)
    {
        Vector3 knockback = snowBallVelocity.normalized * normalMaxSpeed;
        SetHorizontalVelocity(knockback);
        PlaySound(beSnowBallHit, true);
        PlaySound(snowBallDissnessClip);

        Dissiness();
        if (playerControl&& GameController.instance.levelType != LevelType.story)
        {
            Camera.main.DOShakePosition(0.1f, 1f);
        }
    }

    /// <summary>
    /// Drops any fish, removes control, restores the normal cap and ends any slide or sprint.
    /// Pending restore callbacks from sprint or slide are killed so none of them hands control back
    /// early; control and Idle0 return after 3 s.
    /// </summary>
    public void Dissiness()
    {
        lostFish(this);

        canControl = false;
        maxSpeed = normalMaxSpeed;
        isSlide = false; //如果此时是在滑行,滑行中也会被打眩晕
        isSprint = false;
        dizzinessFx.SetActive(true);

        PlayAnimation("Dissiness");
        Timing.Instance.KillCoroutinesOnInstance("resetToNormalMaxSpeed" + gameObject.GetInstanceID());
        Timing.Instance.KillCoroutinesOnInstance("resetToNormalMaxSpeed2" + gameObject.GetInstanceID());
        Timing.Instance.KillCoroutinesOnInstance("resetToNormalControlState" + gameObject.GetInstanceID());

        Timing.CallDelayed(3f, () => { dizzinessFx.SetActive(false); });
        Timing.Instance.CallDelayedOnInstance(3f, () =>
        {
            canControl = true;
            PlayAnimation("Idle0");
        }, "resetToNormalControlState" + gameObject.GetInstanceID());
    }

    /// <summary>
    /// Gated only by type, remaining charges, control and ground contact, not by snowAttackTimer.
    /// </summary>
    public bool canSnowAttack()
    {
        return type == 4 && snowBullet > 0 && canControl && onGround;
    }

    /// <summary>
    /// Each shot schedules one refill after snowAttackInterval * (3 - charges left): emptying a
    /// full stock schedules refills after 1, 2 and 3 s. The ball spawns 0.2 s after the fire
    /// trigger at SnowBallShotPosition, travelling 20 units/s along the facing at that moment, and
    /// carries this team.
    /// </summary>
    public void SnowAttack()
    {
        if (!canSnowAttack())
        {
            return;
        }

        snowBullet--;

        Timing.CallDelayed((snowAttackInterval * (3 - snowBullet)), () =>
        {
            snowBullet++;
            snowBullet = Mathf.Clamp(snowBullet, 0, 3);
        });
        snowAttackTimer = 0;

        snowBallFireAnimator.SetTrigger("fire");
        Timing.Instance.CallDelayedOnInstance(0.2f, () =>
        {
            PlaySound(throwSnowBallClip);
            var snowBall = Instantiate(snowBallPrefab, spawnSnowBallTransform.position, transform.rotation);
            var snowBallRigidbody = snowBall.GetComponent<Rigidbody>();
            snowBallRigidbody.velocity = transform.forward * 20;

            snowBall.GetComponent<SnowBall>().team = team;
        });


        Debug.Log("PlaySnowAttack");
    }

    /// <summary>
    /// Usable only while holding a fish, once per 4 seconds of controllable time.
    /// </summary>
    public bool canAntiAttack()
    {
        return antiAttackTimer == -1 &&
               canControl && hasFish;
    }

    /// <summary>
    /// Affects enemies within 4 units of this penguin. Those not sprinting are pushed at
    /// normalMaxSpeed and stunned for 3 s. Sprinting ones are sent sliding at slideMaxSpeed for 1.5
    /// s, with a stronger shake and their sprint cooldown restarted.
    /// </summary>
    public void AntiAttack()
    {
        if (!canAntiAttack())
        {
            return;
        }

        antiAttackTimer = 0;
        var antiAttackFxObj = Instantiate(antiAttackFx, transform.position,
            Quaternion.identity);
        Destroy(antiAttackFxObj, 1);
        foreach (var enemyPlayer in GameController.instance.totalPlayers)
        {
            if (enemyPlayer.team != team)
            {
                float distance = Vector3.Distance(enemyPlayer.transform.position, transform.position);
                if (distance < 4)
                {
                    Vector3 knockback = enemyPlayer.transform.position - transform.position;
                    ShowFx(beHitFx, 3f, enemyPlayer.transform.position + new Vector3(0, 1.5f, 0));
                    if (!enemyPlayer.isSprint)
                    {
                        knockback = knockback.normalized * normalMaxSpeed;
                        enemyPlayer.SetHorizontalVelocity(knockback);
                        PlaySound(boomAttackDissnessClip);
                        if (GameController.instance.levelType != LevelType.story)
                        {
                            Camera.main.DOShakePosition(0.1f, 1f);
                        }

                        enemyPlayer.Dissiness();
                    }
                    else
                    {
                        if (GameController.instance.levelType != LevelType.story)
                        {
                            Camera.main.DOShakePosition(0.1f, 3);
                        }

                        enemyPlayer.PlaySound(getRandomHitClip(), true);
                        enemyPlayer.resetSpeedBuff();
                        enemyPlayer.setToSlideMaxSpeed(1.5f);
                        knockback = knockback.normalized * slideMaxSpeed;
                        enemyPlayer.SetHorizontalVelocity(knockback);

                        enemyPlayer.sprintTimer = 0;
                        enemyPlayer.canControl = false;
                        enemyPlayer.isSlide = true;
                        enemyPlayer.PlayAnimation("Slide");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only type 3, grounded, controllable and off cooldown.
    /// </summary>
    public bool canBoomAttack()
    {
        return type == 3 && boomAttackTimer == -1 && onGround && canControl;
    }

    /// <summary>
    /// Locks control and restarts the BombAttack animation; after 0.5 s it probes 5 units down from
    /// a point 3 ahead and 2 up. Nothing happens unless the probe hits. Ice turns to the NPC layer,
    /// every NavMeshSurface is rebuilt, the name is recorded once, and the ice flashes red over 5
    /// one-second yoyo loops before deactivating. Then every player is tested against this
    /// attacker's 5-unit radius.
    /// </summary>
    public void BoomAttack()
    {
        if (!canBoomAttack())
        {
            return;
        }

        boomAttackTimer = 0;

        canControl = false;
        
         animator.Play("BombAttack",0,0f);


        Debug.Log("PlayBoomAttack");
        PlaySound(boomAttackClip, true);
        Timing.CallDelayed(0.5f, () =>
        {
            // A penguin knocked into a slide during the wind-up stays uncontrolled; the slide's
            // own restore returns control.
            if (!isSlide)
            {
                canControl = true;
            }

            RaycastHit hit;
            Vector3 probeStart = transform.position + transform.forward * 3 + Vector3.up * 2;
            Debug.DrawLine(probeStart, probeStart + Vector3.down * 3, Color.red, 3);
            if (Physics.Raycast(transform.position + transform.forward * 3 + Vector3.up * 2,
                Vector3.down, out hit, 5))
            {
                var ice = hit.collider.gameObject;
                if (ice.layer == LayerMask.NameToLayer("Ice"))
                {
                    var mat = ice.GetComponent<Renderer>().material;
                    ice.layer = LayerMask.NameToLayer("NPC");
                    foreach (var navSurface in GameController.instance.navMeshSurface)
                    {
                        navSurface.BuildNavMesh();
                    }

                    if (!GameController.brokenIceNames.Contains(ice.name))
                    {
                        GameController.brokenIceNames.Add(ice.name);
                    }


                    mat.DOColor(Color.red, 1f).SetLoops(5, LoopType.Yoyo).OnComplete(() => { ice.SetActive(false); });
                }

                var fx = Instantiate(boomAttackFx, hit.point + Vector3.up * 0.2f, Quaternion.identity);
                Destroy(fx, 5);

                if (playerControl && GameController.instance.levelType != LevelType.story)
                {
                    Camera.main.DOShakePosition(0.1f, 3f, 10, 90f);
                }

                foreach (var player in GameController.instance.totalPlayers)
                {
                    player.BeHitByBoomAttack(this);
                }
            }
        });
    }

    /// <summary>
    /// Dashes along the current facing: adds sprintPower to horizontal velocity, raises the cap for
    /// 1 s, and points AI steering along the dash.
    /// </summary>
    public bool Sprint()
    {
        if (!GameController.gameStart)
        {
            return false;
        }

        if (!canSprint())
        {
            return false;
        }

        if (sprintTimer == -1 && onGround)
        {
            isSprint = true;
            sprintTimer = 0;
            aiMoveDirection = transform.forward;
            AddHorizonVelocity(transform.forward * sprintPower);
            PlayAnimation("Sprint");
            setToSprintMaxSpeed(1f);
            PlaySound(sprintClip);
            ShowFx(attackFx, 3f, transform.position, true);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Moves the camera to the teammate nearest the fish, or, with no fish, to the first teammate
    /// in totalPlayers order. Nothing changes if no teammate exists or the camera follow is
    /// disabled.
    /// </summary>
    public void SwitchPlayer()
    {
        var teammates = GameController.instance.totalPlayers.Where(a => a.team == team && a != this);
        if (GameController.instance.fish != null)
        {
            teammates = teammates.OrderBy(a =>
                Vector3.SqrMagnitude(a.transform.position - GameController.instance.fish.position));
        }

        var nextPlayer = teammates.FirstOrDefault();
        if (nextPlayer != null && cameraFollow.enabled)
        {
            cameraFollow.SetTarget(nextPlayer);
        }
    }

    /// <summary>
    /// Same as Sprint() with an explicit direction; the direction is not normalized, so the impulse
    /// scales with its length.
    /// </summary>
    public bool Sprint(Vector3 forward)
    {
        if (!GameController.gameStart)
        {
            return false;
        }

        if (!canSprint())
        {
            return false;
        }

        if (sprintTimer == -1 && onGround)
        {
            isSprint = true;
            sprintTimer = 0;
            aiMoveDirection = forward;
            AddHorizonVelocity(forward * sprintPower);
            PlayAnimation("Sprint");
            setToSprintMaxSpeed(1f);
            PlaySound(sprintClip);
            ShowFx(attackFx, 3f, transform.position, true);
            return true;
        }

        return false;
    }

    /// <summary>
    /// The cap jumps to sprintMaxSpeed and is tweened toward normalMaxSpeed over time. The keyed
    /// callback then sets it exactly, ends the sprint and plays Run. Killing the earlier key makes
    /// a new sprint restart the clock.
    /// </summary>
    public void setToSprintMaxSpeed(float time)
    {
        maxSpeed = sprintMaxSpeed;
        Timing.Instance.KillCoroutinesOnInstance("resetToNormalMaxSpeed" + gameObject.GetInstanceID());
        DOTween.To(() => sprintMaxSpeed, a => maxSpeed = a, normalMaxSpeed, time).SetId(
            "setToSprintMaxSpeed" + gameObject.GetInstanceID());
        Timing.Instance.CallDelayedOnInstance(time, () =>
        {
            maxSpeed = normalMaxSpeed;
            isSprint = false;
            PlayAnimation("Run");
        }, "resetToNormalMaxSpeed" + gameObject.GetInstanceID());
    }

    /// <summary>
    /// Ends any sprint and kills all three pending restores, including a stun's, so only this
    /// callback returns control. With time 1.5 the cap falls from 20 to 10 over 1.5 s. During that
    /// time Move's slide friction of 0.1 * mass per second barely slows the penguin.
    /// </summary>
    public void setToSlideMaxSpeed(float time)
    {
        isSprint = false;
        maxSpeed = slideMaxSpeed;
        Timing.Instance.KillCoroutinesOnInstance("resetToNormalMaxSpeed" + gameObject.GetInstanceID());
        Timing.Instance.KillCoroutinesOnInstance("resetToNormalMaxSpeed2" + gameObject.GetInstanceID());
        Timing.Instance.KillCoroutinesOnInstance("resetToNormalControlState" + gameObject.GetInstanceID());

        DOTween.To(() => slideMaxSpeed, a => maxSpeed = a, normalMaxSpeed, time).SetId(
            "setToSlideMaxSpeed" + gameObject.GetInstanceID());
        Timing.Instance.CallDelayedOnInstance(time, () =>
        {
            maxSpeed = normalMaxSpeed;
            isSlide = false;
            canControl = true;
            PlayAnimation("Idle0");
        }, "resetToNormalMaxSpeed2" + gameObject.GetInstanceID());
    }

    /// <summary>
    /// Does nothing without an Animator. Run is refused during a sprint or slide. Looping states
    /// are not restarted if already current on layer 0, while one-shot states always restart from
    /// their beginning.
    /// </summary>
    public void PlayAnimation(string name)
    {
        if (animator == null)
        {
            return;
        }
        if (name == "Run")
        {
            if (isSprint || isSlide)
            {
                return;
            }
        }

        if (AnimationConstant.isLoop(name))
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName(name))
            {
                return;
            }

            animator.PlayInFixedTime(name, 0, 0f);
        }
        else
        {
            animator.PlayInFixedTime(name, 0, 0f);
        }
    }


    /// <summary>
    /// Used for knockback and collision results; y is zeroed so horizontal velocity stays in the
    /// ground plane.
    /// </summary>
    public void SetHorizontalVelocity(Vector3 velocity)
    {
        horizontalVelocity = velocity;

        horizontalVelocity.y = 0;
    }

    public void AddHorizonVelocity(Vector3 velocity)
    {
        horizontalVelocity += velocity;
        horizontalVelocity.y = 0;
    }

    /// <summary>
    /// Keeps vertical velocity on the y axis only, mirroring the horizontal helpers.
    /// </summary>
    public void SetVerticalVelocity(Vector3 velocity)
    {
        verticalVelocity = velocity;

        verticalVelocity.x = 0;
        verticalVelocity.z = 0;
    }

    public void AddVerticalVelocity(Vector3 velocity)
    {
        verticalVelocity += velocity;

        verticalVelocity.x = 0;
        verticalVelocity.z = 0;
    }

    /// <summary>
    /// Clears only the AI heading; velocity already gained still decays through friction in Move.
    /// </summary>
    public void StopMove()
    {
        aiMoveDirection = Vector3.zero;
    }

    /// <summary>
    /// Horizontal only; collision resolution compares these between two penguins.
    /// </summary>
    public Vector3 GetMomentum()
    {
        return horizontalVelocity * mass;
    }

    /// <summary>
    /// Speeds at or below 0.2 snap to zero. At 60 fps one ground friction step removes about 0.17,
    /// less than the threshold, so friction never reverses a penguin's direction.
    /// </summary>
    private const float sleepThreshold = 0.2f;
    private const float airFriction = 3f;

    /// <summary>
    /// Moves by the combined velocity first, so this frame's step uses the speed before friction.
    /// Friction then removes 10 * mass per second on the ground, 3 * mass in the air and 0.1 * mass
    /// while sliding. Ground speed 5 with mass 1 at dt 0.02 becomes 4.8.
    /// </summary>
    public void Move()
    {
        characterController.Move((horizontalVelocity + verticalVelocity) * Time.deltaTime);
        if (!this.isSlide)
        {
            if (onGround)
            {
                if (horizontalVelocity.magnitude > sleepThreshold)
                {
                    horizontalVelocity -= horizontalVelocity.normalized * groundFriction * mass * Time.deltaTime;
                }
                else
                {
                    horizontalVelocity = Vector3.zero;
                }
            }
            else
            {
                if (horizontalVelocity.magnitude > sleepThreshold)
                {
                    horizontalVelocity -= horizontalVelocity.normalized * airFriction * mass * Time.deltaTime;
                }
                else
                {
                    horizontalVelocity = Vector3.zero;
                }
            }
        }
        else
        {
            if (horizontalVelocity.magnitude > sleepThreshold)
            {
                horizontalVelocity -= horizontalVelocity.normalized * 0.1f * mass * Time.deltaTime;
            }
            else
            {
                horizontalVelocity = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Clones the template source under this penguin so the sound follows it, at the volume
    /// AudioManager holds. With autoPitch the pitch is random between 0.7 and 1.5.
    /// </summary>
    public void PlaySound(AudioClip clip, bool autoPitch = false, bool loop = false, float loopTime = 0)
    {
        var audio = Instantiate(audioTempObj, transform);
        audio.transform.localPosition = Vector3.zero;
        float volume = AudioManager.Instance.clipVolume;
        if (!autoPitch)
        {
            audio.PlayOneShot(clip, volume);
        }
        else
        {
            audio.pitch = Random.Range(0.7f, 1.5f);

            audio.PlayOneShot(clip, volume);
        }

        // Lifetime is the clip's playing time at its pitch plus 0.5 s of margin.
        Destroy(audio.gameObject, clip.length / audio.pitch + 0.5f);
    }

    /// <summary>
    /// Plays at 1.5 times the AudioManager volume with a pitch within 0.2 of the given one; pitch 1
    /// gives 0.8 to 1.2. A 2 s clip at pitch 0.8 is destroyed after 3 s.
    /// </summary>
    public void PlaySound(AudioClip clip, float pitch)
    {
        var audio = Instantiate(audioTempObj, transform);
        audio.transform.localPosition = Vector3.zero;
        float volume = AudioManager.Instance.clipVolume;
        audio.pitch = Random.Range(pitch - 0.2f, pitch + 0.2f);

        audio.PlayOneShot(clip, volume * 1.5f);

        Destroy(audio.gameObject, clip.length / audio.pitch + 0.5f);
    }
}
