/*
 * Holds the definitions of the game's 23 levels, built in code and kept both as LevelData objects
 * and as a LitJson tree. Init empties the list, replaces the "levelDatas" entry and then calls the
 * AddLevel methods in order from 1 to 23. Each of those methods fills one LevelData, stores a JSON
 * copy of it under "levelDatas" and appends the object to AllLevelData. ToJsonString turns the
 * whole tree into text, and the indexer finds a level by its level number. Init has to run before
 * either of them, or the list they read is still empty.
 */
using System.Collections.Generic;
using LitJson;
using System.Linq;
using UnityEngine;


public class MapData
{

    /// <summary>
    /// Holds the live LevelData objects in the order Init adds them, so position 0 holds level 1.
    /// The indexer searches this list by level number, not by position.
    /// </summary>
    public List<LevelData> AllLevelData = new List<LevelData>();

    /// <summary>
    /// JSON mirror of the levels. Its "levelDatas" entry gets one element per AddLevel call, and it
    /// is what ToJsonString serializes.
    /// </summary>
    JsonData jd = new JsonData();

    public MapData()
    {
    }

    public void Init()
    {
        // Clearing the list and giving "levelDatas" a new value first means a second Init rebuilds
        // the 23 levels instead of appending a second copy of each.
        AllLevelData.Clear();
        jd["levelDatas"] = new JsonData();

        // The call order fixes the order of both AllLevelData and the JSON array, which therefore
        // follow level numbers 1 through 23.
        AddLevel1Data();
        AddLevel2Data();
        AddLevel3Data();
        AddLevel4Data();
        AddLevel5Data();
        AddLevel6Data();
        AddLevel7Data();
        AddLevel8Data();
        AddLevel9Data();
        AddLevel10Data();
        AddLevel11Data();
        AddLevel12Data();
        AddLevel13Data();
        AddLevel14Data();
        AddLevel15Data();
        AddLevel16Data();
        AddLevel17Data();
        AddLevel18Data();
        AddLevel19Data();
        AddLevel20Data();
        AddLevel21Data();
        AddLevel22Data();
        AddLevel23Data();
    }

