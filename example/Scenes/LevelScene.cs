// Builds "Level1".."Level23": the shared stage on the level's number, the ice field with its
// NavMesh and an ice floe, a tree, the water around it, the two kings, the fish, a snow patch, and what the level's data
// asks for (the guide on levels 1 and 2, collection stars, wind shelters on windy levels).
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Basic.UnityGameObject;
using BehaviorDesigner.Runtime.Tasks.Movement;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static SceneKit;

public static class LevelScene
{
    // The field spans x -40..40 and z -40..40 with its top at y 0. Team 1 holds the +z half (where
    // its fish is thrown in) and team 2 the -z half; each king stands at the far end of its half.
    const float KingZ = 32f;
    static readonly Vector3[] Team1Spawns = { new Vector3(0f, 0f, 14f), new Vector3(-8f, 0f, 14f), new Vector3(8f, 0f, 14f) };
    static readonly Vector3[] Team2Spawns = { new Vector3(0f, 0f, -14f), new Vector3(8f, 0f, -14f), new Vector3(-8f, 0f, -14f) };

    public static void Build(int level)
    {
        LevelData data = UserDataManager.GetMapData()[level];
        GameController gc = StageScene.Build((LevelType)level, Team1Spawns, Team2Spawns);
        foreach (GameObject prefab in gc.prefabPlayers)
        {
            prefab.GetComponent<BehaviorTree>().rootTask = BattleTree();
        }

        var ground = Make("Ground", null, typeof(BoxCollider), typeof(NavMeshSurface), typeof(NavMeshBake));
        ground.transform.position = new Vector3(0f, -1f, 0f);
        ground.GetComponent<BoxCollider>().size = new Vector3(80f, 2f, 80f);
        ground.GetComponent<NavMeshSurface>().collectObjects = CollectObjects.Children;
        // Broken ice moves to the NPC layer, which the NavMesh leaves out.
        ground.GetComponent<NavMeshSurface>().layerMask = ~(1 << LayerMask.NameToLayer(LayerConstant.NPC));
        Ice(ground.transform);
        Tree(new Vector3(-20f, 0f, 14f));
        Water(new Vector3(0f, 0f, 50f), new Vector3(120f, 20f, 20f));
        Water(new Vector3(0f, 0f, -50f), new Vector3(120f, 20f, 20f));
        Water(new Vector3(50f, 0f, 0f), new Vector3(20f, 20f, 80f));
        Water(new Vector3(-50f, 0f, 0f), new Vector3(20f, 20f, 80f));
        King("Team1King", KingZ);
        King("Team2King", -KingZ);

        gc.generateFishPosition = Make("FishPosition", null).transform;
        gc.generateFishPosition.position = new Vector3(0f, 2f, 0f);
        gc.fishPrefab = FishPrefab();

        // A snow patch where penguins walk in snow, with a snow pile that a penguin runs through.
        Trigger("SnowArea", new Vector3(-30f, 0f, -20f), new Vector3(10f, 4f, 10f), typeof(SnowAreaTrigger));
        Trigger("SnowPile", new Vector3(-30f, 0f, -20f), new Vector3(1.5f, 2f, 1.5f), typeof(DestroyOnTrigger));

        Transform ui = gc.TopPanel.transform.parent;
        if (level <= 2)
        {
            Guide(ui);
        }
        if (data.target.targetType == GameTargetType.collection)
        {
            for (int i = 0; i < data.target.level3_value; i++)
            {
                Trigger("CollectionStar" + i, new Vector3(0f, 0f, 4f - 10f * i), new Vector3(1.5f, 2f, 1.5f), typeof(CollectionObject))
                    .GetComponent<CollectionObject>().id = i;
            }
        }
        if (data.hasWind)
        {
            Make("WindBg", gc.transform.parent, typeof(AudioSource));
            Shelter("SafeAreaLR", new Vector3(-20f, 0f, 6f), SafeAreaDirection.left_right, new Vector3(4f, 0f, 0f));
            Shelter("SafeAreaTD", new Vector3(20f, 0f, 6f), SafeAreaDirection.top_down, new Vector3(0f, 0f, 4f));
        }
    }

    // A trigger box standing on the ice (its bottom at the object's position).
    static GameObject Trigger(string name, Vector3 position, Vector3 size, params System.Type[] components)
    {
        var go = Make(name, null, components);
        go.transform.position = position;
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = new Vector3(0f, size.y * 0.5f, 0f);
        box.size = size;
        return go;
    }

