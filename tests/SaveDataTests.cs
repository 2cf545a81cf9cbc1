/*
 * Checks the level table and the player save, which are written to and read back from JSON files
 * under the persistent path through UserDataManager. Creating the level table, reading a missing
 * table, creating a new save and saving over no file are each tested for what they write and what
 * they leave in PlayerPrefs.
 */
using System.IO;
using System.Linq;
using TelriNex.Manager;
using UnityEngine;
using Xunit;

// Jobs 1 and 2: the level table and the save, through levelData.json and userData.json.
public class SaveDataTests
{
    public SaveDataTests()
    {
        TestEnvironment.Reset();
    }

    [Fact]
    public void LevelTableIsWrittenAndReadBack()
    {
        UserDataManager.CreateMapData();
        MapData mapData = UserDataManager.GetMapData();

        Assert.Equal(Enumerable.Range(1, 23), mapData.AllLevelData.Select(l => l.level));
        LevelData level3 = mapData.AllLevelData[2];
        // Level 3 allows 3 own penguins and 2 enemies.
        Assert.Equal((3, 2, 3), (level3.selfNumLimit, level3.enemyNumLimit, level3.maxScore));
        Assert.Equal(GameTargetType.limitWeight, level3.target.targetType);
        Assert.Equal((80, 60, 40), (level3.target.level1_value, level3.target.level2_value, level3.target.level3_value));
        Assert.Equal(AwardType.Level_3, level3.target.awardData_3stars.type);
        Assert.Equal(AwardType.Hat_3, level3.target.awardData_2stars.type);
        Assert.Equal(AwardType.Penguin_0, level3.award.type);
        Assert.Equal(new[] { 2, 1, 3 }, level3.enemyPenguins.Select(p => p.hatIndex));
        Assert.Equal(0.5, level3.attackIntention, 3);
        Assert.Equal(0.2, level3.missingFishProbality, 3);
        // Only levels 4 to 8 have wind.
        Assert.Equal(Enumerable.Range(4, 5), mapData.AllLevelData.Where(l => l.hasWind).Select(l => l.level));
        // Level 1 grants no 2-star award: the null survives the round trip.
        Assert.Null(mapData.AllLevelData[0].target.awardData_2stars);
        Assert.Equal(GameTargetType.collection, mapData.AllLevelData[0].target.targetType);
    }

    [Fact]
    public void MissingLevelFileIsCreatedOnRead()
    {
        // No create call comes first, so reading alone must write the file.
        MapData mapData = UserDataManager.GetMapData();

        Assert.Equal(23, mapData.AllLevelData.Count);
        Assert.True(File.Exists(FileManager.PersistentFilePath(UserDataManager.MapDataFile)));
    }

    [Fact]
    public void NewSaveHasOnePenguinEmptyStarsAndWipesPlayerPrefs()
    {
        PlayerPrefs.SetInt("mapNewBieGuide", 1);

        UserDataManager.CreateUserData();
        UserData userData = UserDataManager.GetUserData();

        // Creating a save deletes the stored guide flag.
        Assert.False(PlayerPrefs.HasKey("mapNewBieGuide"));
        Assert.Equal(1, userData.currentLevel);
        PenguinData penguin = Assert.Single(userData.penguins);
        Assert.Equal((20, 0, -1, 1), (penguin.reliveTime, penguin.type, penguin.hatIndex, penguin.attackType));
        // There is one zero star count for each of the 23 levels.
        Assert.Equal(new int[23], userData.starsData);
        // A new save already owns hat 0.
        Assert.Equal(new[] { 0 }, userData.hatsData);
        Assert.Empty(userData.awardsData);
    }

    [Fact]
    public void SavedChangesAreReadBack()
    {
        UserData userData = UserDataManager.CreateUserData();
        userData.currentLevel = 5;
        userData.starsData[2] = 3;
        userData.penguins.Add(new PenguinData(25, 1, 4, 2));
        userData.hatsData.Add(3);
        userData.awardsData.Add(2);

        UserDataManager.SaveUserData(userData);
        UserData read = UserDataManager.GetUserData();

        Assert.Equal(5, read.currentLevel);
        Assert.Equal(3, read.starsData[2]);
        Assert.Equal(new[] { 0, 3 }, read.hatsData);
        Assert.Equal(new[] { 2 }, read.awardsData);
        Assert.Equal((25, 1, 4, 2), (read.penguins[1].reliveTime, read.penguins[1].type, read.penguins[1].hatIndex, read.penguins[1].attackType));
    }

    [Fact]
    public void SavingWithoutAFileWritesTheDataAndKeepsPlayerPrefs()
    {
        PlayerPrefs.SetInt("mapNewBieGuide", 1);
        UserData userData = new UserData();
        // Init fills a fresh UserData in memory without writing a file or touching PlayerPrefs.
        userData.Init();
        userData.currentLevel = 9;

        UserDataManager.SaveUserData(userData);

        Assert.Equal(9, UserDataManager.GetUserData().currentLevel);
        // Unlike CreateUserData, saving leaves PlayerPrefs as they were.
        Assert.True(PlayerPrefs.HasKey("mapNewBieGuide"));
    }
}