    public string ToJsonString()
    {
        // The text is also written to the Unity error log before it is returned, so each call
        // serializes the tree twice.
        Debug.LogError(jd.ToJson());
        return jd.ToJson();
    }
    /// <summary>
    /// 添加第一关信息
    /// </summary>
    public void AddLevel1Data()
    {
        LevelData levelData = new LevelData();

        // Level 1 sets no AI intention and no wind, adds no enemy penguins and has enemyNumLimit
        // 0, so those fields keep whatever a new LevelData starts with. Its maxScore is 1, while
        // every other level uses 3.
        levelData.level = 1;
        levelData.enemyNumLimit = 0;
        levelData.selfNumLimit = 1;
        levelData.maxScore = 1;
        // The collection target lists its three numbers rising (1, 2, 3), unlike the time, weight
        // and player-number targets below. It carries a Level_1 award in the fifth argument and
        // null in the sixth.
        levelData.target = new GameTargetData(GameTargetType.collection, 1, 2, 3, new AwardsData(AwardType.Level_1), null);
        levelData.award = new AwardsData(AwardType.Penguin_0);

        // The LevelData is written to JSON text and parsed back, which gives a JsonData snapshot
        // of its fields at this moment. A change made to levelData after this line shows up in
        // AllLevelData but not in jd.
        JsonData jd1 = JsonMapper.ToObject(JsonMapper.ToJson(levelData));
        // Adding to "levelDatas" makes it hold an array, so levels appear in it in the order their
        // methods run.
        jd["levelDatas"].Add(jd1);

        AllLevelData.Add(levelData);
    }
    /// <summary>
    /// 添加第二关信息
    /// </summary>
    public void AddLevel2Data()
    {
        LevelData levelData = new LevelData();

        // Level 2 is the first level with an enemy entry and an AI intention. Its one enemy entry
        // matches enemyNumLimit 1.
        levelData.level = 2;
        levelData.enemyNumLimit = 1;
        levelData.selfNumLimit = 2;
        levelData.maxScore = 3;
        // Every SetAiIntention call passes the same value for its first three arguments. The
        // fourth is 0.2 for levels 2 to 8, 0.1 for levels 9 to 18 and 0 for levels 19 to 23.
        levelData.SetAiIntention(0.4f, 0.4f, 0.4f, 0.2f);
        // Time targets list their three numbers falling by 60, here 360, 300, 240. This one has
        // null in the fifth argument and a Hat_2 award in the sixth.
        levelData.target = new GameTargetData(GameTargetType.limitTime, 360, 300, 240, null, new AwardsData(AwardType.Hat_2));

        // Levels 1 to 3 all give Penguin_0 as their award.
        levelData.award = new AwardsData(AwardType.Penguin_0);

        // Each PenguinData is built from four numbers, and the last one is 1 in every entry in
        // this class.
        levelData.enemyPenguins.Add(new PenguinData(10, 0, 1, 1));


        JsonData jd1 = JsonMapper.ToObject(JsonMapper.ToJson(levelData));
        jd["levelDatas"].Add(jd1);

        AllLevelData.Add(levelData);
    }
    /// <summary>
    /// 添加第三关信息
    /// </summary>
    public void AddLevel3Data()
    {
        LevelData levelData = new LevelData();

        levelData.level = 3;
        levelData.enemyNumLimit = 2;
        levelData.selfNumLimit = 3;
        levelData.maxScore = 3;

        levelData.SetAiIntention(0.5f, 0.5f, 0.5f, 0.2f);

        // Weight targets use 80, 60, 40 in every level that has them. This one carries awards in
        // both the fifth and the sixth argument.
        levelData.target = new GameTargetData(GameTargetType.limitWeight, 80, 60, 40, new AwardsData(AwardType.Level_3), new AwardsData(AwardType.Hat_3));

        levelData.award = new AwardsData(AwardType.Penguin_0);

        // The list holds three entries while enemyNumLimit is 2. Nothing in this class ties the
        // list length to that limit.
        levelData.enemyPenguins.Add(new PenguinData(20, 0, 2, 1));
        levelData.enemyPenguins.Add(new PenguinData(20, 0, 1, 1));
        levelData.enemyPenguins.Add(new PenguinData(20, 0, 3, 1));




        JsonData jd1 = JsonMapper.ToObject(JsonMapper.ToJson(levelData));
        jd["levelDatas"].Add(jd1);

        AllLevelData.Add(levelData);
    }

