/*
 * Stores player progress and level definitions as JSON files under FileManager's persistent path,
 * using LitJson. GetUserData and GetMapData rebuild their objects key by key. When a file is
 * missing, they fall back to the Create methods, which write a freshly initialised object to disk
 * and return it. CreateUserData also wipes all PlayerPrefs, so the per-level map flags reset
 * together with progress.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using TelriNex.Manager;
using LitJson;
using UnityEngine;
public class UserDataManager
    {
        /// <summary>
        /// Both file names are resolved through FileManager.PersistentFilePath before any read or
        /// write.
        /// </summary>
        public const string UserDataFile = "userData.json";
        public const string MapDataFile = "levelData.json";

#region save and read
        public static void SaveUserData(UserData userData)
        {
            // An existing file is replaced; a missing one is created with the passed data.
            string path = FileManager.PersistentFilePath(UserDataFile);
            // Both branches write userData.ToJsonString() as Encoding.Default bytes; an existing
            // file is deleted and recreated first.
            if (File.Exists(path))
            {
                File.Delete(path);
                FileStream fs = File.Create(path);
                byte[] bytes = System.Text.Encoding.Default.GetBytes(userData.ToJsonString());
                fs.Write(bytes, 0, bytes.Length);
                fs.Close();
            }
            else
            {
                File.WriteAllBytes(path, System.Text.Encoding.Default.GetBytes(userData.ToJsonString()));
            }
        }
        public static UserData CreateUserData()
        {
        	// Wiped first so flags such as LevelState, beatTheGame and mapNewBieGuide restart with
        	// the new progress.
        	DeletePlayerPrefs();
            string path = FileManager.PersistentFilePath(UserDataFile);
            if (File.Exists(path))
            {
                File.Delete(path);                
            }
            FileStream fs = File.Create(path);
            UserData userData = new UserData();
            userData.Init();
            byte[] bytes = System.Text.Encoding.Default.GetBytes(userData.ToJsonString());
            fs.Write(bytes, 0, bytes.Length);
            fs.Close();
            return userData;
        }
        public static void DeletePlayerPrefs(){
            PlayerPrefs.DeleteAll();
        }
        public static void SavePlayerPrefs(){
			PlayerPrefs.Save();
        }

        public static UserData GetUserData()
        {
            string path = FileManager.PersistentFilePath(UserDataFile);
            if (File.Exists(path))
            {
                string jsonString = File.ReadAllText(path);
                JsonData jsonData = JsonMapper.ToObject(jsonString);
                UserData userData = new UserData();
                // currentLevel is parsed from text; the penguins, stars, awards and hats arrays
                // are re-serialized to JSON and mapped to typed lists.
                userData.currentLevel = int.Parse(jsonData["currentLevel"].ToString());
                string data = jsonData["penguins"].ToJson();
                userData.penguins = JsonMapper.ToObject<List<PenguinData>>(data);
                data = jsonData["stars"].ToJson();
                userData.starsData = JsonMapper.ToObject<List<int>>(data);
                data = jsonData["awards"].ToJson();
                userData.awardsData = JsonMapper.ToObject<List<int>>(data);
                data = jsonData["hats"].ToJson();
                userData.hatsData = JsonMapper.ToObject<List<int>>(data);
                return userData;
            }
            Debug.LogError("user data not found,then create it ");
            // Callers still get data when the file is missing: a fresh user file is created, which
            // also clears all PlayerPrefs.
            return CreateUserData();
        }
#endregion
        public static MapData CreateMapData()
        {
            string path = FileManager.PersistentFilePath(MapDataFile);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            FileStream fs = File.Create(path);
            MapData mapData = new MapData();
            mapData.Init();
            byte[] bytes = System.Text.Encoding.Default.GetBytes(mapData.ToJsonString());
            fs.Write(bytes, 0, bytes.Length);
            fs.Close();
            return mapData;
        }
        public static MapData GetMapData()
        {
            string path = FileManager.PersistentFilePath(MapDataFile);
            if (File.Exists(path))
            {
                string jsonString = File.ReadAllText(path);
                JsonData jsonData = JsonMapper.ToObject(jsonString);
                MapData mapData = new MapData();
                JsonData levelDatas = jsonData["levelDatas"];
                // Each levelDatas entry becomes one LevelData, appended in file order; level, both
                // number limits, maxScore and hasWind are parsed from their text.
                foreach (JsonData data in levelDatas)
                {
                    LevelData levelData = new LevelData();
                    levelData.level = int.Parse(data["level"].ToString());
                    levelData.selfNumLimit = int.Parse(data["selfNumLimit"].ToString());
                    levelData.enemyNumLimit = int.Parse(data["enemyNumLimit"].ToString());
                    levelData.maxScore = int.Parse(data["maxScore"].ToString());
                    levelData.hasWind = bool.Parse(data["hasWind"].ToString());
                    // The four AI values are read together whenever evadeJumpIntention is
                    // non-null, so such an entry must also carry the other three.
                    if(data["evadeJumpIntention"] != null){
	                    levelData.evadeJumpIntention = double.Parse(data["evadeJumpIntention"].ToString());
	                    levelData.evadeSprintIntention = double.Parse(data["evadeSprintIntention"].ToString());
	                    levelData.attackIntention = double.Parse(data["attackIntention"].ToString());
	                    levelData.missingFishProbality = double.Parse(data["missingFishProbality"].ToString());
                    }
                    // award and target are skipped when null, leaving those LevelData fields as
                    // the constructor set them.
                    if(data["award"] != null){
                        levelData.award = JsonMapper.ToObject<AwardsData>(data["award"].ToJson());
                    }
                    if(data["target"] != null){
                        levelData.target = JsonMapper.ToObject<GameTargetData>(data["target"].ToJson());
                    }
                    levelData.enemyPenguins = JsonMapper.ToObject<List<PenguinData>>(data["enemyPenguins"].ToJson());
                    mapData.AllLevelData.Add(levelData);
                }
                return mapData;
            }
            Debug.LogError("map data not found,then create it ");
            // A missing file is replaced by MapData.Init defaults, which are written to disk and
            // returned.
            return CreateMapData();
        }
    }
