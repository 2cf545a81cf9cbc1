/*
 * Drives battle levels end to end through the test host. Each test builds a save and starts a
 * level scene, through Level or by clicking through the Map scene. It then advances frames with
 * Wait, Run script lines or WaitUntil, and checks UI text, active objects, GameController state
 * and the stored save. The helpers share static state with the game: GameController.instance, its
 * static team scores, PlayerPrefs, Home.userData and Map.battleOrder, so tests set scores before
 * starting a level to let one score decide the match. A reload shows up as GameController.instance
 * turning into a new object.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestEnvironment;

// Jobs 7, 9-11, 13 and 16: battles through the start's level scenes, and the rules behind them.
public class BattleTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so Reset runs once before each test. A test that
    /// starts a second level calls Reset again itself.
    /// </summary>
    public BattleTests()
    {
        Reset();
    }

    /// <summary>
    /// Read anew on each use because a level reload gives a new instance. Tests keep the old
    /// reference and wait for it to differ.
    /// </summary>
    static GameController Gc
    {
        get { return GameController.instance; }
    }

    // Starts level N on a save of that progress whose first `count` penguins (reviving in 3 s) are
    // in the battle order; the battle guides count as done unless asked for.
    static Host Level(int level, int count, bool guides = false)
    {
        UserData save = NewSave(level);
        // The water test reads this as a revive countdown of "3", then "2" after 1.1 s.
        save.penguins[0].reliveTime = 3;
        for (int i = 1; i < count; i++)
        {
            save.penguins.Add(new PenguinData(3, i, -1));
        }
        UserDataManager.CreateUserData();
        UserDataManager.SaveUserData(save);
        foreach (string guide in new[] { "newBieGuideBattle", "newBieGuideBattle1", "newBieGuideBattle2" })
        {
            PlayerPrefs.SetInt(guide, guides ? 0 : 1);
        }
        Map.Reset();
        // Fills the battle order from slot 0 with the first count penguins of the very list that
        // was just saved.
        save.penguins.CopyTo(0, Map.battleOrder, 0, count);
        // Home.userData is the same object that was saved, so the star test reads its results
        // straight from it.
        Home.userData = save;
        return Start("Level" + level);
    }

    /// <summary>
    /// Executes each script line in order and discards the output. Returning the host lets a Start
    /// call and its script chain in one expression.
    /// </summary>
    static Host Run(Host host, params string[] lines)
    {
        foreach (string line in lines)
        {
            host.Execute(line, TextWriter.Null);
        }
        return host;
    }

    /// <summary>
    /// Runs at most seconds × 60 frames and stops as soon as done holds, so 1 s allows 60 frames.
    /// The final assert makes a timeout fail the test instead of falling through.
    /// </summary>
    static void WaitUntil(Host host, Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 60f && !done(); i++)
        {
            host.Frame();
        }
        Assert.True(done());
    }

    /// <summary>
    /// First throws when no penguin is under player control.
    /// </summary>
    static PlayerController Controlled()
    {
        return Gc.totalPlayers.First(p => p.playerControl);
    }

    static int[] Teams()
    {
        // Team numbers for sides 1 and 2, in that order. The setup test expects {3, 2} on level 3
        // and {1, 0} on level 2.
        return new[] { Gc.GetMyTeamNum(1), Gc.GetMyTeamNum(2) };
    }

    // Puts the loose fish at rest at a point.
    static void Drop(Vector3 at)
    {
        // Gc.fish stays null for about the first second of a level, so callers wait at least 1.5 s
        // before dropping it.
        Gc.fish.position = at;
        Gc.fish.velocity = Vector3.zero;
    }

    static Vector3 Above(string king)
    {
        // Three units above the named king, so the dropped fish falls onto it. In these tests a
        // score follows within a second.
        return GameObject.Find(king).transform.position + Vector3.up * 3f;
    }

    static int Shown(string fishes)
    {
        // Enumerating a Transform yields only its direct children, so this counts the active ones
        // among them and ignores grandchildren.
        return GameObject.Find(fishes).transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);
    }

    [Fact]
    public void BattleSetupSpawnsToTheLimitsThrowsTheFishAndRunsTheGuides()
    {
        // Level 3 progress plus two more penguins gives three cards to fill the three slots before
        // the start button is clicked.
        UserData save = NewSave(3);
        save.penguins.Add(new PenguinData(25, 1, -1));
        save.penguins.Add(new PenguinData(30, 2, -1));
        Host host = Run(Start("Map", save), "wait 1.5", "click 3", "drag Card0 Slot0", "drag Card1 Slot1", "drag Card2 Slot2", "click StartGameBtn");
        WaitUntil(host, () => SceneManager.GetActiveScene().name == "Level3", 4f);

        // Three status cards per side, matching the three penguins placed.
        Assert.Equal(new[] { 3, 3 }, new[] { Gc.team1PlayerStatusList.Count, Gc.team2PlayerStatusList.Count });
        Assert.Equal(new[] { 3, 2 }, Teams());
        Assert.Equal(new[] { "40kg", "40kg" }, new[] { Text("Team1Score"), Text("Team2Score") });
        // The fish appears between 0.9 s and 1.1 s after the scene becomes active, and by then the
        // timer shows 9:59.
        host.Wait(0.9f);
        Assert.Null(Gc.fish);
        host.Wait(0.2f);
        Assert.NotNull(Gc.fish);
        Assert.Equal("9:59", Text("RemainTime"));

        // A second level in the same test needs the shared state cleared again.
        Reset();
        host = Level(1, 1, true);
        // With the battle guides not done, level 1 shows the guide, keeps the top panel hidden and
        // has no fish even after 2 s.
        host.Wait(2f);
        Assert.True(Active("LevelGuide"));
        Assert.False(Active("TopPanel"));
        Assert.Null(Gc.fish);

        Reset();
        Level(2, 2, true);
        // Two penguins on level 2 give team numbers 1 and 0.
        Assert.Equal(new[] { 1, 0 }, Teams());
    }

    [Fact]
    public void APenguinCarriesTheFishToTheKingRoundsReloadAndWaterTakesFishAndPenguins()
    {
        Host host = Level(2, 2, true);
        host.Wait(3f);
        PlayerController pc = Controlled();
        // The fish lies 4 units from the penguin along -z, the way "move 0 -1" walks.
        Drop(pc.transform.position + new Vector3(0f, 0.5f, -4f));
        Run(host, "move 0 -1");
        WaitUntil(host, () => pc.hasFish, 1f);
        // Picking the fish up parents it to the penguin's transform.
        Assert.Same(pc.transform, Gc.fish.transform.parent);
        // team1Score counts this goal, while the Team2Score label rises from 40kg to 60kg and
        // Team2King plays its eat effect.
        WaitUntil(host, () => GameController.team1Score == 1, 10f);
        Run(host, "move 0 0");
        Assert.Equal(new[] { "40kg", "60kg" }, new[] { Text("Team1Score"), Text("Team2Score") });
        Assert.True(Active("Team2King/EatFishFx"));

        // During level 2's guide no ad is asked for: the fade reloads the level.
        host.Wait(1f);
        Assert.False(Active("Loading"));
        GameController round1 = Gc;
        // The reload shows as a new GameController, and the 60kg label carries across it.
        WaitUntil(host, () => Gc != round1, 6f);
        Assert.Equal("60kg", Text("Team2Score"));

        // Afterwards the ad stand-in answers at once and its answer reloads the level.
        host.Wait(1.5f);
        // team1Score is already 1, so this drop brings it to 2, and Loading shows 0.6 s later
        // before the level reloads.
        Drop(Above("Team2King"));
        WaitUntil(host, () => GameController.team1Score == 2, 1f);
        host.Wait(0.6f);
        Assert.True(Active("Loading"));
        GameController round2 = Gc;
        WaitUntil(host, () => Gc != round2, 4f);

        host.Wait(1.5f);
        Rigidbody fish = Gc.fish;
        // A fish dropped at z 45 gets replaced: within a second Gc.fish is a different, non-null
        // object.
        Drop(new Vector3(0f, 1f, 45f));
        WaitUntil(host, () => Gc.fish != fish, 1f);
        Assert.NotNull(Gc.fish);

        pc = Controlled();
        PlayerStatus card = pc.playerStatus;
        // Moved to x 45, the penguin is destroyed within a second and then compares equal to null.
        pc.transform.position = new Vector3(45f, 0f, 0f);
        WaitUntil(host, () => pc == null, 1f);
        // The card then goes Offline and shows the countdown from 3, which reads 2 after 1.1 s.
        // The card is back Online with a player within 2.5 s more.
        UnityEngine.UI.Text countdown = card.transform.Find("root/Revive/PlayerRevivetime").GetComponent<UnityEngine.UI.Text>();
        Assert.Equal(BattleState.Offline, card.currentBattleState);
        Assert.True(countdown.transform.parent.gameObject.activeSelf);
        Assert.Equal("3", countdown.text);
        host.Wait(1.1f);
        Assert.Equal("2", countdown.text);
        WaitUntil(host, () => card.currentBattleState == BattleState.Online, 2.5f);
        Assert.Contains(Gc.totalPlayers, p => p.playerStatus == card);
    }

    [Fact]
    public void WinningAwardsOnceLosingShowsDefeatAndTheMenuPausesAndLeaves()
    {
        // Side 1 already has two goals, so the single drop below wins the match.
        GameController.team1Score = 2;
        Host host = Level(3, 3);
        host.Wait(1.5f);
        Drop(Above("Team2King"));
        host.Wait(1f);
        Assert.True(Active("VictoryPanel"));
        // The victory panel shows 0 fish for side 1 and 3 for side 2, with 40kg and 100kg.
        Assert.Equal(new[] { 0, 3 }, new[] { Shown("VictoryTeam1Fishes"), Shown("VictoryTeam2Fishes") });
        Assert.Equal(new[] { "40kg", "100kg" }, new[] { Text("VictoryTeam1Score"), Text("VictoryTeam2Score") });
        UserData saved = UserDataManager.GetUserData();
        // The save moves on to level 4, holds 3 stars at index 2 for level 3, and has a fourth
        // penguin, award 2 and hat 3 beside hat 0.
        Assert.Equal(new[] { 4, 3, 4 }, new[] { saved.currentLevel, saved.starsData[2], saved.penguins.Count });
        Assert.Equal(new[] { 2 }, saved.awardsData);
        Assert.Equal(new[] { 0, 3 }, saved.hatsData);

        Run(host, "click VictoryContinueBtn");
        GameController.team1Score = 2;
        host.Wait(1.5f);
        Drop(Above("Team2King"));
        host.Wait(1f);
        saved = UserDataManager.GetUserData();
        // Winning level 3 again adds no penguin, award or hat, so the counts stay 4, 1 and 2.
        Assert.Equal(new[] { 4, 1, 2 }, new[] { saved.penguins.Count, saved.awardsData.Count, saved.hatsData.Count });

        Run(host, "click VictoryContinueBtn");
        GameController.team2Score = 2;
        host.Wait(1.5f);
        Drop(Above("Team1King"));
        host.Wait(1f);
        Assert.True(Active("DefeatPanel"));
        Assert.False(Active("VictoryPanel"));

        // The in-battle menu pauses with timeScale 0, and Continue restores 1 and hides it.
        Run(host, "click DefeatContinueBtn", "wait 1.5", "click Btn_Menu", "wait 1.1");
        Assert.True(Active("MenuPanel"));
        Assert.Equal(0f, Time.timeScale);
        Run(host, "click ContinueBtn", "wait 1.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Active("MenuPanel"));
        // Continue clicked only 0.5 s after opening the menu still resumes and hides it.
        Run(host, "click Btn_Menu", "wait 0.5", "click ContinueBtn", "wait 1.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Active("MenuPanel"));
        Run(host, "click Btn_Menu", "wait 1.1", "click CloseMenuBtn", "wait 1.1", "click Btn_Menu", "wait 1.1", "click SettingBtn");
        Assert.True(Active("SettingPanel"));
        // Replay loads a fresh Level3, which shows as a new GameController.
        Run(host, "click SettingCloseBtn", "wait 1.6", "click Btn_Menu", "wait 1.1", "click ReplayBtn");
        GameController before = Gc;
        WaitUntil(host, () => Gc != before, 4f);
        Assert.Equal("Level3", SceneManager.GetActiveScene().name);

        // Quitting to the Map leaves newBieGuideBattle at 1 even after it was set to 0 here.
        PlayerPrefs.SetInt("newBieGuideBattle", 0);
        Run(host, "wait 1.5", "click Btn_Menu", "wait 1.1", "click QuitBtn", "wait 4");
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerPrefs.GetInt("newBieGuideBattle"));
    }

    [Fact]
    public void WindWarnsThenPushesPenguinsOutsideTheShelterAndStops()
    {
        Host host = Level(4, 2);
        host.Wait(1.1f);
        // There is no warning 1.1 s in, and it appears within the next 5 s.
        Assert.False(Active("WindTips"));
        WaitUntil(host, () => Active("WindTips"), 5f);
        WindDirection wind = Gc.nextWindDirection;
        // Left and right winds use the SafeAreaLR shelter, up and down winds use SafeAreaTD. Left
        // or down winds open its left_down zone, the others its right_up zone.
        bool across = wind == WindDirection.left || wind == WindDirection.right;
        WindSafeArea shelter = GameObject.Find(across ? "SafeAreaLR" : "SafeAreaTD").GetComponent<WindSafeArea>();
        GameObject zone = wind == WindDirection.left || wind == WindDirection.down ? shelter.left_down_SafeZone : shelter.right_up_SafeZone;
        Assert.True(zone.activeSelf);
        PlayerController pc = Controlled();
        pc.transform.position = zone.transform.position;
        // The wind does not blow for 2 s after the warning, then starts within another second.
        host.Wait(2f);
        Assert.Equal(WindDirection.none, Gc.currentWindDirection);

        host.Wait(1f);
        Assert.Equal(wind, Gc.currentWindDirection);
        // Inside the zone the penguin counts as sheltered, the arrow stays hidden, and half a
        // second later its position is unchanged.
        Assert.True(pc.inWindSafeArea);
        Assert.False(Active("ArrowWindZone"));
        host.Wait(0.5f);
        Assert.Equal(zone.transform.position, pc.transform.position);

        // From (0, 0, -20), outside the zone, the wind must carry the penguin more than one unit
        // along its push in 0.5 s.
        Vector3 outside = new Vector3(0f, 0f, -20f);
        pc.transform.position = outside;
        host.Wait(0.5f);
        // Up pushes +z, down -z, left -x and right +x. Any other value gives zero, so the dot
        // check would fail.
        Vector3 push = wind == WindDirection.up ? Vector3.forward : wind == WindDirection.down ? Vector3.back : across ? (wind == WindDirection.left ? Vector3.left : Vector3.right) : Vector3.zero;
        Assert.True(Vector3.Dot(pc.transform.position - outside, push) > 1f);
        Assert.True(Active("ArrowWindZone"));
        // The pointer's z angle must match the signed angle toward the shelter within 2 degrees,
        // modulo 360. For example, shown 350 and angle -10 give Repeat(540, 360) = 180, which is
        // inside 178 to 182.
        float angle = GameController.getSignAngle(shelter.transform.position - pc.transform.position);
        float shown = Host.Find("ArrowWindZone/Pointer", true).transform.localEulerAngles.z;
        Assert.InRange(Mathf.Repeat(shown - angle + 180f, 360f), 178f, 182f);
        // With no shelter along the wind, the arrow hides.
        shelter.direction = across ? SafeAreaDirection.top_down : SafeAreaDirection.left_right;
        host.Frame();
        Assert.False(Active("ArrowWindZone"));

        // Another 2.5 s later the wind has stopped, the warning is hidden and the zone is closed.
        host.Wait(2.5f);
        Assert.Equal(WindDirection.none, Gc.currentWindDirection);
        Assert.False(Active("WindTips"));
        Assert.False(zone.activeSelf);
    }

    [Fact]
    public void CollectionStarsSnowAreasAndSnowPilesReactToPenguins()
    {
        Host host = Level(1, 1);
        host.Wait(1f);
        PlayerController pc = Controlled();
        Run(host, "move 0 -1");
        // Walking down for up to 6 s collects three objects, recorded in order as ids 0, 1 and 2.
        WaitUntil(host, () => Gc.collectionNum == 3, 6f);
        Run(host, "move 0 0");
        Assert.Equal(new[] { 0, 1, 2 }, Gc.collectionObjectIdList);

        // From (-22, 0, -20), walking left for 1 s enters a snow area: the walking effect is on
        // and no SnowPile object is found. Walking right for 1.2 s leaves it.
        pc.transform.position = new Vector3(-22f, 0f, -20f);
        Run(host, "move -1 0", "wait 1");
        Assert.True(pc.inSnowArea);
        Assert.True(pc.snowWalkFx.activeSelf);
        Assert.Null(GameObject.Find("SnowPile"));
        Run(host, "move 1 0", "wait 1.2", "move 0 0");
        Assert.False(pc.inSnowArea);
    }

    [Fact]
    public void AnalyticsLogLevelsStarsAndPenguins()
    {
        // A level 1 run from the Map with one penguin that walks down must log every line below.
        // Contains checks that each line is present, not their order.
        Host host = Run(Start("Map", NewSave(1)), "wait 1.5", "click 1", "drag Card0 Slot0", "click StartGameBtn", "wait 4.5", "move 0 -1", "wait 5.5", "move 0 0");
        foreach (string line in new[] { "StartLevel Level1", "Event 102", "FinishLevel Level1", "SetUserLevel 2", "Event 106 totalPenguinsCount=2", "Event 105 totalStarCount=3" })
        {
            Assert.Contains("[Umeng] " + line, Umeng.GA.log);
        }

        // Side 2 is one goal from winning, so dropping the fish on Team1King loses level 2 and
        // logs FailLevel.
        GameController.team2Score = 2;
        host = Level(2, 1);
        host.Wait(1.5f);
        Drop(Above("Team1King"));
        host.Wait(1f);
        Assert.Contains("[Umeng] FailLevel Level2", Umeng.GA.log);
    }

    // The stars of each target type: the thresholds are nested, and the best result is kept.
    [Fact]
    public void StarRulesNestTheirThresholdsAndKeepTheBest()
    {
        Level(3, 3);
        int Stars(GameTargetType type, int one, int two, int three)
        {
            // Each call replaces the target thresholds, reruns the star check and reads level 3's
            // stars at index 2 from Home.userData.
            Gc.levelData.target = new GameTargetData(type, one, two, three);
            Gc.CheckTargetAwards();
            return Home.userData.starsData[2];
        }
        // With thresholds 80, 60 and 40, both one and two side-2 goals give 2 stars.
        GameController.team2Score = 1;
        Assert.Equal(2, Stars(GameTargetType.limitWeight, 80, 60, 40));
        GameController.team2Score = 2;
        Assert.Equal(2, Stars(GameTargetType.limitWeight, 80, 60, 40));
        // For limitTime, (0, -1, 0) and (-1, 0, 0) each give 1 star, while (2, 1, 0) gives 3.
        Assert.Equal(1, Stars(GameTargetType.limitTime, 0, -1, 0));
        Assert.Equal(1, Stars(GameTargetType.limitTime, -1, 0, 0));
        Assert.Equal(3, Stars(GameTargetType.limitTime, 2, 1, 0));
        // For limitPlayerNum, both (4, 3, 2) and (3, 2, 1) give 2 stars.
        Assert.Equal(2, Stars(GameTargetType.limitPlayerNum, 4, 3, 2));
        Assert.Equal(2, Stars(GameTargetType.limitPlayerNum, 3, 2, 1));
        Gc.collectionNum = 1;
        Assert.Equal(1, Stars(GameTargetType.collection, 1, 2, 3));
        // The stored save agrees with the last result, 1.
        Assert.Equal(1, UserDataManager.GetUserData().starsData[2]);
    }

    [Fact]
    public void AwardsGiveHatIdsAndFurnitureIdsOnlyOnce()
    {
        Level(3, 1);
        // The target carries furniture 5 and hat 7, and the level award is hat 7 again.
        Gc.levelData.target = new GameTargetData(GameTargetType.limitWeight, 80, 60, 40, new AwardsData(AwardType.Furniture_5), new AwardsData(AwardType.Hat_7));
        Gc.levelData.award = new AwardsData(AwardType.Hat_7);
        Gc.CheckTargetAwards();
        // With these flags cleared and the awards checked twice plus the level award, the save
        // still ends with furniture 5 once and hat 7 once beside hat 0.
        PlayerPrefs.SetInt("3_TargetAwards_3Stars", 0);
        PlayerPrefs.SetInt("3_TargetAwards_2Stars", 0);
        Gc.CheckTargetAwards();
        Gc.GetGameAwards();
        UserData saved = UserDataManager.GetUserData();
        Assert.Equal(new[] { 5 }, saved.awardsData);
        Assert.Equal(new[] { 0, 7 }, saved.hatsData);
        // Both Home flags, for a new hat and for new furniture, end up set.
        Assert.True(Home.newHat && Home.newFurniture);
    }

    // The revive countdown runs faster once a team of three or more has nobody waiting or playing.
    [Fact]
    public void ReliveSpeedRisesWhenAWholeTeamIsOut()
    {
        Level(3, 3);
        var ours = Gc.team1PlayerStatusList;
        var theirs = Gc.team2PlayerStatusList;
        // The speed is 1 while players are about and 1.5 once every card on both sides is Offline.
        // It drops back to 1 for side 1 once only two cards remain there.
        Assert.Equal(new[] { 1f, 1f }, new[] { ours[0].getReliveSpeed(1), theirs[0].getReliveSpeed(2) });
        ours.Concat(theirs).ToList().ForEach(s => s.currentBattleState = BattleState.Offline);
        Assert.Equal(new[] { 1.5f, 1.5f }, new[] { ours[0].getReliveSpeed(1), theirs[0].getReliveSpeed(2) });
        ours.RemoveAt(0);
        Assert.Equal(1f, ours[0].getReliveSpeed(1));

        // A card without penguin data still goes online.
        ours[0].data = null;
        ours[0].SetOnline();
        Assert.Equal(BattleState.Online, ours[0].currentBattleState);
    }

    // A tie at time up turns the timer into "OverTime", and the next score ends the match.
    [Fact]
    public void ATieAtTimeUpGoesToOvertimeAndTheNextScoreWins()
    {
        // Both sides have one goal, so time running out is a tie.
        GameController.team1Score = GameController.team2Score = 1;
        Host host = Level(3, 3);
        host.Wait(1.1f);
        // GetField returns null if no such private static field exists, and SetValue then throws
        // NullReferenceException.
        typeof(GameController).GetField("currentTotalTimer", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0f);
        host.Wait(0.1f);
        Assert.Equal("OverTime", Text("RemainTime"));
        // One goal for side 1 ends the overtime, and the victory panel shows within 0.6 s.
        Gc.AddScore(1);
        host.Wait(0.6f);
        Assert.True(Active("VictoryPanel"));
    }
}
