/*
 * Each test starts the Home2 scene with a prepared save, moves game time on with Wait, sends
 * scripted input such as clicks, drags, taps and keys through Execute, and then checks scene
 * objects, manager singletons, PlayerPrefs and the saved user data. Scenes can follow each other
 * within one test, as in home to map to battle. The constructor resets the environment, so no test
 * depends on another's files, preferences or statics.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using static TestEnvironment;

// Jobs 3, 14, 15 and 18: the home scene, the settings, the screenshot and the scene helpers.
public class HomeTests
{
    public HomeTests()
    {
        // xUnit builds a new instance for every fact, so this Reset runs before each test.
        Reset();
    }

    /// <summary>
    /// Adds a hatless type-1 penguin with relive time 25 to the save, so the scene's totalPlayers
    /// holds types 0 and 1 in that order.
    /// </summary>
    static UserData TwoPenguins()
    {
        UserData save = NewSave(3);
        save.penguins.Add(new PenguinData(25, 1, -1));
        return save;
    }

    /// <summary>
    /// Rounds to two decimals so that volumes which finish a fade just short of their target still
    /// compare equal. GameObject.Find sees only active objects, so an inactive source ends in a
    /// NullReferenceException rather than a failed assertion.
    /// </summary>
    static double[] Volumes(params string[] sources)
    {
        return sources.Select(s => System.Math.Round(GameObject.Find(s).GetComponent<AudioSource>().volume, 2)).ToArray();
    }

    [Fact]
    public void HomeShowsOwnedFurnitureAndHatsAndAPenguinWearsADroppedHat()
    {
        UserData save = TwoPenguins();
        save.awardsData.Add(0);
        save.hatsData.Add(15);
        Host host = Start("Home2", save);
        host.Wait(2f);
        Assert.True(Active("Furniture_Award_0"));
        Assert.False(Active("Furniture_Award_1"));
        // Hat buttons are numbered from one: Btn_Hat_1 is the owned hat 0, Btn_Hat_16 is the newly
        // owned hat 15, and Btn_Hat_2 is not owned, so only it shows its lock.
        Assert.Equal(new[] { false, true, false }, new[] { 1, 2, 16 }.Select(i => Active("Btn_Hat_" + i + "/Locking")));
        Assert.Equal(new[] { 0, 1 }, GameController.instance.totalPlayers.Select(p => p.type));

        // Dropping the button over the penguin spawns one Hat-tagged object named after the hat
        // index, and the penguin has picked it up after five seconds.
        host.Execute("drag Btn_Hat_16 Penguin1(Clone)", TextWriter.Null);
        Assert.Equal("15", Assert.Single(GameObject.FindGameObjectsWithTag("Hat")).name);
        host.Wait(5f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Hat"));
        Assert.Equal(15, GameController.instance.totalPlayers[1].hatIndex);
        Assert.True(Active("Penguin1(Clone)/Head/Hat15"));
        // The first penguin's record keeps -1, so the pickup changes only the wearer's record.
        Assert.Equal(new[] { -1, 15 }, UserDataManager.GetUserData().penguins.Select(p => p.hatIndex));
    }

    // The pickup finds the wearer's saved record by relive time, type, hat and attack style: records
    // that differ in one of them keep their hat.
    [Fact]
    public void HatPickupUpdatesTheSavedRecordOfTheWearer()
    {
        UserData save = NewSave(3);
        save.penguins[0] = new PenguinData(20, 0, 3, 1);
        save.penguins.Add(new PenguinData(20, 0, -1, 1));
        save.penguins.Add(new PenguinData(20, 0, 3, 2));
        save.penguins.Add(new PenguinData(25, 0, -1, 1));
        save.penguins.Add(new PenguinData(20, 1, -1, 1));
        Host host = Start("Home2", save);
        host.Wait(1f);
        // Buttons 5, 6 and 7 drop hats 4, 5 and 6.
        foreach (int hat in new[] { 5, 6, 7 })
        {
            host.Execute("drag Btn_Hat_" + hat + " Penguin0(Clone)", TextWriter.Null);
            host.Wait(5f);
        }

        int[] worn = GameController.instance.totalPlayers.Select(p => p.hatIndex).ToArray();
        // The first penguin keeps hat 3 even though every hat is dropped on it.
        Assert.Equal(3, worn[0]);
        // At least two of the three dropped hats must end up worn.
        Assert.True(worn.Count(h => h >= 4) >= 2);
        // This holds only if each pickup updated the saved record at the same index as its wearer,
        // although the five records differ in only one key field each.
        Assert.Equal(worn, UserDataManager.GetUserData().penguins.Select(p => p.hatIndex));
    }

    // Home, then the map, then a battle of types 0 and 1, where the music follows the controlled
    // penguin, and the battle's settings panel.
    [Fact]
    public void MusicFadesAndSettingsAreSaved()
    {
        string[] music = { "bgMusic", "0Music", "1Music", "2Music", "3Music", "4Music" };
        Host host = Start("Home2", TwoPenguins());
        host.Wait(3.5f);
        Assert.Equal((1f, 1f), (AudioManager.Instance.bgVolume, AudioManager.Instance.clipVolume));
        // At home the background music plays at 0.2 and the track of the type-0 penguin at 0.8.
        Assert.Equal(new[] { 0.2, 0.8, 0, 0, 0, 0 }, Volumes(music));
        Assert.True(QuatlityManager.Instance.shadowOn);
        Assert.Equal((true, false), (LanguageManager.Instance.engLanguage, LanguageManager.Instance.cnLanguage));

        foreach (string line in new[] { "click MapBtn", "wait 4", "click 3", "drag Card0 Slot0", "drag Card1 Slot1", "click StartGameBtn", "wait 7" })
        {
            host.Execute(line, TextWriter.Null);
        }
        Assert.Equal("Level3", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // In the battle the type-1 track joins at 0.2 while the type-0 penguin is still
        // controlled.
        Assert.Equal(new[] { 0.2, 0.8, 0.2, 0, 0, 0 }, Volumes(music));
        host.Execute("click Switch", TextWriter.Null);
        host.Wait(2.5f);
        // After Switch the controlled penguin is type 1, so the fade swaps the type-0 and type-1
        // levels.
        Assert.Equal(new[] { 0.2, 0.2, 0.8 }, Volumes("bgMusic", "0Music", "1Music"));

        foreach (string line in new[] { "click Btn_Menu", "wait 1.5", "click SettingBtn", "click Music2", "click ShadowOff", "click Chinese", "wait 3" })
        {
            host.Execute(line, TextWriter.Null);
        }
        // Music2 sets the music level to 0.5, which halves every target: 0.8 becomes 0.4 and 0.2
        // becomes 0.1.
        Assert.Equal(new[] { 0.1, 0.1, 0.4 }, Volumes("bgMusic", "0Music", "1Music"));
        Assert.Equal((0.5f, 0, 1, 0), (PlayerPrefs.GetFloat("bgVolume"), PlayerPrefs.GetInt("shadowOn"), PlayerPrefs.GetInt("cnLanguage"), PlayerPrefs.GetInt("engLanguage")));
    }

    // A settings control sets its value and saves it; the two languages exclude each other.
    [Fact]
    public void SettingControlSetsAndSavesItsValue()
    {
        Host host = Start("Home2");
        // The panel is switched on by hand so that the buttons' handlers run without the menu
        // click path.
        Host.Find("SettingPanel", true).SetActive(true);
        foreach (string name in new[] { "Sound1", "English", "Chinese" })
        {
            // English and then Chinese are clicked, so the result shows that the later language
            // clears the earlier one.
            Host.Find(name, true).GetComponent<Button>().onClick.Invoke();
        }
        // One frame lets the check images follow the new settings.
        host.Frame();
        Assert.Equal((0.25f, false, true), (AudioManager.Instance.clipVolume, LanguageManager.Instance.engLanguage, LanguageManager.Instance.cnLanguage));
        Assert.Equal(new[] { true, false }, new[] { "Chinese", "English" }.Select(c => Host.Find(c + "/Check", true).GetComponent<Image>().enabled));
        string saved = File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"));
        // The saved prefs file stores each value as a string with a type prefix, as these
        // substrings expect.
        Assert.Contains("\"clipVolume\":\"f:0.25\"", saved);
        Assert.Contains("\"engLanguage\":\"i:0\"", saved);
    }

    // Every fade works on the volume divided by bgVolume, so its targets scale with the saved level.
    [Fact]
    public void MusicVolumesScaleWithTheMusicSetting()
    {
        // CreateUserData clears PlayerPrefs, so the music level must be set after it or it would
        // be lost.
        UserDataManager.CreateUserData();
        PlayerPrefs.SetFloat("bgVolume", 0.5f);
        Host host = Start("Home2");
        host.Wait(3.5f);
        // At level 0.5 the targets 0.2 and 0.8 become 0.1 and 0.4.
        Assert.Equal(new[] { 0.1, 0.4 }, Volumes("bgMusic", "0Music"));

        // Saving writes bgVolume to PlayerPrefs, and 3.5 seconds lets the fades settle before the
        // volumes are read.
        void SetMusic(float volume)
        {
            AudioManager.Instance.bgVolume = volume;
            AudioManager.Instance.Save();
            host.Wait(3.5f);
        }
        SetMusic(0.25f);
        // At 0.25: 0.2 × 0.25 = 0.05 and 0.8 × 0.25 = 0.2.
        Assert.Equal(new[] { 0.05, 0.2 }, Volumes("bgMusic", "0Music"));
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("bgVolume"));

        // Music at 0 silences the sources; turned up again, they fade back.
        SetMusic(0f);
        Assert.Equal(new[] { 0.0, 0.0 }, Volumes("bgMusic", "0Music"));
        SetMusic(0.5f);
        Assert.Equal(new[] { 0.1, 0.4 }, Volumes("bgMusic", "0Music"));
    }

    // The engine's pause and quit messages reach the analytics: online time on resume, sign-off on quit.
    [Fact]
    public void AnalyticsReportResumePauseAndQuit()
    {
        Host host = Start("Home2");
        // The online time at start is one frame, 1/60 of a second.
        Assert.Equal("[Umeng] Event 100 totalOnlineTime=0.016666668", Umeng.GA.log[1]);
        host.Wait(1f);
        Umeng.GA.log.Clear();
        host.Execute("background", TextWriter.Null);
        host.Quit();
        // Substring(8) strips the "[Umeng] " prefix. The background command yields a pause
        // followed by a resume, and the resume reports 1 + 1/60 seconds of online time, after
        // which quitting signs off.
        Assert.Equal(new[] { "onPause", "onResume", "Event 100 totalOnlineTime=1.0166667", "ProfileSignOff", "onKillProcess" },
            Umeng.GA.log.Select(l => l.Substring(8)));
    }

    [Fact]
    public void F2WritesABlankPngOfTheScreenFromTheMinimapCamera()
    {
        Host host = Start("Home2");
        host.Execute("key F2", TextWriter.Null);
        host.Wait(0.1f);

        // The file name is a numeric stamp, then the scene name, then SmallMap.
        string file = Assert.Single(Directory.GetFiles(Application.dataPath, "*_Home2_SmallMap.png"));
        Assert.True(long.TryParse(Path.GetFileName(file).Split('_')[0], out _));
        byte[] png = File.ReadAllBytes(file);
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
        Assert.Equal(new byte[] { 0, 0, 7, 128, 0, 0, 4, 56 }, png.Skip(16).Take(8));
        var pixels = new MemoryStream();
        // The slice from offset 41 up to the last 12 bytes is inflated as one zlib stream of pixel
        // rows.
        new ZLibStream(new MemoryStream(png, 41, png.Length - 41 - 12), CompressionMode.Decompress).CopyTo(pixels);
        // Each of the 1080 rows holds one filter byte plus 1920 pixels of three bytes: 1080 × 5761
        // = 6,221,880 bytes.
        Assert.Equal(1080 * (1 + 1920 * 3), pixels.Length);
        Assert.All(pixels.ToArray(), b => Assert.Equal(0, b));
    }

    [Fact]
    public void SceneHelpersDoTheirPart()
    {
        Host host;
        // The scene is started at 1024×768 so that the loading screen's resolution-dependent scale
        // and layout can be checked.
        Screen.SetResolution(1024, 768, true);
        try
        {
            host = Start("Home2", TwoPenguins());
            Transform loading = Host.Find("Loading", true).transform;
            Assert.Equal(new Vector3(1f, 1.34f, 1f), loading.localScale);
            Assert.Equal(0.78f, loading.Find("Text1").localScale.y);
            Assert.Equal(new Vector2(90f, 250f), loading.Find("Circle").GetComponent<RectTransform>().anchoredPosition);
        }
        finally
        {
            // The finally block restores 1920×1080 even when an assertion fails, since later
            // checks and tests rely on that size.
            Screen.SetResolution(1920, 1080, true);
        }
        Canvas menu = Host.Find("MenuPanel", true).GetComponent<Canvas>();
        Assert.Equal((true, 20), (menu.overrideSorting, menu.sortingOrder));
        Renderer snow = GameObject.Find("Snow").GetComponent<Renderer>();
        Assert.Equal(("Effect", 5), (snow.sortingLayerName, snow.sortingOrder));
        GameController gc = GameController.instance;
        gc.ShowFx(gc.inWaterFx, 1f, Vector3.zero);
        // Effects shown through ShowFx get the same sorting order as the snow.
        Assert.Equal(5, GameObject.Find("InWaterFx(Clone)").GetComponent<Renderer>().sortingOrder);

        Host.Find("MenuPanel", true).SetActive(true);
        gc.levelStars[1].enabled = false;
        // The thumb image of each star follows that star's enabled flag within a second.
        host.Wait(1f);
        Assert.Equal(new[] { true, false }, new[] { 0, 1 }.Select(i => gc.levelStars[i].transform.Find("Thumb").GetComponent<Image>().enabled));
        Transform penguin = gc.totalPlayers[1].transform;
        // The shadow sits one unit above the penguin and lies flat, turned 90 degrees about x.
        Assert.Equal(penguin.position + Vector3.up, penguin.Find("Shadow").position);
        // Unity's quaternion == compares approximately, which tolerates rounding in the rotation.
        Assert.True(Quaternion.Euler(90f, 0f, 0f) == penguin.Find("Shadow").rotation);

        GameObject splash = Object.Instantiate(gc.prefabPlayers[4].GetComponent<PlayerController>().snowBallPrefab.GetComponent<SnowBall>().hitFx);
        Rigidbody lump = splash.GetComponentInChildren<Rigidbody>();
        // The lump is kinematic at 0.4 seconds and not at 0.6 seconds, so the switch happens
        // between the two.
        host.Wait(0.4f);
        Assert.True(lump.isKinematic);
        host.Wait(0.2f);
        Assert.False(lump.isKinematic);

        // A penguin whose agent type no surface was built for takes the stage's type (it shows after 5 s).
        gc.prefabPlayers[2].GetComponentInChildren<NavMeshAgent>(true).agentTypeID = 7;
        PlayerController third = gc.GeneratePlayer(1, new PenguinData(30, 2, -1));
        // The wait runs past the 5 seconds after which the penguin shows.
        host.Wait(5.5f);
        Assert.Equal(0, third.GetComponentInChildren<NavMeshAgent>().agentTypeID);
    }

    // Click-to-move: the start's tap sends the AI penguin's agent to the ground point under it.
    [Fact]
    public void TapSendsAgentsToTheGroundPoint()
    {
        Host host = Start("Home2", TwoPenguins());
        host.Wait(1f);
        Vector3 screen = Camera.main.WorldToScreenPoint(new Vector3(6f, 0f, 6f));
        // Invariant formatting keeps the decimal point regardless of the machine's culture, so the
        // command parser reads the coordinates correctly.
        host.Execute(System.FormattableString.Invariant($"tap {screen.x} {screen.y}"), TextWriter.Null);
        NavMeshAgent agent = GameController.instance.totalPlayers[1].GetComponentInChildren<NavMeshAgent>();
        // Within 0.1 of the point, which allows for the agent destination being snapped onto the
        // navmesh.
        Assert.True(Vector3.Distance(new Vector3(6f, 0f, 6f), agent.destination) < 0.1f);
    }
}
