// Builds what the home stage and the battles share: the GameController with its HUD, panels,
// buttons, joysticks, minimap and arrows, the main camera with its snow and wind effects, the
// minimap camera, the spawn points and the penguin prefabs.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class StageScene
{
    /// <summary>
    /// The singletons, cameras and controller are made first. The HUD, joysticks, minimap, status
    /// cards, menu and results are hung on the controller next, then the five penguin prefabs.
    /// StageTools runs last, with the controller and the minimap camera.
    /// </summary>
    public static GameController Build(LevelType levelType, Vector3[] team1Spawns, Vector3[] team2Spawns)
    {
        Singletons();
        Camera();
        var minimap = Make("CameraSmallMap", null, typeof(Camera), typeof(SmallMapCamera));
        // The minimap camera sits 100 above the origin with a pitch of 90 degrees, looking
        // straight down.
        minimap.transform.position = new Vector3(0f, 100f, 0f);
        minimap.transform.rotation = Quaternion.Euler(90f, 0f, 0f);

        Transform game = Make("Game", null).transform;
        Make("AudioSourcePrefab", game, typeof(AudioSource));
        var gc = Make("GameController", game, typeof(GameController), typeof(AudioSource)).GetComponent<GameController>();
        gc.levelType = levelType;
        gc.totalPlayers = new List<PlayerController>();
        gc.safeAreas = new List<WindSafeArea>();
        // Each spawn point is a root object named by team and index, for example Team1Reborn0, at
        // the given position.
        gc.team1RebornPositions = Points("Team1Reborn", team1Spawns);
        gc.team2RebornPositions = Points("Team2Reborn", team2Spawns);
        gc.battleFailedClip = new AudioClip();
        gc.battleSuccessedClip = new AudioClip();
        gc.inWaterClip = new AudioClip();
        gc.oneTurnWinClip = new AudioClip();
        gc.oneTurnWinClip2 = new AudioClip();
        gc.inWaterFx = Fx("InWaterFx");

        Canvas canvas = Canvas("GameUI");
        Transform ui = canvas.transform;
        gc.TopPanel = Ui("TopPanel", ui, 960f, 1000f);
        Transform top = gc.TopPanel.transform;
        gc.team1ScoreText = Text("Team1Score", top, "");
        gc.team2ScoreText = Text("Team2Score", top, "");
        gc.remainTimeText = Text("RemainTime", top, "");
        // Three fish icons per team, all off.
        gc.team1Scores = Icons("Team1Fish", top, 3);
        gc.team2Scores = Icons("Team2Fish", top, 3);
        gc.team1FillImg = Image("Team1Fill", top);
        gc.team2FillImg = Image("Team2Fill", top);
        gc.windUITips = Off(Ui("WindTips", ui, 960f, 800f, typeof(Animator))).GetComponent<Animator>();
        gc.gameStartCountDown = Off(Ui("CountDown", ui, typeof(Text)));
        gc.gameOver = Off(Ui("GameOver", ui, typeof(Text)));
        gc.moveArea = Ui("MoveArea", ui, 300f, 250f);

        gc.SwitchBtn = Ui("SwitchBtn", ui, 1800f, 500f);
        // The Switch button sits inside SwitchBtn, at the same screen point.
        Button("Switch", gc.SwitchBtn.transform, 1800f, 500f);
        // The skill buttons share a parent, which the battle guide hides as a whole.
        Transform skills = Ui("SkillBtns", ui, 1600f, 200f).transform;
        // Only jump and snow attack get a count text; the other skill buttons pass null.
        gc.JumpBtn = SkillButton("JumpBtn", skills, 1750f, 150f, "jump_skillMask", "jump_Num");
        gc.SprintBtn = SkillButton("SprintBtn", skills, 1600f, 150f, "sprintAttack_skillMask", null);
        gc.BoomAttackBtn = SkillButton("BoomAttackBtn", skills, 1600f, 300f, "boomAttack_skillMask", null);
        gc.SnowAttackBtn = SkillButton("SnowAttackBtn", skills, 1750f, 300f, "snowAttack_skillMask", "snowAttack_Num");
        gc.AntiAttackBtn = SkillButton("AntiAttackBtn", skills, 1450f, 150f, "antiAttack_skillMask", null);
        gc.MoveJoystick = Ui("MoveJoystick", gc.moveArea.transform, typeof(Image), typeof(ETCJoystick));
        // Host's ThrowJoystick looks for the ETCJoystick on this object.
        gc.ThrowJoystick = Ui("ThrowJoystick", ui, 1450f, 350f, typeof(Image), typeof(ETCJoystick));

        gc.arrow_fish = Arrow("ArrowFish", ui);
        gc.arrrow_king = Arrow("ArrowKing", ui);
        gc.arrow_windzone = Arrow("ArrowWindZone", ui);

        var map = Ui("SmallMap", ui, 200f, 900f, typeof(Image));
        // The minimap is 300 by 300, holding one map image per level 1 to 23, all off.
        map.GetComponent<RectTransform>().sizeDelta = new Vector2(300f, 300f);
        gc.smallMaps = Ui("Maps", map.transform).transform;
        for (int i = 1; i <= 23; i++)
        {
            Off(Ui("Level" + i, gc.smallMaps, typeof(Image)));
        }
        // The icon template is off, with enemy, teammate, player and fish icons, each with its own
        // HasFish child.
        var item = Off(Ui("MapItem", map.transform, typeof(SmallMapItem))).GetComponent<SmallMapItem>();
        item.canvasRect = map.GetComponent<RectTransform>();
        item.enemy = MapIcon("Enemy", item.transform);
        item.teammate = MapIcon("Teammate", item.transform);
        item.player = MapIcon("Player", item.transform);
        item.fish = MapIcon("Fish", item.transform);
        gc.smallMapItemObj = item;

        gc.team1ReliveStatus = StatusCard("Team1Status", Ui("Team1StatusList", ui, 100f, 600f).transform);
        gc.team2ReliveStatus = StatusCard("Team2Status", Ui("Team2StatusList", ui, 1820f, 600f).transform);

        Menu(gc, ui);
        Results(gc, ui);
        gc.fadeImg = Image("Fade", ui);
        gc.loadingAnimation = Loading(ui);

        // One prefab for each type 0 to 4, indexed by type.
        gc.prefabPlayers = new GameObject[5];
        for (int type = 0; type < 5; type++)
        {
            gc.prefabPlayers[type] = PenguinPrefab.Build(type);
        }
        StageTools.Build(gc, minimap);
        return gc;
    }

    // The main camera follows the controlled penguin; its first child holds the snow and the four
    // wind effects (right, left, down, up) in the order the scripts read them.
    static void Camera()
    {
        var cam = Make("Main Camera", null, typeof(Camera), typeof(CameraFollow));
        cam.tag = "MainCamera";
        // At height 24 and 12 back with a pitch of 63.4 degrees (tan ≈ 2 = 24 / 12), the camera
        // looks at the origin.
        cam.transform.position = new Vector3(0f, 24f, -12f);
        cam.transform.rotation = Quaternion.Euler(63.4f, 0f, 0f);
        var follow = cam.GetComponent<CameraFollow>();
        follow.limitRect = new Vector4(-60f, 60f, 60f, -60f);
        follow.deathMask = Make("DeathMask", cam.transform);
        Transform weather = Make("Weather", cam.transform, typeof(EffectDepth)).transform;
        // DeathMask was made first, so Weather has to be moved to index 0 to be the first child
        // the scripts read.
        weather.SetAsFirstSibling();
        // The effects draw above the field.
        weather.GetComponent<EffectDepth>().SortingLayerName = "Effect";
        weather.GetComponent<EffectDepth>().SortingOrder = 5;
        Make("Snow", weather, typeof(ParticleSystem));
        foreach (string wind in new[] { "RightWind", "LeftWind", "DownWind", "UpWind" })
        {
            // Snow stays on, while the four winds start off.
            Off(Make(wind, weather, typeof(ParticleSystem)));
        }
    }

    static Transform[] Points(string name, Vector3[] points)
    {
        var result = new Transform[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            result[i] = Make(name + i, null).transform;
            result[i].position = points[i];
        }
        return result;
    }

    /// <summary>
    /// Every effect is a particle prefab with a ParticalDepth order of 5.
    /// </summary>
    public static GameObject Fx(string name)
    {
        GameObject fx = Prefab(name, typeof(ParticleSystem), typeof(ParticalDepth));
        fx.GetComponent<ParticalDepth>().order = 5;
        return fx;
    }

    static GameObject[] Icons(string name, Transform parent, int count)
    {
        var icons = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            icons[i] = Off(Ui(name + i, parent, typeof(Image)));
        }
        return icons;
    }

    // A skill button with its cool-down mask image and, for some, a count text; the penguins find
    // those by name.
    static GameObject SkillButton(string name, Transform parent, float x, float y, string mask, string count)
    {
        var button = Button(name, parent, x, y).gameObject;
        // Each cool-down mask starts at fill 0.
        Image(mask, button.transform).fillAmount = 0f;
        if (count != null)
        {
            Text(count, button.transform, "");
        }
        return button;
    }

    static RectTransform Arrow(string name, Transform parent)
    {
        // The arrow starts off; its only child, Pointer, is the one whose rotation Host.Show
        // reports.
        var arrow = Off(Ui(name, parent));
        Image("Pointer", arrow.transform);
        return arrow.GetComponent<RectTransform>();
    }

    static RectTransform MapIcon(string name, Transform parent)
    {
        var icon = Off(Ui(name, parent, typeof(Image)));
        Off(Ui("HasFish", icon.transform, typeof(Image)));
        return icon.GetComponent<RectTransform>();
    }

    // A penguin's status card (copied once per penguin of the battle).
    static PlayerStatus StatusCard(string name, Transform parent)
    {
        // The card starts off. Inside its root are the background, the revive-time text under
        // Revive, Ready under PenguinState, and the 17 hats.
        var card = Off(Ui(name, parent, typeof(PlayerStatus)));
        Transform root = Ui("root", card.transform).transform;
        Image("bgColor", root);
        Text("PlayerRevivetime", Ui("Revive", root).transform, "");
        Ui("Ready", Ui("PenguinState", root).transform);
        var status = card.GetComponent<PlayerStatus>();
        status.hatPositionTransform = MapScene.Hats("Hats", root);
        return status;
    }

    static void Menu(GameController gc, Transform ui)
    {
        // The menu button is added only outside the main level type; the menu panel itself is
        // always built.
        if (gc.levelType != LevelType.main)
        {
            Button("Btn_Menu", ui, 1850f, 1030f);
        }
        var menu = Ui("MenuPanel", ui, typeof(Image), typeof(Animator), typeof(UIDepth));
        menu.GetComponent<UIDepth>().order = 20;
        Transform m = menu.transform;
        gc.MenuPanelAnimator = menu.GetComponent<Animator>();
        gc.quitBtn = Button("QuitBtn", m, 760f, 300f);
        gc.continueBtn = Button("ContinueBtn", m, 960f, 300f);
        gc.replayBtn = Button("ReplayBtn", m, 1160f, 300f);
        gc.settingBtn = Button("SettingBtn", m, 1700f, 900f);
        gc.closeMenuBtn = Button("CloseMenuBtn", m, 1800f, 900f);
        gc.levelStars = new Image[3];
        gc.ruleText = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            gc.levelStars[i] = Image("MenuStar" + i, m);
            gc.ruleText[i] = Text("MenuRule" + i, m, "");
        }
        var setting = Ui("SettingPanel", ui, typeof(Image), typeof(Animator), typeof(UIDepth));
        setting.GetComponent<UIDepth>().order = 30;
        gc.settingAnimator = setting.GetComponent<Animator>();
        gc.setting_continueBtn = Button("SettingContinueBtn", setting.transform, 960f, 300f);
        gc.setting_closeBtn = Button("SettingCloseBtn", setting.transform, 1800f, 900f);
    }

    // The victory and defeat panels: the kings' weights, a row of fish per team (one per point) and
    // the two buttons; the victory panel also shows the stars won.
    static void Results(GameController gc, Transform ui)
    {
        // Both result panels use UIDepth order 15, and the defeat panel has no stars.
        gc.VictoryPanel = Ui("VictoryPanel", ui, typeof(Image), typeof(UIDepth));
        gc.VictoryPanel.GetComponent<UIDepth>().order = 15;
        Transform v = gc.VictoryPanel.transform;
        gc.victory_team1ScoreText = Text("VictoryTeam1Score", v, "");
        gc.victory_team2ScoreText = Text("VictoryTeam2Score", v, "");
        gc.victory_team1Fishes = Fishes("VictoryTeam1Fishes", v);
        gc.victory_team2Fishes = Fishes("VictoryTeam2Fishes", v);
        gc.victory_Back2MapBtn = Button("VictoryBack2MapBtn", v, 760f, 200f);
        gc.victory_ContinueBtn = Button("VictoryContinueBtn", v, 1160f, 200f);
        gc.Stars = Icons("VictoryStar", v, 3);
        gc.endResultText = Text("EndResult", v, "");

        gc.DefeatPanel = Ui("DefeatPanel", ui, typeof(Image), typeof(UIDepth));
        gc.DefeatPanel.GetComponent<UIDepth>().order = 15;
        Transform d = gc.DefeatPanel.transform;
        gc.defeat_team1ScoreText = Text("DefeatTeam1Score", d, "");
        gc.defeat_team2ScoreText = Text("DefeatTeam2Score", d, "");
        gc.defeat_team1Fishes = Fishes("DefeatTeam1Fishes", d);
        gc.defeat_team2Fishes = Fishes("DefeatTeam2Fishes", d);
        gc.defeat_Back2MapBtn = Button("DefeatBack2MapBtn", d, 760f, 200f);
        gc.defeat_ContinueBtn = Button("DefeatContinueBtn", d, 1160f, 200f);
    }

    /// <summary>
    /// Three fish icons, Fish0 to Fish2, all off.
    /// </summary>
    static Transform Fishes(string name, Transform parent)
    {
        Transform fishes = Ui(name, parent).transform;
        Icons("Fish", fishes, 3);
        return fishes;
    }
}
