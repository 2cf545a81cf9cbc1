/*
 * Holds a player's saved progress: current level, per-level stars, hats, awards and penguins. Init
 * seeds a fresh profile with one penguin of relive time 20, type 0 and no hat, and 23 zeroed star
 * slots; ToJsonString puts each list through LitJson into one object and logs it.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class UserData {
	public int currentLevel = 1;

	public List<int> awardsData = new List<int>();
	public List<int> starsData = new List<int>();     //关卡的数据
	public List<int> hatsData = new List<int>();      //帽子的数据
	public List<PenguinData> penguins = new List<PenguinData>();

	public void Init() {
		penguins.Add(new PenguinData(20, 0, -1));
		starsData.AddRange(new int[23]);
		System.DateTime t = System.DateTime.Now;
		// Starting hats and awards depend on the local clock: inside one window three hats and one
		// award, otherwise hat 0 alone and no awards.
		if (t.Year == 2018 && t.Month <= 10) {
			hatsData.AddRange(new int[] { 0, 15, 16 });    //帽子的样式
			awardsData.AddRange(new int[] { 24 });
		} else {
			hatsData.AddRange(new int[1]);
			awardsData.AddRange(new int[] { });
		}
	}

	public string ToJsonString() {
		JsonData jsonData = new JsonData();
		jsonData["currentLevel"] = currentLevel;
		jsonData["penguins"] = JsonMapper.ToObject(JsonMapper.ToJson(penguins));
		jsonData["stars"] = JsonMapper.ToObject(JsonMapper.ToJson(starsData));
		jsonData["hats"] = JsonMapper.ToObject(JsonMapper.ToJson(hatsData));
		jsonData["awards"] = JsonMapper.ToObject(JsonMapper.ToJson(awardsData));
		Debug.LogError(jsonData.ToJson()); 
		return jsonData.ToJson();

	}
}
