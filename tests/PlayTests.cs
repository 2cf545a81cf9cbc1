using System;
using System.IO;
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject;
using BehaviorDesigner.Runtime.Tasks.Movement;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static TestEnvironment;

// Jobs 8, 12 and 13: playing a penguin, the AI penguins and the contacts between penguins, and the
// rules behind them.
public class PlayTests
{
    public PlayTests()
    {
        Reset();
    }

    static GameController Gc
    {
        get { return GameController.instance; }
    }

    // Starts level N (guides done) with our penguins of these types in the battle order.
    static Host Level(int level, params int[] types)
    {
        UserData save = NewSave(level);
        save.penguins = types.Select(t => new PenguinData(3, t, -1)).ToList();
        UserDataManager.CreateUserData();
        UserDataManager.SaveUserData(save);
        foreach (string guide in new[] { "newBieGuideBattle", "newBieGuideBattle1", "newBieGuideBattle2" })
        {
            PlayerPrefs.SetInt(guide, 1);
        }
        Map.Reset();
        save.penguins.CopyTo(Map.battleOrder);
        Home.userData = save;
        Host host = Start("Level" + level);
        host.Wait(1.2f);
        return host;
    }

    static void Run(Host host, params string[] lines)
    {
        foreach (string line in lines)
        {
            host.Execute(line, TextWriter.Null);
        }
    }