    /// <summary>
    /// 添加第四关信息
    /// </summary>
    public void AddLevel4Data()
    {
        LevelData levelData = new LevelData();

        levelData.level = 4;
        levelData.enemyNumLimit = 1;
        levelData.selfNumLimit = 2;
        levelData.maxScore = 3;
        // Levels 4 to 8 turn wind on. Levels 1 to 3 leave hasWind unset, and levels 9 onward set
        // it to false explicitly.
        levelData.hasWind = true;

        levelData.SetAiIntention(0.35f, 0.35f, 0.35f, 0.2f);

        levelData.target = new GameTargetData(GameTargetType.limitTime, 360, 300, 240, null, new AwardsData(AwardType.Hat_4));

        // From level 4 on, the award is None except at levels 8, 13, 18 and 23, which give
        // Penguin_1 through Penguin_4 in that order.
        levelData.award = new AwardsData(AwardType.None);

        levelData.enemyPenguins.Add(new PenguinData(25, 1, 2, 1));
        levelData.enemyPenguins.Add(new PenguinData(25, 1, 1, 1));
        levelData.enemyPenguins.Add(new PenguinData(20, 0, 4, 1));

        JsonData jd1 = JsonMapper.ToObject(JsonMapper.ToJson(levelData));
        jd["levelDatas"].Add(jd1);

        AllLevelData.Add(levelData);
    }
    /// <summary>
    /// 添加第五关信息
    /// </summary>
    public void AddLevel5Data()
    {
        LevelData levelData = new LevelData();

        levelData.level = 5;
        levelData.enemyNumLimit = 2;
        levelData.selfNumLimit = 3;
        levelData.maxScore = 3;
        levelData.hasWind = true;

        levelData.SetAiIntention(0.35f, 0.35f, 0.35f, 0.2f);

        // Level 5 has only the fifth-argument award, Level_5, and null in the sixth.
        levelData.target = new GameTargetData(GameTargetType.limitWeight, 80, 60, 40, new AwardsData(AwardType.Level_5), null);

        levelData.award = new AwardsData(AwardType.None);


        levelData.enemyPenguins.Add(new PenguinData(50, 1, 2, 1));
        levelData.enemyPenguins.Add(new PenguinData(40, 0, 1, 1));
        levelData.enemyPenguins.Add(new PenguinData(50, 1, 3, 1));
        levelData.enemyPenguins.Add(new PenguinData(40, 0, 2, 1));

        JsonData jd1 = JsonMapper.ToObject(JsonMapper.ToJson(levelData));
        jd["levelDatas"].Add(jd1);

        AllLevelData.Add(levelData);
    }
    /// <summary>
    /// 添加第六关信息
    /// </summary>
    public void AddLevel6Data()
    {
        LevelData levelData = new LevelData();

        levelData.level = 6;
        levelData.enemyNumLimit = 2;
        levelData.selfNumLimit = 2;
        levelData.maxScore = 3;
        levelData.hasWind = true;

        levelData.SetAiIntention(0.5f, 0.5f, 0.5f, 0.2f);

        // Player-number targets also list their numbers falling by one, here 4, 3, 2, with only a
        // Hat_5 award in the sixth argument.
        levelData.target = new GameTargetData(GameTargetType.limitPlayerNum, 4, 3, 2, null, new AwardsData(AwardType.Hat_5));

        levelData.award = new AwardsData(AwardType.None);


        // These are the same four entries as level 5. Each Add builds a new PenguinData, so the
        // two levels share no objects.
        levelData.enemyPenguins.Add(new PenguinData(50, 1, 2, 1));
        levelData.enemyPenguins.Add(new PenguinData(40, 0, 1, 1));
        levelData.enemyPenguins.Add(new PenguinData(50, 1, 3, 1));
        levelData.enemyPenguins.Add(new PenguinData(40, 0, 2, 1));

        JsonData jd1 = JsonMapper.ToObject(JsonMapper.ToJson(levelData));
        jd["levelDatas"].Add(jd1);

        AllLevelData.Add(levelData);
    }
    /// <summary>
    /// 添加第七关信息
    /// </summary>
    public void AddLevel7Data()
    {
        LevelData levelData = new LevelData();

        levelData.level = 7;
        levelData.enemyNumLimit = 3;
        levelData.selfNumLimit = 3;
        levelData.maxScore = 3;
        levelData.hasWind = true;

        levelData.SetAiIntention(0.4f, 0.4f, 0.4f, 0.2f);
        // Level 7 carries only the Level_7 award. Its wind and enemy entries match level 8, which
        // adds a hat and a penguin award.
        levelData.target = new GameTargetData(GameTargetType.limitWeight, 80, 60, 40, new AwardsData(AwardType.Level_7), null);
       
        levelData.award = new AwardsData(AwardType.None);


        levelData.enemyPenguins.Add(new PenguinData(50, 1, 2, 1));
        levelData.enemyPenguins.Add(new PenguinData(40, 0, 1, 1));
        levelData.enemyPenguins.Add(new PenguinData(50, 1, 3, 1));
        levelData.enemyPenguins.Add(new PenguinData(40, 0, 2, 1));
        // The fifth entry repeats the third one, and both are kept as separate list entries.
        levelData.enemyPenguins.Add(new PenguinData(50, 1, 3, 1));

        JsonData jd1 = JsonMapper.ToObject(JsonMapper.ToJson(levelData));
        jd["levelDatas"].Add(jd1);

        AllLevelData.Add(levelData);
    }
    /// <summary>
    /// 添加第八关信息
    /// </summary>
    public void AddLevel8Data()
    {
        LevelData levelData = new LevelData();

        levelData.level = 8;
        levelData.enemyNumLimit = 3;
        levelData.selfNumLimit = 3;
        levelData.maxScore = 3;
        levelData.hasWind = true;

        levelData.SetAiIntention(0.5f, 0.5f, 0.5f, 0.2f);

        // Level 8 is the first level since level 3 with both a fifth-argument and a sixth-argument
        // award, besides giving Penguin_1.
        levelData.target = new GameTargetData(GameTargetType.limitWeight, 80, 60, 40, new AwardsData(AwardType.Level_8), new AwardsData(AwardType.Hat_6));

        levelData.award = new AwardsData(AwardType.Penguin_1);


        levelData.enemyPenguins.Add(new PenguinData(50, 1, 2, 1));
        levelData.enemyPenguins.Add(new PenguinData(40, 0, 1, 1));
        levelData.enemyPenguins.Add(new PenguinData(50, 1, 3, 1));
        levelData.enemyPenguins.Add(new PenguinData(40, 0, 2, 1));
        levelData.enemyPenguins.Add(new PenguinData(50, 1, 3, 1));

        JsonData jd1 = JsonMapper.ToObject(JsonMapper.ToJson(levelData));
        jd["levelDatas"].Add(jd1);

        AllLevelData.Add(levelData);
    }
    /// <summary>
    /// 添加第九关信息
    /// </summary>
    public void AddLevel9Data()
    {
        LevelData levelData = new LevelData();

        levelData.level = 9;
        // Levels 9, 14 and 19 each set both enemyNumLimit and selfNumLimit to 1 and list two enemy
        // entries.
        levelData.enemyNumLimit = 1;
        levelData.selfNumLimit = 1;
        levelData.maxScore = 3;
        levelData.hasWind = false;

        levelData.SetAiIntention(0.6f, 0.6f, 0.6f, 0.1f);
        // Level 9 has the lowest time values of any time target: 240, 180, 120.
        levelData.target = new GameTargetData(GameTargetType.limitTime, 240, 180, 120, new AwardsData(AwardType.Level_9), new AwardsData(AwardType.Hat_7));

        levelData.award = new AwardsData(AwardType.None);


        levelData.enemyPenguins.Add(new PenguinData(30, 2, 2, 1));
        levelData.enemyPenguins.Add(new PenguinData(20, 0, 6, 1));




        JsonData jd1 = JsonMapper.ToObject(JsonMapper.ToJson(levelData));
        jd["levelDatas"].Add(jd1);

        AllLevelData.Add(levelData);
    }
    /// <summary>
    /// 添加第十关信息
    /// </summary>
    public void AddLevel10Data()
    {
        LevelData levelData = new LevelData();

        levelData.level = 10;
        levelData.enemyNumLimit = 2;
        levelData.selfNumLimit = 2;
        levelData.maxScore = 3;
        levelData.hasWind = false;

        levelData.SetAiIntention(0.6f, 0.6f, 0.6f, 0.1f);

        // Level 10 gives only its Level_10 award.
        levelData.target = new GameTargetData(GameTargetType.limitWeight, 80, 60, 40, new AwardsData(AwardType.Level_10), null);

        levelData.award = new AwardsData(AwardType.None);



        levelData.enemyPenguins.Add(new PenguinData(30, 2, 2, 1));
        levelData.enemyPenguins.Add(new PenguinData(30, 2, 3, 1));
        levelData.enemyPenguins.Add(new PenguinData(20, 0, 1, 1));




        JsonData jd1 = JsonMapper.ToObject(JsonMapper.ToJson(levelData));
        jd["levelDatas"].Add(jd1);

        AllLevelData.Add(levelData);
    }
    /// <summary>
    /// 添加第十一关信息
    /// </summary>
    public void AddLevel11Data()
    {
        LevelData levelData = new LevelData();

        levelData.level = 11;
        levelData.enemyNumLimit = 2;
        levelData.selfNumLimit = 2;
        levelData.maxScore = 3;
        levelData.hasWind = false;

        levelData.SetAiIntention(0.4f, 0.4f, 0.4f, 0.1f);
        // Levels 11, 14, 17 and 22 share the time values 300, 240, 180.
        levelData.target = new GameTargetData(GameTargetType.limitTime, 300, 240, 180, new AwardsData(AwardType.Level_11), new AwardsData(AwardType.Hat_8));

        levelData.award = new AwardsData(AwardType.None);

        levelData.enemyPenguins.Add(new PenguinData(30, 2, 1, 1));
        levelData.enemyPenguins.Add(new PenguinData(20, 0, 2, 1));
        levelData.enemyPenguins.Add(new PenguinData(30, 2, 3, 1));
        levelData.enemyPenguins.Add(new PenguinData(25, 1, 4, 1));


        JsonData jd1 = JsonMapper.ToObject(JsonMapper.ToJson(levelData));
        jd["levelDatas"].Add(jd1);

        AllLevelData.Add(levelData);
    }
    /// <summary>
    /// 添加第十二关信息
    /// </summary>
    public void AddLevel12Data()
    {
        LevelData levelData = new LevelData();

        levelData.level = 12;
        levelData.enemyNumLimit = 3;
        levelData.selfNumLimit = 3;
        levelData.maxScore = 3;
        levelData.hasWind = false;

        // From level 9 to level 18, the fourth AI-intention value stays at 0.1 while the first
        // three vary between 0.4 and 0.8.
        levelData.SetAiIntention(0.5f, 0.5f, 0.5f, 0.1f);
        levelData.target = new GameTargetData(GameTargetType.limitWeight, 80, 60, 40, new AwardsData(AwardType.Level_12), null);

        levelData.award = new AwardsData(AwardType.None);


        levelData.enemyPenguins.Add(new PenguinData(30, 2, 4, 1));
        levelData.enemyPenguins.Add(new PenguinData(25, 1, 0, 1));
        levelData.enemyPenguins.Add(new PenguinData(30, 2, 1, 1));
        levelData.enemyPenguins.Add(new PenguinData(20, 0, 5, 1));
        levelData.enemyPenguins.Add(new PenguinData(30, 2, 3, 1));


        JsonData jd1 = JsonMapper.ToObject(JsonMapper.ToJson(levelData));
        jd["levelDatas"].Add(jd1);

        AllLevelData.Add(levelData);
    }
    /// <summary>
    /// 添加第十三关信息
    /// </summary>
    public void AddLevel13Data()
    {
        LevelData levelData = new LevelData();

        levelData.level = 13;
        levelData.enemyNumLimit = 3;
        levelData.selfNumLimit = 3;
        levelData.maxScore = 3;
        levelData.hasWind = false;

        levelData.SetAiIntention(0.6f, 0.6f, 0.6f, 0.1f);
        // Level 13 combines a player-number target of 5, 4, 3 with both awards and the Penguin_2
        // level award.
        levelData.target = new GameTargetData(GameTargetType.limitPlayerNum, 5, 4, 3, new AwardsData(AwardType.Level_13), new AwardsData(AwardType.Hat_9));

        levelData.award = new AwardsData(AwardType.Penguin_2);


        levelData.enemyPenguins.Add(new PenguinData(30, 2, 1, 1));
        levelData.enemyPenguins.Add(new PenguinData(30, 2, 2, 1));
        levelData.enemyPenguins.Add(new PenguinData(20, 0, 5, 1));
        levelData.enemyPenguins.Add(new PenguinData(30, 2, 4, 1));
        levelData.enemyPenguins.Add(new PenguinData(25, 1, 0, 1));


        JsonData jd1 = JsonMapper.ToObject(JsonMapper.ToJson(levelData));
        jd["levelDatas"].Add(jd1);

        AllLevelData.Add(levelData);
    }
    /// <summary>
    /// 添加第十四关信息
    /// </summary>
    public void AddLevel14Data()
    {
        LevelData levelData = new LevelData();

        levelData.level = 14;
        levelData.enemyNumLimit = 1;
        levelData.selfNumLimit = 1;
        levelData.maxScore = 3;
        levelData.hasWind = false;

        levelData.SetAiIntention(0.7f, 0.7f, 0.7f, 0.1f);
        // Level 14 has no fifth-argument award, only the Hat_10 award in the sixth.
        levelData.target = new GameTargetData(GameTargetType.limitTime, 300, 240, 180, null, new AwardsData(AwardType.Hat_10));

        levelData.award = new AwardsData(AwardType.None);


        levelData.enemyPenguins.Add(new PenguinData(35, 3, 1, 1));
        levelData.enemyPenguins.Add(new PenguinData(20, 0, 8, 1));


        JsonData jd1 = JsonMapper.ToObject(JsonMapper.ToJson(levelData));
        jd["levelDatas"].Add(jd1);

        AllLevelData.Add(levelData);
    }
    /// <summary>
    /// 添加第十五关信息
    /// </summary>
    public void AddLevel15Data()
    {
        LevelData levelData = new LevelData();

        levelData.level = 15;
        levelData.enemyNumLimit = 2;
        levelData.selfNumLimit = 2;
        levelData.maxScore = 3;
        levelData.hasWind = false;

        levelData.SetAiIntention(0.8f, 0.8f, 0.8f, 0.1f);
        // Level 15 uses 0.8 for its first three AI-intention values, the highest up to this point.
        levelData.target = new GameTargetData(GameTargetType.limitWeight, 80, 60, 40, new AwardsData(AwardType.Level_15), null);

        levelData.award = new AwardsData(AwardType.None);


        levelData.enemyPenguins.Add(new PenguinData(35, 3, 1, 1));
        levelData.enemyPenguins.Add(new PenguinData(35, 3, 2, 1));
        levelData.enemyPenguins.Add(new PenguinData(30, 2, 3, 1));


        JsonData jd1 = JsonMapper.ToObject(JsonMapper.ToJson(levelData));
        jd["levelDatas"].Add(jd1);

        AllLevelData.Add(levelData);
    }

