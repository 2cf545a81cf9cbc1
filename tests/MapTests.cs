/*
 * Drives the Map scene: unlocked levels, star totals, tips, the level panel opened by clicking a
 * level, and the drag-and-drop battle order that leads into a battle. Static flags on Home are set
 * before Start because the map reads them when it loads. Each test resets first, while restarts
 * within a test keep the save and PlayerPrefs, which lets the tests check things that show only
 * once.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestEnvironment;

// Jobs 4-6: the map, the level panel and the battle order, through the start's Map scene.
public class MapTests
{
    public MapTests()
    {
        Reset();
    }

    [Fact]
    public void MapShowsProgressStarsAndTheUnlockPanel()
    {
        Home.newPenguin = true;
        Home.newPenguinType = 1;
        // Stars 3, 2 and 1 on the first three levels make 6 of 69, which is 23 levels × 3.
        Host host = Start("Map", NewSave(5, 3, 2, 1));
        host.Wait(1.5f);

        Assert.True(Active("5"));
        Assert.False(Active("6"));
        Assert.True(Active("4-5"));
        Assert.False(Active("5-6"));
        Assert.False(Active("Clan2Edge"));
        Assert.True(Active("Clan3Edge"));
        Assert.Equal("6/69", Text("TotalStarNum"));
        Assert.True(Active("Tips"));
        Assert.True(Active("NewPenguinTips"));
        Assert.False(Active("NewHatTips"));
        Assert.True(Active("UnlockPanel/UnlockPenguin1"));
        Assert.False(Active("BeatTheGame"));

        host.Execute("click BackBtn", System.IO.TextWriter.Null);
        // Back loads Home2, and the scene change needs several seconds.
        host.Wait(4f);
        Assert.Equal("Home2", SceneManager.GetActiveScene().name);
    }

    // The new-hat tip shows on the first map visit after a won hat, not again after going home.
    [Fact]
    public void NewHatTipShowsOnceAfterAWonHat()
    {
        Home.newHat = true;
        Host host = Start("Map", NewSave(5));
        host.Wait(1.5f);
        Assert.True(Active("NewHatTips"));
        foreach (string line in new[] { "click BackBtn", "wait 6", "click MapBtn", "wait 4" })
        {
            host.Execute(line, System.IO.TextWriter.Null);
        }
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        Assert.False(Active("NewHatTips"));
    }

    [Fact]
    public void FreshSaveOpensLevelOneOnlyAndTheBannerShowsOnce()
    {
        Host host = Start("Map");
        Assert.True(Active("1"));
        Assert.False(Active("2"));
        Assert.Equal("0/69", Text("TotalStarNum"));
        Assert.False(Active("Tips"));

        // Reset clears the first save, so the banner run starts from a clean state.
        Reset();
        Start("Map", NewSave(24));
        Assert.True(Active("BeatTheGame"));
        Start("Map");
        // Restarting with the save kept hides the banner, so it is shown only once.
        Assert.False(Active("BeatTheGame"));
    }

    [Fact]
    public void LevelPanelShowsClanRulesStarsAndRewards()
    {
        Host host = Start("Map", NewSave(5, 0, 0, 1));
        host.Wait(1.5f);

        host.Execute("click 3", System.IO.TextWriter.Null);
        Assert.True(Active("SelectActorPanel"));
        Assert.Equal("部落1-3", Text("ClanText"));
        // The rules come from level 3's weight limits of 80, 60 and 40.
        Assert.Equal(new[] { "我们的国王体重不超过 80kg", "我们的国王体重不超过 60kg", "我们的国王体重不超过 40kg" },
            new[] { Text("Rule0"), Text("Rule1"), Text("Rule2") });
        // Level 3 has one star in this save, so only the first star image is on.
        Assert.Equal(new[] { true, false, false }, Enumerable.Range(0, 3).Select(i => Host.Find("Star" + i, true).GetComponent<Image>().enabled));
        Assert.True(Active("2StarsRewards"));
        Assert.True(Active("HatPos/Hat3"));
        Assert.True(Active("3StarsRewards"));
        host.Wait(2f);
        // The guide appears two seconds after the panel opens and records itself in PlayerPrefs,
        // so the next visit, which keeps prefs, skips it.
        Assert.True(Active("MapGuide"));
        Assert.Equal(1, PlayerPrefs.GetInt("mapNewBieGuide"));

        Start("Map");
        host.Wait(1.5f);
        host.Execute("click 3", System.IO.TextWriter.Null);
        host.Wait(2f);
        Assert.False(Active("MapGuide"));
    }

    [Fact]
    public void ClanNumberingRestartsEveryFiveLevelsFromLevelFour()
    {
        Host host = Start("Map", NewSave(23));
        host.Wait(1.5f);
        // Levels 1 to 3 make clan 1. From level 4 the clan is (L−4)/5+2 and the place in it is
        // (L−4)%5+1, so level 8 is 2-5 and level 23 is 5-5.
        foreach ((string level, string clan) in new[] { ("3", "部落1-3"), ("4", "部落2-1"), ("8", "部落2-5"), ("9", "部落3-1"), ("23", "部落5-5") })
        {
            host.Execute("click " + level, System.IO.TextWriter.Null);
            Assert.Equal(clan, Text("ClanText"));
        }
    }

    [Fact]
    public void BattleOrderTakesDropsAutoSelectsAndStarts()
    {
        UserData save = NewSave(3);
        save.penguins.Add(new PenguinData(25, 1, -1));
        save.penguins.Add(new PenguinData(30, 2, -1));
        Host host = Start("Map", save);
        host.Wait(1.5f);
        host.Execute("click 3", System.IO.TextWriter.Null);
        PenguinData first = Home.userData.penguins[0];

        host.Execute("drag Card0 Slot0", System.IO.TextWriter.Null);
        // The slot holds the same PenguinData object as the save, not a copy.
        Assert.Same(first, Map.battleOrder[0]);
        // A card that is already placed moves, and its old slot is cleared.
        host.Execute("drag Card0 Slot2", System.IO.TextWriter.Null);
        Assert.Null(Map.battleOrder[0]);
        Assert.Same(first, Map.battleOrder[2]);
        host.Execute("drag Slot2 none", System.IO.TextWriter.Null);
        Assert.All(Map.battleOrder, Assert.Null);

        host.Execute("click StartGameBtn", System.IO.TextWriter.Null);
        // Starting with no penguins placed asks for confirmation first.
        Assert.True(Active("ConfirmPanel"));
        host.Execute("click ConfirmBtn", System.IO.TextWriter.Null);
        host.Wait(1.5f);
        // Confirming fills three distinct penguins, which is level 3's own-penguin limit.
        Assert.Equal(3, Map.battleOrder.Count(p => p != null));
        Assert.Equal(3, Map.battleOrder.Where(p => p != null).Distinct().Count());

        host.Execute("click StartGameBtn", System.IO.TextWriter.Null);
        host.Wait(4f);
        Assert.Equal("Level3", SceneManager.GetActiveScene().name);
        Assert.Contains(Umeng.GA.log, line => line.Contains("StartLevel") && line.Contains("3"));
    }

    [Fact]
    public void DroppingOnAFullSlotReplacesItAndClearsOnlyTheSamePenguin()
    {
        UserData save = NewSave(3);
        save.penguins.Add(new PenguinData(25, 1, -1));
        Host host = Start("Map", save);
        host.Wait(1.5f);
        host.Execute("click 3", System.IO.TextWriter.Null);
        PenguinData first = Home.userData.penguins[0], second = Home.userData.penguins[1];

        host.Execute("drag Card0 Slot0", System.IO.TextWriter.Null);
        host.Execute("drag Card1 Slot1", System.IO.TextWriter.Null);
        // Dropping the first card on the full slot 1 evicts the second penguin entirely and also
        // clears the first penguin's old slot 0, leaving the five slots as shown.
        host.Execute("drag Card0 Slot1", System.IO.TextWriter.Null);

        Assert.Equal(new[] { null, first, null, null, null }, Map.battleOrder);
        Assert.DoesNotContain(second, Map.battleOrder);
    }

    [Fact]
    public void AttackStylePickerSavesTheStyle()
    {
        Host host = Start("Map", NewSave(1));
        host.Wait(1.5f);
        host.Execute("click 1", System.IO.TextWriter.Null);

        host.Execute("click Card0/TypeBtn", System.IO.TextWriter.Null);
        Assert.True(Active("TypeChoice"));
        host.Execute("click CrazyBtn", System.IO.TextWriter.Null);

        // The crazy style is saved as attack type 2 straight away.
        Assert.Equal(2, UserDataManager.GetUserData().penguins[0].attackType);
    }
}