    // An ice floe at the field's edge over the water, part of the NavMesh; a boom attack breaks it.
    static void Ice(Transform ground)
    {
        var ice = Make("Ice", ground, typeof(BoxCollider), typeof(MeshRenderer));
        ice.layer = LayerMask.NameToLayer(LayerConstant.Ice);
        ice.transform.position = new Vector3(44f, -0.5f, 14f);
        ice.GetComponent<BoxCollider>().size = new Vector3(8f, 1f, 8f);
        ice.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = "Ice" };
    }

    // A tree too tall to jump over: airborne penguins bounce off it.
    static void Tree(Vector3 position)
    {
        var tree = Make("Tree", null, typeof(BoxCollider));
        tree.tag = TagConstant.Tree;
        tree.layer = LayerMask.NameToLayer(LayerConstant.Tree);
        tree.transform.position = position;
        tree.GetComponent<BoxCollider>().center = new Vector3(0f, 3f, 0f);
        tree.GetComponent<BoxCollider>().size = new Vector3(2f, 6f, 2f);
    }

    // Water whose top lies half a unit below the ice.
    static void Water(Vector3 position, Vector3 size)
    {
        var water = Trigger("Water", position - new Vector3(0f, size.y + 0.5f, 0f), size, typeof(DeathWater));
        water.layer = LayerMask.NameToLayer(LayerConstant.Water);
    }

    // A king: a trigger with the animator, the effects and one fat stage per fish eaten.
    static void King(string name, float z)
    {
        var go = Trigger(name, new Vector3(0f, 0f, z), new Vector3(5f, 4f, 5f), typeof(Animator), typeof(TeamKing));
        go.tag = name;
        var king = go.GetComponent<TeamKing>();
        king.animator = go.GetComponent<Animator>();
        king.fishNearByFx = Make("FishNearByFx", go.transform);
        king.eatFishFx = Make("EatFishFx", go.transform);
        king.levelFatKing = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            king.levelFatKing[i] = Make("Fat" + i, go.transform);
        }
        king.crashFx1 = Make("CrashFx1", go.transform);
        king.crashFx2 = Make("CrashFx2", go.transform);
        king.crashFx3 = Make("CrashFx3", go.transform);
    }

    // The fish: a body with a solid box, and a child with the Fish script, its pick-up trigger, its
    // sound and the shine it hides while carried.
    static GameObject FishPrefab()
    {
        var fish = Prefab("Fish", typeof(Rigidbody), typeof(BoxCollider));
        fish.layer = LayerMask.NameToLayer(LayerConstant.Fish);
        fish.GetComponent<BoxCollider>().size = new Vector3(1f, 0.5f, 1f);
        var body = Make("FishBody", fish.transform, typeof(BoxCollider), typeof(AudioSource), typeof(Fish));
        body.layer = fish.layer;
        body.GetComponent<BoxCollider>().isTrigger = true;
        body.GetComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
        var script = body.GetComponent<Fish>();
        script.fishBg1 = new AudioClip();
        script.fishBg2 = new AudioClip();
        script.fishBg3 = new AudioClip();
        Make("Shine", body.transform);
        return fish;
    }

    // A wind shelter: a rock with a safe zone on each side along its axis, shown while the wind
    // blows along that axis.
    static void Shelter(string name, Vector3 position, SafeAreaDirection direction, Vector3 offset)
    {
        var area = Make(name, null, typeof(WindSafeArea)).GetComponent<WindSafeArea>();
        area.transform.position = position;
        area.direction = direction;
        area.left_down_SafeZone = Zone(area.transform, position - offset);
        area.right_up_SafeZone = Zone(area.transform, position + offset);
    }

    static GameObject Zone(Transform area, Vector3 position)
    {
        var zone = Trigger("SafeZone", position, new Vector3(6f, 4f, 8f), typeof(WindSafeTrigger));
        zone.transform.SetParent(area, true);
        zone.GetComponent<WindSafeTrigger>().currentSafePlayers = new System.Collections.Generic.List<PlayerController>();
        return zone;
    }

    // The battle guide over the HUD: its own copies of the controls, an animator, and the step
    // guide (four pictures and texts, and the button that steps through them).
    static void Guide(Transform ui)
    {
        var guide = Ui("LevelGuide", ui, typeof(Animator), typeof(LevelGuide)).GetComponent<LevelGuide>();
        Transform t = guide.transform;
        guide.MoveJoystick = Ui("GuideMoveJoystick", t, 300f, 250f);
        guide.SwitchBtn = Ui("GuideSwitchBtn", t, 1800f, 500f);
        guide.ThrowJoystick = Ui("GuideThrowJoystick", t, 1450f, 350f);
        guide.AttackBtn = Ui("GuideAttackBtn", t, 1600f, 150f);
        guide.JumpBtn = Ui("GuideJumpBtn", t, 1750f, 150f);
        guide.TopPanel = Ui("GuideTopPanel", t, 960f, 1000f);
        guide.gamePlayGuide = Off(Ui("GamePlayGuide", t, typeof(Image)));
        guide.gamePlayGuideImgs = new GameObject[4];
        guide.gamePlayGuideTexts = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            guide.gamePlayGuideImgs[i] = Ui("GuideImg" + i, guide.gamePlayGuide.transform, typeof(Image));
            guide.gamePlayGuideTexts[i] = Text("GuideText" + i, guide.gamePlayGuide.transform, "").gameObject;
            guide.gamePlayGuideImgs[i].SetActive(i == 0);
            guide.gamePlayGuideTexts[i].SetActive(i == 0);
        }
        guide.gamePlayGuideBtn = Button("GamePlayGuideBtn", guide.gamePlayGuide.transform, 960f, 200f);
    }

    // The battle tree of every penguin. Until the match starts, or while the penguin can't act, it
    // does nothing; once the match is over it stands. Off the NavMesh it heads for a point on it.
    // Else, the first branch that can run: evade a penguin rushing at it (jump or sprint aside, as
    // the level's intentions allow); boom (type 3) or throw a snowball (type 4) at an enemy in front;
    // holding the fish, throw it at the enemy king (at once near him, to a team mate nearby when
    // enemies rush at it, else after a short aim); sprint at an enemy carrier near our king, or as
    // the level's attack intention says, else cut it off; guard a team mate who carries the fish;
    // then play its part by the team mates' styles: with a defender (style 3) among them it goes
    // forward, for the fish or at the closest enemy; without one it defends, for the fish or guarding
    // a team mate; alone, it goes for the fish. A loose fish is gone for by one penguin of a team,
    // flagged as seeking it: going forward, its team mates block the enemy nearest the fish;
    // defending, they stay back. A branch takes over from the ones after it whenever it can run,
    // except the two style branches, and stops once the condition that it holds on fails.
    static Task BattleTree()
    {
        var king = new SharedVector3();
        var aim = new SharedVector2();
        var fish = new SharedGameObject();
        var carrier = new SharedGameObject();
        var danger = new SharedGameObject();
        var aside = new SharedVector3();
        var ahead = new SharedGameObject();
        var foe = new SharedGameObject();
        var carrierMate = new SharedGameObject();
        var mate = new SharedGameObject();
        var matePosition = new SharedVector3();
        var home = new SharedVector3();

        // Sets the penguin's own seeking-fish flag.
        Task Seeking(bool on)
        {
            return new SetFieldValue { componentName = "PlayerController", fieldName = "isSeekingFish", fieldValue = on };
        }

        // Runs to the loose fish and picks it up within reach.
        Task Go()
        {
            return Sel(Seq(AbortType.LowerPriority, new DistanceCheck { dis = 2f, target = fish }, new StoreFish { fish = fish, storeFishProperty = new SharedBool() }),
                new FollowTarget { target = fish, moveDistance = 0f });
        }

        // A loose fish: the penguin misses it as the level says, leaves it to a team mate who goes for
        // it (and does what leave says), or flags itself as seeking it and goes for it while flagged.
        // The flag is cleared as each pass of the tree starts (so while the penguin can't act), at the
        // match's end and by each branch for a held fish: it holds only while the penguin goes.
        Task Seek(Task leave)
        {
            return Seq(AbortType.Both, new HasFishOnGround { targetGameObject = fish }, Sel(
                Seq(AbortType.None, new ShouldMissingFish(), new GotoClosestNavMeshPoint()),
                Seq(AbortType.Self, new HasTeamateSeekingFish(), leave),
                Seq(AbortType.Self, Seeking(true), new IsSeekingFish(), Go())));
        }

        // Leaving the fish to a team mate: go forward and block the enemy nearest to it, or stay
        // back near our king (else guard a team mate).
        Task Block()
        {
            var blocked = new SharedGameObject();
            return Seq(AbortType.None, new SelectTeamate_SeekingFishPlayer { target = new SharedGameObject() },
                new SelectEnemy_ClosestWithFishPlayer { target = blocked }, new InterceptAction { target = blocked });
        }
        Task StayBack()
        {
            return Sel(Seq(AbortType.Self, new SetSelfKingTarget { team = new SharedInt(), targetPosition = home },
                new DistanceCheck { dis = 40f, targetPosition = home }, new StandIdle()), new ProtectAction { target = mate });
        }

        var dodge = Seq(AbortType.None, new CanEvadeSprint(), new SetEvadeDirection { evadeTarget = danger, evadeDirection = aside },
            new CanSprint { targetDirection = aside }, new SprintAction { sprintDirection = aside });
        var evade = Seq(AbortType.LowerPriority, new IsSelfInDanger { evadeTarget = danger },
            Sel(Seq(AbortType.None, new CanEvadeJump(), new CanJump { randomProbability = 1f }, new JumpAction()), dodge));
        // The sphere cast ahead runs every third frame.
        var skill = Seq(AbortType.LowerPriority, new ModFPSValueBy(), new IsEnemyFrontOfMe { target = ahead }, Sel(
            Seq(AbortType.None, new CanBoomAttack { target = ahead }, new SendMessage { message = "BoomAttack" }),
            Seq(AbortType.None, new CanSnowAttack { target = ahead }, new SnowAttack { target = ahead })));
        var shoot = Seq(AbortType.Both, new HasFishOnSelf(), Seeking(false), new SetEnemyKingTarget { team = new SharedInt(), targetPosition = king }, Sel(
            Seq(AbortType.None, new IsFishInDistance2TheirKing(), new SetThrowDirection { targetPosition = king, throwDirection = aim }, new ThrowFish { throwDirection = aim }),
            Seq(AbortType.None, new IsBeSurrounded(), new HasTeamateNearBy { teamateNearbyPosition = matePosition },
                new SetThrowDirection { targetPosition = matePosition, throwDirection = aim }, new ThrowFish { throwDirection = aim }),
            Seq(AbortType.LowerPriority, new ModFPSValueBy(), new SetThrowDirection { targetPosition = king, throwDirection = aim }, new ThrowFish { throwDirection = aim }),
            new UpdateThrowDirection { targetPosition = king, throwDirection = aim }));
        var defend = Seq(AbortType.LowerPriority, new HasFishOnEnemy(), Seeking(false), new IsFishInDistance2OurKing(),
            new SelectEnemy_AttackFishPlayer { target = carrier }, new CanSprint { target = carrier },
            Seq(AbortType.Self, new HasFishOnEnemy(), new SprintAttack_AttackFishPlayer()));
        var attack = Seq(AbortType.LowerPriority, new HasFishOnEnemy(), Seeking(false), new HasAttackIntention(),
            Seq(AbortType.Self, new HasFishOnEnemy(), new SprintAttack_AttackFishPlayer()));
        var chase = Seq(AbortType.Both, new HasFishOnEnemy(), Seeking(false), new SelectEnemy_HasFishPlayer { target = carrier },
            new InterceptAction { target = carrier });
        var escort = Seq(AbortType.Both, new HasFishOnTeamate(), Seeking(false), Sel(
            Seq(AbortType.None, new IsFishTeamateInDanger(), new SprintAttack_ProtectTeamate()),
            Seq(AbortType.None, new SelectTeamate_HasFishPlayer { target = carrierMate }, new SelectEnemy_ProtectTeamate { target = new SharedGameObject() },
                new ProtectAction { target = carrierMate }),
            new FollowFishTeamate()));
        // With water ahead it cuts the enemy off along the NavMesh instead of rushing straight at it.
        var forward = Seq(AbortType.Self, new SelectTeamate_DefensePlayer { target = new SharedGameObject() }, Sel(Seek(Block()),
            Seq(AbortType.Self, new HasEnemyInDistance(), new SelectEnemy_AttackClosestPlayer { target = foe }, Sel(
                Seq(AbortType.None, new IsWaterAheadOfMe(), new InterceptAction { target = foe }),
                new SprintAttack_AttackClosetPlayer()))));
        var guard = Seq(AbortType.Self, new SelectTeamate_UnDefensePlayer { target = mate }, Sel(Seek(StayBack()), new ProtectAction { target = mate }));
        var play = Sel(evade, skill, shoot, defend, attack, chase, escort, forward, guard, Seek(Block()), new IdleAction());
        return Sel(Seq(AbortType.LowerPriority, new GameEnd(), Seeking(false), new StandIdle()),
            Seq(AbortType.Self, Seeking(false), new GameStart(), new CanControl(), new HasEnemy(),
                Sel(Seq(AbortType.Self, new IsOnNavMesh(), play), new GotoClosestNavMeshPoint())));
    }
}