    /// <summary>
    /// 添加第十六关信息
    /// </summary>
    public void AddLevel16Data()
    {
        LevelData levelData = new LevelData();

        levelData.level = 16;
        levelData.enemyNumLimit = 2;
        levelData.selfNumLimit = 2;
        levelData.maxScore = 3;
        levelData.hasWind = false;

        levelData.SetAiIntention(0.7f, 0.7f, 0.7f, 0.1f);
        // Level 16 repeats level 6's player-number values 4, 3, 2, with Hat_11 in the sixth
        // argument.
        levelData.target = new GameTargetData(GameTargetType.limitPlayerNum, 4, 3, 2, null, new AwardsData(AwardType.Hat_11));

        levelData.award = new AwardsData(AwardType.None);


        levelData.enemyPenguins.Add(new PenguinData(35, 3, 1, 1));
        levelData.enemyPenguins.Add(new PenguinData(20, 0, 3, 1));
        levelData.enemyPenguins.Add(new PenguinData(35, 3, 2, 1));
        levelData.enemyPenguins.Add(new PenguinData(35, 1, 4, 1));


        JsonData jd1 = JsonMapper.ToObject(JsonMapper.ToJson(levelData));
        jd["levelDatas"].Add(jd1);

        AllLevelData.Add(levelData);
    }