    static void WaitUntil(Host host, Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 60f && !done(); i++)
        {
            host.Frame();
        }
        Assert.True(done());
    }

    static PlayerController Penguin(int team, int type, int nth = 0)
    {
        return Gc.totalPlayers.Where(p => p.team == team && p.type == type).ElementAt(nth);
    }

    // Stands a penguin at a point, still, facing along the yaw.
    static PlayerController Put(PlayerController pc, float x, float z, float yaw = 0f)
    {
        pc.transform.position = new Vector3(x, 0f, z);
        pc.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
        pc.SetHorizontalVelocity(Vector3.zero);
        pc.SetVerticalVelocity(Vector3.zero);
        pc.StopMove();
        return pc;
    }

    // Lays the loose fish at rest at a point.
    static void Drop(float x, float z)
    {
        Gc.fish.position = new Vector3(x, 0.3f, z);
        Gc.fish.velocity = Vector3.zero;
    }

    // Hands the fish to a penguin, from whoever holds it.
    static void Give(PlayerController pc)
    {
        if (Gc.currentFishPlayer != null)
        {
            Gc.currentFishPlayer.ThrowFish(Vector2.zero);
        }
        pc.storeFish(Gc.fish.gameObject);
    }

    static float Fill(string mask)
    {
        return GameObject.Find(mask).GetComponent<UnityEngine.UI.Image>().fillAmount;
    }

    // Binds a task to a penguin as its tree does, without ticking it.
    static T Bind<T>(PlayerController pc, T task) where T : Task
    {
        var tree = pc.gameObject.AddComponent<BehaviorTree>();
        tree.rootTask = task;
        tree.EnableBehavior();
        return task;
    }

    [Fact]
    public void TheControlledPenguinMovesJumpsAttacksThrowsAndHandsOver()
    {
        Host host = Level(3, 3, 4, 0);
        PlayerController boom = Penguin(1, 3), snow = Penguin(1, 4), plain = Penguin(1, 0);
        Assert.True(boom.playerControl);
        var follow = Camera.main.GetComponent<CameraFollow>();
        Vector3 from = boom.transform.position;
        Run(host, "move 1 0", "wait 0.5", "move 0 0");
        Assert.True(boom.transform.position.x > from.x + 2f);
        Assert.Equal(90f, boom.transform.eulerAngles.y, 1f);
        Run(host, "press Jump", "wait 0.1");
        Assert.True(boom.transform.position.y > 0.5f);
        Run(host, "wait 0.3", "press Jump");
        Assert.True(boom.verticalVelocity.y > 30f);
        Run(host, "wait 1", "press Sprint");
        Assert.False(boom.isSprint);
        Assert.DoesNotContain(boom.transform.Cast<Transform>(), t => t.name == "AudioSourcePrefab(Clone)");

        // Type 3's boom stuns enemies within 5 and breaks the ice floe ahead.
        PlayerController enemy = Put(Penguin(2, 0), 36f, 17f);
        enemy.canControl = false;
        Put(boom, 37.5f, 14f, 90f);
        Assert.True(NavMesh.SamplePosition(new Vector3(44f, 0f, 14f), out NavMeshHit hit, 1f, NavMesh.AllAreas));
        Run(host, "press BoomAttack", "wait 0.6");
        Assert.True(enemy.dizzinessFx.activeSelf);
        Assert.Contains("Ice", GameController.brokenIceNames);
        Assert.False(NavMesh.SamplePosition(new Vector3(44f, 0f, 14f), out hit, 1f, NavMesh.AllAreas));
        host.Wait(5f);
        Assert.False(Active("Ice"));

        // Tab hands control to the team mate nearest the fish; type 4 spends a snowball that refills.
        Put(snow, 0f, 20f);
        Put(plain, -30f, -10f);
        Drop(0f, 23f);
        Run(host, "key Tab");
        WaitUntil(host, snow.canSnowAttack, 1f);
        Run(host, "press SnowAttack", "wait 0.1");
        Assert.True(snow.playerControl && !boom.playerControl);
        Assert.Equal("x2", Text("snowAttack_Num"));
        Run(host, "wait 1.1");
        Assert.Equal("x3", Text("snowAttack_Num"));

        // With the fish: no sprint, the aim curve, the throw, and the anti-attack on enemies within 4.
        Put(plain, 0f, 0f);
        Give(plain);
        Run(host, "click Switch", "press Sprint", "aim 0 -1", "wait 0.1");
        Assert.True(plain.playerControl && plain.hasFish && !plain.isSprint);
        Assert.True(Active("ThrowLine"));
        Assert.Equal(new Vector3(0f, 0f, -15f), plain.bezierUpdater.throwLineEnd.position - plain.transform.position);
        Put(enemy, 2f, 2f).canControl = true;
        Run(host, "press AntiAttack");
        Assert.True(!enemy.canControl && Vector3.Dot(enemy.horizontalVelocity, enemy.transform.position - plain.transform.position) > 0f);
        Run(host, "throw", "wait 0.1");
        Assert.False(plain.hasFish);
        Assert.True(Gc.fish.velocity.z < -5f);

        // The camera follows, the minimap icon follows, the arrows point at the fish or the king.
        host.Wait(1f);
        Assert.True(Vector3.Distance(follow.transform.position, plain.transform.position + new Vector3(0f, 24f, -12f)) < 1f);
        Camera map = GameObject.Find("CameraSmallMap").GetComponent<Camera>();
        var icon = UnityEngine.Object.FindObjectsOfType<SmallMapItem>().First(a => a.target == plain.gameObject);
        Assert.Equal(map.WorldToViewportPoint(plain.transform.position).x * 300f, icon.GetComponent<RectTransform>().anchoredPosition3D.x, 1f);
        Drop(30f, -30f);
        host.Frame();
        Assert.True(Active("ArrowFish") && !Active("ArrowKing"));
        float angle = GameController.getSignAngle(Gc.fish.position - plain.transform.position);
        Assert.InRange(Mathf.Repeat(Host.Find("ArrowFish/Pointer", true).transform.localEulerAngles.z - angle + 180f, 360f), 179f, 181f);
        Give(snow);
        host.Frame();
        Assert.True(Active("ArrowKing") && !Active("ArrowFish"));
    }

    [Fact]
    public void AiPenguinsPlayTheFishChaseCarriersEvadeAndRecover()
    {
        Host host = Level(3, 0, 0);
        PlayerController me = Put(Penguin(1, 0), -30f, 30f), mate = Put(Penguin(1, 0, 1), 30f, 30f);
        PlayerController enemy = Put(Penguin(2, 0), 0f, -10f), other = Put(Penguin(2, 0, 1), -30f, -30f);
        // An enemy goes for a loose fish (the level never makes it miss), picks it up and throws
        // it toward Team1King; the other enemy leaves the fish to it and stays back near its king.
        // Our team mate does the same toward Team2King.
        Gc.levelData.missingFishProbality = 0;
        Drop(0f, -14f);
        host.Frame();
        Assert.True(enemy.isSeekingFish && !other.isSeekingFish);
        WaitUntil(host, () => Gc.currentFishPlayer == enemy, 1.5f);
        Assert.Equal(-30f, other.transform.position.z, 0.1f);
        WaitUntil(host, () => Gc.currentFishPlayer == null, 0.2f);
        Assert.True(Gc.fish.velocity.z > 3f);
        host.Wait(0.5f);
        Drop(30f, 24f);
        WaitUntil(host, () => Gc.currentFishPlayer == mate, 1.5f);
        WaitUntil(host, () => Gc.currentFishPlayer == null, 0.2f);
        Assert.True(Gc.fish.velocity.z < -3f);

        // Our team mate sprints at an enemy carrier and knocks the fish loose.
        enemy.GetComponent<BehaviorTree>().enabled = false;
        Give(Put(enemy, 0f, -10f));
        Put(mate, 0f, -2f).resetSpeedBuff();
        WaitUntil(host, () => !enemy.hasFish, 3f);
        Assert.True(enemy.isSlide);

        // With the level's evade intention at 1, an enemy jumps over a penguin sprinting at it.
        Gc.levelData.evadeJumpIntention = 1;
        Put(other, 0f, 20f);
        Put(me, 0f, 28f, 180f);
        Run(host, "press Sprint");
        WaitUntil(host, () => !other.onGround, 0.5f);

        // An AI penguin stuck against the tree jumps; one off the NavMesh for 5 s is replaced.
        Put(mate, -17f, 14f, 270f);
        Drop(-24f, 14f);
        WaitUntil(host, () => !mate.onGround, 1.5f);
        Assert.Equal(-18.5f, mate.transform.position.x, 0.05f);
        Put(other, 0f, 100f);
        host.Wait(4.9f);
        Assert.Contains(other, Gc.totalPlayers);
        host.Wait(0.3f);
        Assert.True(other == null);
        Assert.Equal(2, Gc.GetMyTeamNum(2));
    }

    [Fact]
    public void AiTeamsScoreWithinAMinute()
    {
        // Our controlled penguin stands; the AI penguins of both teams play the fish on to a goal.
        Host host = Level(10, 0, 1);
        WaitUntil(host, () => GameController.team1Score + GameController.team2Score > 0, 60f);
    }

    [Fact]
    public void TeamMatesStylesSendAPenguinForwardOrKeepItBack()
    {
        // A loose fish near the enemy king: one of our AI penguins goes for it. The other, with no
        // defender beside it, stays back; with our controlled penguin on defence (style 3) it goes
        // forward to block the enemy nearest the fish.
        foreach (int ourStyle in new[] { 1, 3 })
        {
            Reset();
            Host host = Level(12, 0, 1, 2);
            Penguin(1, 0).attackType = ourStyle;
            PlayerController seeker = Put(Penguin(1, 1), 10f, 0f), mate = Put(Penguin(1, 2), 0f, 10f);
            // Styles are set as the penguins come out, before their trees pick a branch.
            foreach (PlayerController pc in new[] { seeker, mate })
            {
                pc.GetComponent<BehaviorTree>().DisableBehavior();
                pc.GetComponent<BehaviorTree>().EnableBehavior();
            }
            foreach (PlayerController enemy in Gc.totalPlayers.Where(p => p.team == 2))
            {
                Put(enemy, -30f, -30f + 10f * enemy.type).GetComponent<BehaviorTree>().enabled = false;
            }
            Drop(10f, -20f);
            host.Wait(1f);
            Assert.True(seeker.isSeekingFish && !mate.isSeekingFish);
            if (ourStyle == 1)
            {
                Assert.Equal(10f, mate.transform.position.z, 0.1f);
            }
            else
            {
                Assert.True(mate.transform.position.z < 6f);
            }
            WaitUntil(host, () => Gc.currentFishPlayer == seeker, 2f);
        }
    }

    [Fact]
    public void AiPenguinsOfType3And4BoomAndThrowSnowballsAtEnemiesInFront()
    {
        Host host = Level(20, 0, 0);
        PlayerController boomer = Put(Penguin(2, 3), 10f, -5f), thrower = Put(Penguin(2, 4), -10f, -5f);
        PlayerController near = Put(Penguin(1, 0), 10f, -1f), far = Put(Penguin(1, 0, 1), -10f, 3f);
        near.GetComponent<BehaviorTree>().enabled = false;
        far.GetComponent<BehaviorTree>().enabled = false;
        Gc.fish.gameObject.SetActive(false);
        var log = new StringWriter();
        Console.SetError(log);
        try
        {
            WaitUntil(host, () => near.dizzinessFx.activeSelf && far.dizzinessFx.activeSelf, 2f);
        }
        finally
        {
            Console.SetError(new StreamWriter(Console.OpenStandardError()) { AutoFlush = true });
        }
        Assert.Contains("PlayBoomAttack", log.ToString());
        Assert.Contains("PlaySnowAttack", log.ToString());
    }

    [Fact]
    public void SprintsKnockSlowerPenguinsSnowballsStunAndTreesBounce()
    {
        Host host = Level(3, 0, 4);
        PlayerController me = Penguin(1, 0), snow = Penguin(1, 4), enemy = Penguin(2, 0), other = Penguin(2, 0, 1);
        enemy.GetComponent<BehaviorTree>().enabled = other.GetComponent<BehaviorTree>().enabled = false;
        Give(Put(enemy, 0f, 0f));
        Put(me, 0f, 6f, 180f);
        Run(host, "press Sprint", "wait 0.4");
        Assert.True(enemy.isSlide && !enemy.hasFish && !me.isSlide);
        Assert.True(enemy.horizontalVelocity.z < -5f);
        Assert.Equal("Fish", Gc.fish.tag);

        // A snowball knocks an enemy back along its flight and stuns it.
        Camera.main.GetComponent<CameraFollow>().SetTarget(snow);
        Put(snow, 10f, 6f, 180f);
        Put(other, 10f, 0f);
        Run(host, "wait 0.1", "press SnowAttack", "wait 0.6");
        Assert.True(other.dizzinessFx.activeSelf && !other.canControl);
        Assert.True(other.transform.position.z < -1f);

        // Jumping into the tree sends the penguin back.
        Camera.main.GetComponent<CameraFollow>().SetTarget(me);
        Put(me, -16f, 14f, 270f);
        Run(host, "wait 0.1", "move -1 0", "press Jump", "wait 0.4", "move 0 0");
        Assert.True(me.horizontalVelocity.x > 2f);
    }

    [Fact]
    public void HitVelocitiesSpeedCapsAndWindFollowTheRules()
    {
        Level(3, 0);
        PlayerController pc = Penguin(2, 0);
        Vector3 v = new Vector3(10f, 0f, 0f);
        Assert.Equal(Vector3.zero, pc.getHitAfterVelocity(v, Vector3.zero, 1f, 1f));
        Assert.Equal(v, pc.getHitAfterVelocity(Vector3.zero, v, 1f, 1f));
        Assert.Equal(new Vector3(-5f, 0f, 0f), pc.getHitAfterVelocity(v, Vector3.zero, 1f, 3f));
        Assert.Equal(new Vector3(5f, 0f, 0f), pc.getHitAfterVelocity(Vector3.zero, v, 3f, 1f));

        var winds = new[] { WindDirection.none, WindDirection.up, WindDirection.down, WindDirection.left, WindDirection.right };
        var pushes = new[] { Vector3.zero, Vector3.forward, Vector3.back, Vector3.left, Vector3.right };
        for (int i = 0; i < winds.Length; i++)
        {
            Gc.currentWindDirection = winds[i];
            Vector3 direction = Vector3.forward;
            pc.setWindVelocity(ref direction);
            Assert.Equal(Vector3.forward + pushes[i] * 1.5f, direction);
        }

        // The speed cap is 10, halved with the fish, and 1.5 times that in the wind.
        float Cap(bool fish, WindDirection wind)
        {
            pc.resetSpeedBuff();
            pc.hasFish = fish;
            pc.maxSpeed = pc.normalMaxSpeed;
            Gc.currentWindDirection = wind;
            pc.SetHorizontalVelocity(new Vector3(0f, 0f, 100f));
            pc.AiMove();
            return pc.horizontalVelocity.magnitude;
        }
        Assert.Equal(new[] { 10f, 5f, 15f, 7.5f },
            new[] { Cap(false, WindDirection.none), Cap(true, WindDirection.none), Cap(false, WindDirection.left), Cap(true, WindDirection.up) });
    }

    [Fact]
    public void SkillsCoolDownOnTheirMasksAndSnowballsRefill()
    {
        Host host = Level(3, 0, 3, 4);
        PlayerController plain = Put(Penguin(1, 0), -30f, -20f), boom = Penguin(1, 3), snow = Penguin(1, 4);
        var follow = Camera.main.GetComponent<CameraFollow>();
        // A sprint lasts 1 s, then cools down for 2 s.
        Run(host, "press Sprint", "wait 0.1");
        Assert.True(plain.isSprint);
        Assert.Equal(1f, Fill("sprintAttack_skillMask"));
        Run(host, "wait 1.9");
        Assert.Equal(0.5f, Fill("sprintAttack_skillMask"), 0.05f);
        Assert.False(plain.canSprint());
        Run(host, "wait 1.1");
        Assert.Equal(0f, Fill("sprintAttack_skillMask"));
        Assert.True(plain.canSprint());

        // The boom attack cools down for 4 s from the end of its 0.5 s wind-up.
        follow.SetTarget(Put(boom, 30f, -20f));
        WaitUntil(host, boom.canBoomAttack, 1f);
        Run(host, "press BoomAttack", "wait 2.5");
        Assert.Equal(0.5f, Fill("boomAttack_skillMask"), 0.05f);
        Run(host, "wait 2.1");
        Assert.True(boom.canBoomAttack());

        // Each snowball spent comes back after 1 s per snowball missing.
        // (Its tree stops in the next frame; as an AI penguin it may have thrown some already.)
        follow.SetTarget(Put(snow, 0f, -30f));
        host.Frame();
        WaitUntil(host, () => snow.canSnowAttack() && Text("snowAttack_Num") == "x3", 3f);
        Run(host, "press SnowAttack", "press SnowAttack", "wait 0.1");
        Assert.Equal("x1", Text("snowAttack_Num"));
        Run(host, "wait 1");
        Assert.Equal("x2", Text("snowAttack_Num"));
        Run(host, "wait 1");
        Assert.Equal("x3", Text("snowAttack_Num"));

        // After a single jump has landed, a fall from a ledge allows no second jump.
        Run(host, "press Jump", "wait 0.8");
        Assert.True(snow.onGround);
        snow.transform.position += Vector3.up * 3f;
        Run(host, "wait 0.05", "press Jump", "wait 0.05");
        Assert.True(snow.verticalVelocity.y < 0f);
    }

    // Water ahead is seen by rays down at 1, 3, 5, ... ahead; an enemy in the way ends the scan.
    [Fact]
    public void WaterAheadIsSeenUnlessAnEnemyStandsBefore()
    {
        Level(3, 0, 0);
        PlayerController pc = Put(Penguin(1, 0), 36f, 0f), mate = Penguin(1, 0, 1), enemy = Penguin(2, 0);
        Assert.True(pc.hasWaterInFrontOfMe(Vector3.right));
        Assert.False(pc.hasWaterInFrontOfMe(Vector3.left));
        Assert.False(pc.hasWaterInFrontOfMe(Vector3.right, 4));
        Put(mate, 37f, 0f);
        Assert.True(pc.hasWaterInFrontOfMe(Vector3.right));
        Put(mate, 0f, 0f);
        Put(enemy, 37f, 0f);
        Assert.False(pc.hasWaterInFrontOfMe(Vector3.right));
    }

    static GameObject Pick(PlayerController who, Func<SharedGameObject, Task> task)
    {
        var target = new SharedGameObject();
        Bind(who, task(target)).OnUpdate();
        return target.Value;
    }

    [Fact]
    public void SelectTasksPickTheirPenguin()
    {
        Level(3, 0, 0, 0);
        PlayerController a = Put(Penguin(1, 0), 0f, 0f), b = Put(Penguin(1, 0, 1), 5f, 0f), c = Put(Penguin(1, 0, 2), 20f, 0f);
        PlayerController e1 = Put(Penguin(2, 0), 0f, 8f, 180f), e2 = Put(Penguin(2, 0, 1), 0f, -15f);
        Drop(0f, -12f);
        Assert.Same(e1.gameObject, Pick(a, t => new SelectEnemy_AttackClosestPlayer { target = t }));
        Assert.Same(e2.gameObject, Pick(a, t => new SelectEnemy_ClosestWithFishPlayer { target = t }));
        // Without a carrier (or a defender, or a hat) these fail and drop an earlier target.
        foreach (Func<SharedGameObject, Task> task in new Func<SharedGameObject, Task>[] {
            t => new SelectEnemy_HasFishPlayer { target = t }, t => new SelectEnemy_AttackFishPlayer { target = t },
            t => new SelectTeamate_HasFishPlayer { target = t }, t => new SelectEnemy_ProtectTeamate { target = t },
            t => new SelectTeamate_DefensePlayer { target = t }, t => new SelectHat { target = t } })
        {
            var kept = new SharedGameObject { Value = c.gameObject };
            Assert.Equal(TaskStatus.Failure, Bind(a, task(kept)).OnUpdate());
            Assert.Null(kept.Value);
        }
        c.attackType = 3;
        c.isSeekingFish = true;
        Assert.Same(c.gameObject, Pick(a, t => new SelectTeamate_DefensePlayer { target = t }));
        Assert.Same(b.gameObject, Pick(a, t => new SelectTeamate_UnDefensePlayer { target = t }));
        Assert.Same(c.gameObject, Pick(b, t => new SelectTeamate_SeekingFishPlayer { target = t }));

        // With a carrier: our carrier and the nearest enemy facing it, then the enemy carrier.
        Give(a);
        Assert.Same(a.gameObject, Pick(b, t => new SelectTeamate_HasFishPlayer { target = t }));
        Assert.Same(e1.gameObject, Pick(b, t => new SelectEnemy_ProtectTeamate { target = t }));
        Assert.Equal(TaskStatus.Success, Bind(b, new IsFishTeamateInDanger()).OnUpdate());
        Give(e2);
        Assert.Same(e2.gameObject, Pick(a, t => new SelectEnemy_HasFishPlayer { target = t }));
        Assert.Same(e2.gameObject, Pick(a, t => new SelectEnemy_AttackFishPlayer { target = t }));
        e1.canControl = false;
        Assert.Same(e2.gameObject, Pick(a, t => new SelectEnemy_AttackClosestPlayer { target = t }));
        // An enemy carrier faced by its own team mate is no team mate in danger.
        Put(e1, 0f, -5f, 180f);
        Assert.Equal(TaskStatus.Failure, Bind(b, new IsFishTeamateInDanger()).OnUpdate());
    }

    [Fact]
    public void MovementTasksFailWithoutTargetsAndJumpToGoalsOffTheNavMesh()
    {
        Host host = Level(3, 0);
        PlayerController me = Penguin(1, 0), enemy = Put(Penguin(2, 0), 0f, 6f);
        enemy.GetComponent<BehaviorTree>().enabled = false;
        Gc.fish.gameObject.SetActive(false);
        var follow = Bind(enemy, new FollowFishTeamate());
        follow.OnStart();
        Assert.Equal(TaskStatus.Failure, follow.OnUpdate());
        var protect = Bind(enemy, new ProtectAction { target = new SharedGameObject() });
        protect.OnStart();
        Assert.Equal(TaskStatus.Failure, protect.OnUpdate());
        var sprint = Bind(enemy, new SprintAttack_ProtectTeamate());
        sprint.OnStart();
        Assert.Equal(TaskStatus.Failure, sprint.OnUpdate());
        sprint.OnEnd();

        // Our penguin in the air ahead of the enemy: its next point lies off the NavMesh, so the
        // enemy goes to the ground under it and from there jumps up toward it.
        host.Wait(0.2f);
        me.transform.position = new Vector3(0f, 3f, 0f);
        var intercept = Bind(enemy, new InterceptAction { target = new SharedGameObject { Value = me.gameObject } });
        intercept.OnStart();
        Assert.Equal(TaskStatus.Success, intercept.OnUpdate());
        Assert.False(enemy.onGround);
    }

    [Fact]
    public void ThrowStrengthGrowsWithDistanceAndDistanceCheckMeasures()
    {
        Level(3, 0);
        PlayerController pc = Put(Penguin(2, 0), 0f, 0f);
        var aim = new SharedVector2();
        var set = Bind(pc, new SetThrowDirection { targetPosition = new Vector3(10f, 0f, 0f), throwDirection = aim });
        Vector2 Aim(System.Action throwTask, Vector3 target)
        {
            set.targetPosition.Value = target;
            throwTask();
            return aim.Value;
        }
        Assert.Equal(new Vector2(0.5f, 0f), Aim(() => set.OnUpdate(), new Vector3(10f, 0f, 0f)));
        Assert.Equal(new Vector2(0f, -1f), Aim(() => set.OnUpdate(), new Vector3(0f, 0f, -30f)));
        Assert.Equal(new Vector2(0f, 0.5f), Aim(() => set.OnUpdate(), Vector3.zero));
        Assert.Equal(aim.Value, pc.throwDirection);
        var update = Bind(pc, new UpdateThrowDirection { targetPosition = set.targetPosition, throwDirection = aim });
        Assert.Equal(new Vector2(0.4f, 0f), Aim(() => Assert.Equal(TaskStatus.Running, update.OnUpdate()), new Vector3(10f, 0f, 0f)));

        var check = Bind(pc, new DistanceCheck { dis = 5f, targetPosition = new Vector3(3f, 0f, 4f), target = new SharedGameObject() });
        Assert.Equal(TaskStatus.Success, check.OnUpdate());
        check.target.Value = Penguin(1, 0).gameObject;
        Assert.Equal(TaskStatus.Failure, check.OnUpdate());
    }

    [Fact]
    public void IntentionsFollowTheLevelAndTheScoreGap()
    {
        Level(3, 0);
        PlayerController ours = Penguin(1, 0), theirs = Penguin(2, 0);
        var jump = Bind(theirs, new CanEvadeJump());
        var sprint = Bind(theirs, new CanEvadeSprint());
        var attack = Bind(theirs, new HasAttackIntention());
        var miss = Bind(theirs, new ShouldMissingFish());
        jump.OnStart();
        sprint.OnStart();
        attack.OnStart();
        miss.OnStart();
        double[] Odds()
        {
            return new[] { jump.getProbality(), sprint.getProbality(), attack.getProbality(), miss.getProbality() }.Select(p => Math.Round(p, 3)).ToArray();
        }
        // Level 3 gives 0.5 to evade and attack and 0.2 to miss; each point team 2 leads by takes
        // 0.2 off the first three and adds 0.1 to missing.
        Assert.Equal(new[] { 0.5, 0.5, 0.5, 0.2 }, Odds());
        GameController.team2Score = 2;
        Assert.Equal(new[] { 0.1, 0.1, 0.1, 0.4 }, Odds());
        GameController.team2Score = 3;
        Assert.Equal(new[] { 0.0, 0.0, 0.0, 0.5 }, Odds());
        GameController.team1Score = 3;
        Assert.Equal(new[] { 0.5, 0.5, 0.5, 0.2 }, Odds());

        // Team 1 always evades and attacks and never misses; team 2 follows the odds.
        Assert.Equal(new[] { TaskStatus.Success, TaskStatus.Success, TaskStatus.Success, TaskStatus.Failure },
            new Task[] { new CanEvadeJump(), new CanEvadeSprint(), new HasAttackIntention(), new ShouldMissingFish() }.Select(t => Bind(ours, t).OnUpdate()));
        Gc.levelData.SetAiIntention(1f, 0f, 0f, 1f);
        Assert.Equal(new[] { TaskStatus.Success, TaskStatus.Failure, TaskStatus.Failure, TaskStatus.Success },
            new Task[] { jump, sprint, attack, miss }.Select(t => t.OnUpdate()));
    }
}