    /// <summary>
    /// 添加第十七关信息
    /// </summary>
    public void AddLevel17Data()
    {
        LevelData levelData = new LevelData();

        levelData.level = 17;
        levelData.enemyNumLimit = 3;
        levelData.selfNumLimit = 3;
        levelData.maxScore = 3;
        levelData.hasWind = false;

        levelData.SetAiIntention(0.8f, 0.8f, 0.8f, 0.1f);
        // Level 17 has the time target with only its Level_17 award, and null in the sixth
        // argument.
        levelData.target = new GameTargetData(GameTargetType.limitTime, 300, 240, 180, new AwardsData(AwardType.Level_17), null);

        levelData.award = new AwardsData(AwardType.None);


        levelData.enemyPenguins.Add(new PenguinData(35, 3, 1, 1));
        levelData.enemyPenguins.Add(new PenguinData(30, 2, 3, 1));
        levelData.enemyPenguins.Add(new PenguinData(35, 3, 2, 1));
        levelData.enemyPenguins.Add(new PenguinData(20, 0, 4, 1));
        levelData.enemyPenguins.Add(new PenguinData(25, 1, 5, 1));


        JsonData jd1 = JsonMapper.ToObject(JsonMapper.ToJson(levelData));
        jd["levelDatas"].Add(jd1);

        AllLevelData.Add(levelData);
    }

    /// <summary>
    /// 添加第十八关信息
    /// </summary>
    public void AddLevel18Data()
    {
        LevelData levelData = new LevelData();

        levelData.level = 18;
        levelData.enemyNumLimit = 3;
        levelData.selfNumLimit = 3;
        levelData.maxScore = 3;
        levelData.hasWind = false;

        levelData.SetAiIntention(0.8f, 0.8f, 0.8f, 0.1f);
        levelData.target = new GameTargetData(GameTargetType.limitPlayerNum, 5, 4, 3, new AwardsData(AwardType.Level_18), new AwardsData(AwardType.Hat_12));

        // Level 18 gives the Penguin_3 award on top of its Level_18 and Hat_12 target awards.
        levelData.award = new AwardsData(AwardType.Penguin_3);


        levelData.enemyPenguins.Add(new PenguinData(25, 1, 1, 1));
        levelData.enemyPenguins.Add(new PenguinData(30, 2, 3, 1));
        levelData.enemyPenguins.Add(new PenguinData(35, 3, 2, 1));
        levelData.enemyPenguins.Add(new PenguinData(35, 3, 4, 1));
        levelData.enemyPenguins.Add(new PenguinData(20, 0, 5, 1));


        JsonData jd1 = JsonMapper.ToObject(JsonMapper.ToJson(levelData));
        jd["levelDatas"].Add(jd1);

        AllLevelData.Add(levelData);
    }

    /// <summary>
    /// 添加第十九关信息
    /// </summary>
    public void AddLevel19Data()
    {
        LevelData levelData = new LevelData();

        levelData.level = 19;
        levelData.enemyNumLimit = 1;
        levelData.selfNumLimit = 1;
        levelData.maxScore = 3;
        levelData.hasWind = false;

        // From level 19 on, the fourth AI-intention value is 0.
        levelData.SetAiIntention(0.65f, 0.65f, 0.65f, 0);
        levelData.target = new GameTargetData(GameTargetType.limitWeight, 80, 60, 40, new AwardsData(AwardType.Level_19), new AwardsData(AwardType.Hat_13));

        levelData.award = new AwardsData(AwardType.None);


        levelData.enemyPenguins.Add(new PenguinData(40, 4, 1, 1));
        levelData.enemyPenguins.Add(new PenguinData(20, 0, 2, 1));

        JsonData jd1 = JsonMapper.ToObject(JsonMapper.ToJson(levelData));
        jd["levelDatas"].Add(jd1);

        AllLevelData.Add(levelData);
    }
    /// <summary>
    /// 添加第二十关信息
    /// </summary>
    public void AddLevel20Data()
    {
        LevelData levelData = new LevelData();

        levelData.level = 20;
        levelData.enemyNumLimit = 2;
        levelData.selfNumLimit = 2;
        levelData.maxScore = 3;
        levelData.hasWind = false;

        levelData.SetAiIntention(0.7f, 0.7f, 0.7f, 0);
        // Level 20 has the lowest player-number values of any level: 3, 2, 1.
        levelData.target = new GameTargetData(GameTargetType.limitPlayerNum, 3, 2, 1, new AwardsData(AwardType.Level_20), null);

        levelData.award = new AwardsData(AwardType.None);


        levelData.enemyPenguins.Add(new PenguinData(40, 4, 1, 1));
        levelData.enemyPenguins.Add(new PenguinData(35, 3, 3, 1));
        levelData.enemyPenguins.Add(new PenguinData(20, 0, 2, 1));


        JsonData jd1 = JsonMapper.ToObject(JsonMapper.ToJson(levelData));
        jd["levelDatas"].Add(jd1);

        AllLevelData.Add(levelData);
    }
    /// <summary>
    /// 添加第二十一关信息
    /// </summary>
    public void AddLevel21Data()
    {
        LevelData levelData = new LevelData();

        levelData.level = 21;
        levelData.enemyNumLimit = 2;
        levelData.selfNumLimit = 2;
        levelData.maxScore = 3;
        levelData.hasWind = false;

        levelData.SetAiIntention(0.8f, 0.8f, 0.8f, 0);
        // Level 21 carries awards in both target arguments but gives None as its level award.
        levelData.target = new GameTargetData(GameTargetType.limitWeight, 80, 60, 40, new AwardsData(AwardType.Level_21), new AwardsData(AwardType.Hat_14));

        levelData.award = new AwardsData(AwardType.None);


        levelData.enemyPenguins.Add(new PenguinData(40, 4, 1, 1));
        levelData.enemyPenguins.Add(new PenguinData(30, 2, 3, 1));
        levelData.enemyPenguins.Add(new PenguinData(40, 4, 2, 1));
        levelData.enemyPenguins.Add(new PenguinData(20, 0, 4, 1));


        JsonData jd1 = JsonMapper.ToObject(JsonMapper.ToJson(levelData));
        jd["levelDatas"].Add(jd1);

        AllLevelData.Add(levelData);
    }
    /// <summary>
    /// 添加第二十二关信息
    /// </summary>
    public void AddLevel22Data()
    {
        LevelData levelData = new LevelData();

        levelData.level = 22;
        levelData.enemyNumLimit = 3;
        levelData.selfNumLimit = 3;
        levelData.maxScore = 3;
        levelData.hasWind = false;

        // Levels 22 and 23 use 1 for the first three AI-intention values, the highest in this
        // class.
        levelData.SetAiIntention(1, 1, 1, 0);
        levelData.target = new GameTargetData(GameTargetType.limitTime, 300, 240, 180, new AwardsData(AwardType.Level_22), null);

        levelData.award = new AwardsData(AwardType.None);


        levelData.enemyPenguins.Add(new PenguinData(40, 4, 1, 1));
        levelData.enemyPenguins.Add(new PenguinData(35, 3, 0, 1));
        levelData.enemyPenguins.Add(new PenguinData(40, 4, 2, 1));
        levelData.enemyPenguins.Add(new PenguinData(20, 0, 3, 1));
        levelData.enemyPenguins.Add(new PenguinData(30, 2, 4, 1));


        JsonData jd1 = JsonMapper.ToObject(JsonMapper.ToJson(levelData));
        jd["levelDatas"].Add(jd1);

        AllLevelData.Add(levelData);
    }
    /// <summary>
    /// 添加第二十三关信息
    /// </summary>
    public void AddLevel23Data()
    {
        LevelData levelData = new LevelData();

        levelData.level = 23;
        levelData.enemyNumLimit = 3;
        levelData.selfNumLimit = 3;
        levelData.maxScore = 3;
        levelData.hasWind = false;

        levelData.SetAiIntention(1, 1, 1, 0);
        levelData.target = new GameTargetData(GameTargetType.limitWeight, 80, 60, 40, new AwardsData(AwardType.Level_23), new AwardsData(AwardType.Hat_15));

        // Level 23 gives Penguin_4, the last penguin award handed out in this class.
        levelData.award = new AwardsData(AwardType.Penguin_4);


        levelData.enemyPenguins.Add(new PenguinData(40, 4, 1, 1));
        levelData.enemyPenguins.Add(new PenguinData(25, 1, 0, 1));
        levelData.enemyPenguins.Add(new PenguinData(20, 0, 2, 1));
        levelData.enemyPenguins.Add(new PenguinData(40, 4, 3, 1));
        levelData.enemyPenguins.Add(new PenguinData(35, 3, 4, 1));




        JsonData jd1 = JsonMapper.ToObject(JsonMapper.ToJson(levelData));
        jd["levelDatas"].Add(jd1);

        AllLevelData.Add(levelData);
    }


    /// <summary>
    /// 根据关卡索引，返回该关的数据
    /// </summary>
    public LevelData this[int index]
    {
        get
        {
            // Matches on the level field, so this[1] returns level 1, while this[0] or this[24]
            // returns the default LevelData value after Init. FirstOrDefault returns the earliest
            // match, and each lookup scans the list from the start.
            return AllLevelData.Where(a => a.level == index).FirstOrDefault();
        }
    }



}
