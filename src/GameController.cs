/*
 * Runs a two-team match scene: it spawns penguins from per-team status queues, throws a fish into
 * play, counts scores, cycles wind events, points on-screen arrows at the current target and the
 * nearest wind shelter, and on a deciding score grants stars and awards and shows a victory or
 * defeat panel. Awake resets the start and end flags and registers for ad results. Start wires the
 * UI, runs LevelInit for non-main levels and, one second later, starts the wind coroutine, sets
 * gameStart and throws the fish. Update then runs the clock and arrows until AddScore ends the
 * round. Scores, nextFishTeam and the flags are static, so they survive the scene reload that
 * starts each new round; only Reset clears them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TelriNex;
using MovementEffects;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Event = TelriNex.Event;

/// <summary>
/// Scene-wide match controller. Other code reaches it through the static instance field, which
/// Awake assigns.
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Cast to int, this value builds scene names ("Level" + value), PlayerPrefs keys and indexes
    /// into starsData and the small-map children. LevelType.main skips the level setup and the win
    /// handling.
    /// </summary>
    public LevelType levelType;
    /// <summary>
    /// Set in Awake to the newest controller. It is not cleared on destroy, so it refers to the
    /// last scene's controller until the next Awake runs.
    /// </summary>
    public static GameController instance;
    public Animator windUITips;
    public GameObject gameStartCountDown;
    public GameObject gameOver;

    public const float gameStartCountDownTimer = 1f;
    /// <summary>
    /// Match length in seconds, 600 s being ten minutes. Reset restores currentTotalTimer to this
    /// value, and the limitTime star check measures elapsed time against it.
    /// </summary>
    public const float gameTotalTimer = 600f;

    /// <summary>
    /// Static, so it outlives scene loads. Update does nothing while it is true, and AddScore sets
    /// it after every score. Awake sets it back to false when the reloaded scene starts.
    /// </summary>
    public static bool gameEnd = false;
    /// <summary>
    /// Becomes true one second after Start, in the delayed callback. Until then Update returns
    /// early, so the clock and arrows stay frozen.
    /// </summary>
    public static bool gameStart = false;
    /// <summary>
    /// Set by Update once the clock reaches zero. Reset does not clear it.
    /// </summary>
    public static bool timeIsUp = false;
    /// <summary>
    /// Counts down in Update. It is static, so the remaining time carries over across round reloads
    /// until Reset restores it to gameTotalTimer.
    /// </summary>
    private static float currentTotalTimer = gameTotalTimer;
    /// <summary>
    /// Set once, when time runs out with the scores tied. From then on AddScore ends the match at
    /// the first score that breaks the tie.
    /// </summary>
    private bool inOverTime = false;
    /// <summary>
    /// Round-robin cursor into team1RebornPositions. GeneratePlayer takes it modulo the array
    /// length, so spawns cycle through the points.
    /// </summary>
    private int lastTeam1RebornPositionIndex;
    private int lastTeam2RebornPositionIndex;
    /// <summary>
    /// Full height, in UI units, of a team's score fill bar. The bar grows in proportion to score /
    /// maxScore.
    /// </summary>
    private const float imgTopFullLength = 200f;

    /// <summary>
    /// Static list that Reset empties. This controller only clears it; it never adds to it.
    /// </summary>
    public static List<string> brokenIceNames = new List<string>();
    [HideInInspector]
    public List<int> collectionObjectIdList = new List<int>();
    [HideInInspector]
    public int collectionNum;
    /// <summary>
    /// Result-screen star icons. Each checkTargetAwards_* shows the first N of them, where N is the
    /// earned star count.
    /// </summary>
    public GameObject[] Stars;
    public Animator MenuPanelAnimator;
    public Button quitBtn;
    public Button continueBtn;
    public Button replayBtn;
    public Button settingBtn;
    public Button closeMenuBtn;

    public Text endResultText;
    public Text remainTimeText;
    public Text team1ScoreText;
    public Text team2ScoreText;
    public GameObject[] team1Scores;
    public GameObject[] team2Scores;
    public Image team1FillImg;
    public Image team2FillImg;

    public Image fadeImg;
    public GameObject moveArea;
    public GameObject DefeatPanel;
    public Text defeat_team1ScoreText;
    public Text defeat_team2ScoreText;
    public Transform defeat_team1Fishes;
    public Transform defeat_team2Fishes;
    public Button defeat_Back2MapBtn;
    public Button defeat_ContinueBtn;

    public GameObject VictoryPanel;
    public Text victory_team1ScoreText;
    public Text victory_team2ScoreText;
    public Transform victory_team1Fishes;
    public Transform victory_team2Fishes;
    public Button victory_Back2MapBtn;
    public Button victory_ContinueBtn;

    public Animator settingAnimator;
    public Button setting_continueBtn;
    public Button setting_closeBtn;

    public SmallMapItem smallMapItemObj;
    public Transform smallMaps;
    private RectTransform arrow;
    public RectTransform arrrow_king;
    public RectTransform arrow_fish;
    public RectTransform arrow_windzone;

    /// <summary>
    /// Screen bounds that keep the arrows inside the canvas. UpdateArrow and UpdateWindZoneArrow
    /// both recompute them on every call.
    /// </summary>
    int widthMax;
    int widthMin;
    int heightMax;
    int heightMin;

    public Image[] levelStars;
    public Text[] ruleText;

    private Color gray = new Color(0.42745098f, 0.32941177f, 0.2627451f, 1f);

    private RectTransform canvasRect;
    private CameraFollow cameraFollow;
    /// <summary>
    /// Spawns a copy of the prefab at the given world position and destroys it after time seconds.
    /// </summary>
    public void ShowFx(GameObject fxPrefab, float time, Vector3 position)
    {
        var fx = Instantiate(fxPrefab);
        fx.transform.position = position;
        Destroy(fx, time);
    }

    /// <summary>
    /// Reload handler for ad results. Every listed result reloads the current level, which starts
    /// the next round after AddScore has shown an ad. Any other string is ignored.
    /// </summary>
    public void ProcessAdsEvent(string result)
    {
        switch (result)
        {
            case "onAdDismissed":
            case "adUnready":
            case "onAdFailed":
            {
                ReloadScene();
            }
                break;
            case "onAdClick":
            {
                ReloadScene();
            }
                break;
        }
    }
    /// <summary>
    /// Runs before Start. It caps the frame rate, clears the round flags after a scene reload, and
    /// publishes this instance.
    /// </summary>
    public void Awake()
    {
        Application.targetFrameRate = 60;

        gameEnd = false;
        gameStart = false;
        // From() makes the fade run from alpha 1 back to the image's current alpha, so the scene
        // fades in. The image is then disabled so it stops covering the UI.
        fadeImg.DOFade(1f, 0.5f)
            .From()
            .OnComplete(() =>
            {
                fadeImg.enabled = false;
            });
        instance = this;

        gameEnd = false;
        // The two labels are cross-wired on purpose here and everywhere else. team1ScoreText shows
        // team2Score as a weight of 40 kg plus 20 kg per point, so with team2Score = 2 it reads
        // "80kg".
        team1ScoreText.text = (team2Score*20+40) + "kg";
        team2ScoreText.text = (team1Score*20+40) + "kg";
        // Collects penguins already placed in the scene, so GetMyTeamNum counts them before any
        // spawning.
        foreach (var player in FindObjectsOfType<PlayerController>())
        {
            totalPlayers.Add(player);
        }

        // A prototype AudioSource taken from a sibling named AudioSourcePrefab. PlaySound clones
        // it for every sound effect.
        audioTempObj = transform.parent.Find("AudioSourcePrefab").GetComponent<AudioSource>();
        // The wind loop is only assigned when a WindBg object exists. It starts muted and the wind
        // coroutine fades it in and out.
        if (GameObject.Find("WindBg")) {
            windBg = GameObject.Find("WindBg").GetComponent<AudioSource>();
        windBg.volume = 0f;
        }
        // Paired with the UnRegister in OnDestroy, so a destroyed controller gets no further ad
        // callbacks.
        Event.EventRegister<string>.Register(Event.EventDefine.Ads, ProcessAdsEvent);
    }

    public void OnDestroy()
    {
        Event.EventRegister<string>.UnRegister(Event.EventDefine.Ads, ProcessAdsEvent);
    }

    /// <summary>
    /// Wind that is currently blowing, stored in currentWindDirectionProperty. SetWindDirection
    /// sets it to the drawn direction after the 3 s warning and back to none 3 s later.
    /// </summary>
    public WindDirection currentWindDirection
    {
        get => currentWindDirectionProperty.propValue;
        set => currentWindDirectionProperty.propValue = value;
    }

    /// <summary>
    /// Starts at WindDirection.none.
    /// </summary>
    public Event.EventProperty<WindDirection> currentWindDirectionProperty = new Event.EventProperty<WindDirection>(WindDirection.none);

    /// <summary>
    /// Listener added in OnEnable and removed in OnDisable. Its body is empty.
    /// </summary>
    private void updateWindDirectionProperty(WindDirection value)
    {
    }

    private void OnEnable()
    {
        currentWindDirectionProperty.AddSetListener(updateWindDirectionProperty);
    }

    private void OnDisable()
    {
        currentWindDirectionProperty.RemoveSetListener(updateWindDirectionProperty);
    }

    private Button menuBtn;

    /// <summary>
    /// Opens the pause menu only when it is not already open and the game runs at normal speed.
    /// This keeps it from stacking over the settings panel or an existing pause.
    /// </summary>
    private void menuBtn_OnClick()
    {
        if (!MenuPanelAnimator.gameObject.activeSelf && Time.timeScale == 1)
        {
            MenuPanelAnimator.gameObject.SetActive(true);
            MenuPanelAnimator.Play("Open", 0, 0);
            InitMenuPanel();
            // The pause starts 1 s later so the "Open" animation can play. An Animator using
            // scaled time would freeze once timeScale is 0. Leaving the menu first cancels it.
            Timing.Instance.CallDelayedOnInstance(1f, () => { Time.timeScale = 0; }, "menuPause");
        }
    }

    /// <summary>
    /// Fills the pause menu with this level's saved stars and its three star rules. It reads
    /// levelData, so it needs LevelInit to have run.
    /// </summary>
    public void InitMenuPanel()
    {
        var userData = Home.userData;
        // starsData is indexed from zero while level numbers start at 1, hence level - 1.
        var stars =  userData.starsData[levelData.level-1];
      
        // Lights the first `stars` icons. With 2 saved stars, icons 0 and 1 show and icon 2 stays
        // off.
        for (int i = 0; i < 3; i++)
        {
            levelStars[i].enabled =  stars> i;
        }
        // Rule templates for each target type, with "%" as the placeholder for the threshold.
        // Collection is the default when no other type matches.
        string key = "在游戏中收集 % 颗星星";
        if (levelData.target.targetType == GameTargetType.limitPlayerNum) key = "使用不多于 % 只企鹅赢得比赛";
        else if (levelData.target.targetType == GameTargetType.limitTime) key = "在 % 秒内赢得比赛";
        else if (levelData.target.targetType == GameTargetType.limitWeight) key = "我们的国王体重不超过 %kg";

        // Each of the three rules puts its star level's threshold into the template. "&" is
        // removed for the first rule and replaced with "s" for the second and third.
        var ruleStr = key.Replace("%", levelData.target.level1_value.ToString());
        ruleStr = ruleStr.Replace("&", "");
        ruleText[0].text = ruleStr;
        ruleStr = key.Replace("%", levelData.target.level2_value.ToString());
        ruleStr = ruleStr.Replace("&", "s");
        ruleText[1].text = ruleStr;
        ruleStr = key.Replace("%", levelData.target.level3_value.ToString());
        ruleStr = ruleStr.Replace("&", "s");
        ruleText[2].text = ruleStr;
    }

    public Animator loadingAnimation;

    /// <summary>
    /// Clears the static match state before leaving, so the next battle starts from 0–0 with a full
    /// clock.
    /// </summary>
    public void GotoMapScene()
    {
        Reset();
        // The loading overlay doubles as a guard: while it is active, further navigation requests
        // are ignored.
        if (!loadingAnimation.gameObject.activeSelf)
        {
            loadingAnimation.gameObject.SetActive(true);
            loadingAnimation.Play("LoadIn", 0, 0);
            AudioManager.Instance.SetMapMusic();
            StartCoroutine(
                LoadScene("Map"));
        }
    }

    /// <summary>
    /// Reloads the current level scene without calling Reset. This is how a new round keeps its
    /// static scores; callers that want a fresh match call Reset first.
    /// </summary>
    public void ReloadScene()
    {
        if (!loadingAnimation.gameObject.activeSelf)
        {
            loadingAnimation.gameObject.SetActive(true);
            loadingAnimation.Play("LoadIn", 0, 0);
            
            GAManager.Instance.StartLevel("Level" + (int) levelType);
            StartCoroutine(
                LoadScene("Level" + (int) levelType));
        }
    }
    /// <summary>
    /// Same pattern as GotoMapScene, with home music and the Home2 scene.
    /// </summary>
    public void GotoHomeScene()
    {
        Reset();

        if (!loadingAnimation.gameObject.activeSelf)
        {
            loadingAnimation.gameObject.SetActive(true);
            loadingAnimation.Play("LoadIn", 0, 0);
            AudioManager.Instance.SetHomeMusic();

            StartCoroutine(
                LoadScene("Home2"));
        }
    }

    public Transform[] team1RebornPositions;
    public Transform[] team2RebornPositions;
    public GameObject[] prefabPlayers;
    /// <summary>
    /// Angle range, in whole degrees, from which GenerateFish draws the fish's throw direction.
    /// </summary>
    public int randomFishMinAngle = 0;
    public int randomFishMaxAngle = 180;
    public int fishJumpPower = 15;
    /// <summary>
    /// Horizontal impulse range for the fish throw. The int Random.Range excludes the maximum, so
    /// 15 to 18 yields 15, 16 or 17.
    /// </summary>
    public int fishRandomMinRange = 15;
    public int fishRandomMaxRange = 18;

    /// <summary>
    /// Holds the loading screen for 3 s of scaled time, then loads the scene in the background.
    /// Activation is held back until loading is done.
    /// </summary>
    public IEnumerator LoadScene(string scene,System.Func<float> action= null)
    {
        yield return new WaitForSeconds(3f);
        var ao = SceneManager.LoadSceneAsync(scene);

        // With activation off, Unity stops progress at exactly 0.9. The WaitUntil below therefore
        // waits for that value and then lets the scene switch.
        ao.allowSceneActivation = false;

        yield return new WaitUntil(() => ao.progress == 0.9f);

        ao.allowSceneActivation = true;
        // The optional callback returns an extra delay in seconds, which is awaited after
        // activation.
        if (action != null)
        {
            yield return new WaitForSeconds(action());
        }
    }

    [HideInInspector]
    public NavMeshSurface[] navMeshSurface;
    [HideInInspector]
    public AudioSource audioSource;

    public GameObject SwitchBtn;
    public GameObject JumpBtn;
    public GameObject BoomAttackBtn;
    public GameObject SprintBtn;
    public GameObject SnowAttackBtn;
    public GameObject AntiAttackBtn;

    public GameObject TopPanel;

    public GameObject ThrowJoystick;
    public GameObject MoveJoystick;

    [HideInInspector]
    public PlayerController currentFishPlayer;
    [HideInInspector]
    public List<WindSafeArea> safeAreas;

    /// <summary>
    /// One-time scene setup. The order matters: LevelInit must build the status lists and levelData
    /// before the score widgets read levelData.maxScore, and the delayed block waits 1 s so the
    /// loading fade-out can finish.
    /// </summary>
    public void Start()
    {
        audioSource = GetComponent<AudioSource>();
        loadingAnimation.gameObject.SetActive(true);
        loadingAnimation.Play("LoadOut", 0, 0);
        // After the fade-out, the overlay's first three children are re-enabled and the overlay
        // hidden, so it is ready to play "LoadIn" again on the next navigation.
        Timing.CallDelayed(1f, () =>
        {
            loadingAnimation.transform.GetChild(0).gameObject.SetActive(true);
            loadingAnimation.transform.GetChild(1).gameObject.SetActive(true);
            loadingAnimation.transform.GetChild(2).gameObject.SetActive(true);
            loadingAnimation.gameObject.SetActive(false);
        });
        // The menu button is optional. Scenes without a Btn_Menu object have no pause menu.
        if (GameObject.Find("Btn_Menu") != null)
        {
            menuBtn = GameObject.Find("Btn_Menu").GetComponent<Button>();
            menuBtn.onClick.AddListener(menuBtn_OnClick);
        }

        navMeshSurface = FindObjectsOfType<NavMeshSurface>();
        safeAreas.AddRange(FindObjectsOfType<WindSafeArea>());
        if (levelType != LevelType.main)
        {
            LevelInit();

            for (int i = 0;i<3;i++)
            {
                // Score pips are cross-wired like the labels: team1Scores shows team2Score. Three
                // pips are lit while that score is above 0, 1 and 2.
                team1Scores[i].SetActive(team2Score > i);
                team2Scores[i].SetActive(team1Score > i);
            }

            // Bar height is score / maxScore × 200. With team2Score = 1 and maxScore = 3,
            // team1FillImg is 66.7 units tall and 130 wide. The double cast avoids integer
            // division.
            team1FillImg.rectTransform.sizeDelta = new Vector2(130,(float)((double)team2Score / levelData.maxScore * imgTopFullLength));
            team2FillImg.rectTransform.sizeDelta = new Vector2(130, (float)((double)team1Score / levelData.maxScore * imgTopFullLength));
            
        }
        // The snow particle system is the camera's first grandchild. The four wind effects are its
        // siblings at indices 1–4, so this hierarchy must stay in that order.
        snowFx = Camera.main.transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>();
        var emission = snowFx.emission;
        // Snow falls at 40 particles per second for the whole match. SetWindDirection only changes
        // its force.
        emission.rateOverTime = 40f;

        rightWind = snowFx.transform.parent.GetChild(1).gameObject;
        leftWind = snowFx.transform.parent.GetChild(2).gameObject;
        downWind = snowFx.transform.parent.GetChild(3).gameObject;
        upWind = snowFx.transform.parent.GetChild(4).gameObject;

        // The delay keeps the clock and arrows frozen until the intro is done.
        Timing.CallDelayed(1f, () =>
        {
            StartCoroutine(SetWindDirection());
            gameStartCountDown.SetActive(true);
            gameStart = true;
            // nextFishTeam is static and AddScore sets it to the team that conceded. Each reloaded
            // round therefore throws the fish toward that team.
            if (levelType != LevelType.main)
                GenerateFish(nextFishTeam);
        });
        
        DefeatPanel.SetActive(false);
        defeat_Back2MapBtn.onClick.AddListener(GotoMapScene);
        // Unlike ReloadScene, this skips the loading overlay and resets first, so the level
        // restarts from 0–0.
        defeat_ContinueBtn.onClick.AddListener(() =>
        {
            Reset();

            SceneManager.LoadScene("Level" + (int) levelType);
        });
        VictoryPanel.SetActive(false);
        victory_Back2MapBtn.onClick.AddListener(GotoMapScene);
        victory_ContinueBtn.onClick.AddListener(() =>
        {
            Reset();

            SceneManager.LoadScene("Level" + (int) levelType);
        });
        MenuPanelAnimator.gameObject.SetActive(false);
        settingAnimator.gameObject.SetActive(false);
        // Quitting also marks the battle tutorial as done, so it is not shown again.
        quitBtn.onClick.AddListener(() =>
        {
            // Each resume path first cancels the pending "menuPause" call; otherwise the pause
            // could land after the menu closes. It then restores normal time.
            Timing.Instance.KillCoroutinesOnInstance("menuPause");
            Time.timeScale = 1;
            Reset();
            PlayerPrefs.SetInt("newBieGuideBattle",1);
            PlayerPrefs.Save();
            GotoMapScene();
        });
        continueBtn.onClick.AddListener(() =>
        {
            Timing.Instance.KillCoroutinesOnInstance("menuPause");
            Time.timeScale = 1;
            MenuPanelAnimator.Play("Closed", 0, 0);
            // The panel is hidden only after the 1 s "Closed" animation has played.
            Timing.Instance.CallDelayedOnInstance(1f, () => { MenuPanelAnimator.gameObject.SetActive(false); });
        });
        replayBtn.onClick.AddListener(() =>
        {
            Timing.Instance.KillCoroutinesOnInstance("menuPause");
            Time.timeScale = 1;
            Reset();
            ReloadScene();
            
          
        });
        closeMenuBtn.onClick.AddListener(() =>
        {
            Timing.Instance.KillCoroutinesOnInstance("menuPause");
            Time.timeScale = 1;
            MenuPanelAnimator.Play("Closed", 0, 0);
            Timing.Instance.CallDelayedOnInstance(1f, () => { MenuPanelAnimator.gameObject.SetActive(false); });
        });

        // Switching to settings keeps the game paused: timeScale stays 0 and the pending pause is
        // not cancelled.
        settingBtn.onClick.AddListener(() =>
        {
            MenuPanelAnimator.Play("Closed", 0, 0);
            Timing.Instance.CallDelayedOnInstance(1f, () => { MenuPanelAnimator.gameObject.SetActive(false); });
            settingAnimator.gameObject.SetActive(true);
            settingAnimator.Play("Open", 0, 0);
        });
        setting_continueBtn.onClick.AddListener(() =>
        {
            Timing.Instance.KillCoroutinesOnInstance("menuPause");
            Time.timeScale = 1;
            settingAnimator.Play("Closed", 0, 0);
            // The settings panel uses a 1.5 s close delay, longer than the menu's 1 s.
            Timing.Instance.CallDelayedOnInstance(1.5f, () => { settingAnimator.gameObject.SetActive(false); });
        });
        setting_closeBtn.onClick.AddListener(() =>
        {
            Timing.Instance.KillCoroutinesOnInstance("menuPause");
            Time.timeScale = 1;
            settingAnimator.Play("Closed", 0, 0);
            Timing.Instance.CallDelayedOnInstance(1.5f, () => { settingAnimator.gameObject.SetActive(false); });
        });

        QuatlityManager.Instance.Init();
        AudioManager.Instance.Init();
        LanguageManager.Instance.Init();
    }

    /// <summary>
    /// Returns the static match state to a fresh match: both scores 0, a full clock, both flags
    /// false, no broken-ice names. It is static so scene-change code can call it before leaving.
    /// </summary>
    public static void Reset()
    {
        team1Score = 0;
        team2Score = 0;
        currentTotalTimer = gameTotalTimer;
        gameEnd = false;
        gameStart = false;
        brokenIceNames.Clear();
    }

    [HideInInspector]
    public LevelData levelData;
    [HideInInspector]
    public int enemyNumLimit = 0;
    [HideInInspector]
    public int selfNumLimit = 0;

    /// <summary>
    /// Counts entries in totalPlayers on the given team. TryBornPlayer compares this count with the
    /// team's limit.
    /// </summary>
    public int GetMyTeamNum(int team)
    {
        var count = 0;
        foreach (var player in totalPlayers)
        {
            if (player.team == team)
                count++;
        }

        return count;
    }

    [HideInInspector]
    public int maxScore = 1;

    /// <summary>
    /// Loads the level definition and builds each team's queue of PlayerStatus entries, then spawns
    /// the first penguins up to each team's limit. It is only called for non-main levels.
    /// </summary>
    public void LevelInit()
    {
        levelData = Map.currentSelectedLevelData;
        // Falls back to the map data indexed by levelType when no level was picked on the map, for
        // example when the scene is started directly.
        if(levelData==null)levelData = UserDataManager.GetMapData()[(int) levelType];
        maxScore = levelData.maxScore;
        var userData = Home.userData;
        if(userData==null)userData = Home.userData = UserDataManager.GetUserData();
        if (levelType != LevelType.main)
        {
            // The small-map children are ordered by level, with level 1 at index 0.
            smallMaps.GetChild((int) levelType - 1).gameObject.SetActive(true);
        }
        collectionNum = PlayerPrefs.GetInt((int) levelType + "_TargetAwards_Collection");
        enemyNumLimit = levelData.enemyNumLimit;
        selfNumLimit = levelData.selfNumLimit;

        // On the tutorial's first turn of level1_2, no enemies spawn and only one friendly penguin
        // does.
        if (isNewbieGuide_Level2() && levelType == LevelType.level1_2 && getGameTurn() == 1)
        {
            enemyNumLimit = 0;
            selfNumLimit = 1;
        }
        // One enemy status per configured enemy penguin. Each one is briefly activated so Init can
        // run, then hidden, and queued in Wait state.
        for (int i = 0; i < levelData.enemyPenguins.Count; i++)
        {
            var teamStatus =
                Instantiate(team2ReliveStatus, team2ReliveStatus.transform.parent);
            teamStatus.gameObject.SetActive(true);
            teamStatus.Init();
            teamStatus.team = 2;
            teamStatus.gameObject.SetActive(false);
            teamStatus.data = levelData.enemyPenguins[i];
            teamStatus.SetWait();
            team2PlayerStatusList.Add(teamStatus);
        }

        // Null slots in the player's battle order are skipped. Team 1 statuses stay visible,
        // unlike the enemy ones.
        var penguins = Map.battleOrder.Where(a => (a != null)).ToArray();

        for (int i = 0; i < penguins.Length; i++)
        {
            var teamStatus =
                Instantiate(team1ReliveStatus, team1ReliveStatus.transform.parent);
            teamStatus.gameObject.SetActive(true);
            teamStatus.team = 1;
            teamStatus.data = penguins[i];
            teamStatus.SetWait();
            team1PlayerStatusList.Add(teamStatus);
        }

        TryBornPlayer();

        AdsManager.Instance.CacheAds();
    }

    public static int team1Score = 0;
    public static int team2Score = 0;

    /// <summary>
    /// Wind cycle of 3 s warning, 3 s blowing and 15 s calm, repeated until gameEnd is true at the
    /// end of a cycle. Levels without wind, or with no levelData, hide the wind tips and stop at
    /// once.
    /// </summary>
    public IEnumerator SetWindDirection()
    {
        if (levelData == null || !levelData.hasWind)
        {
            windUITips.gameObject.SetActive(false);
            yield break;
        }
            
        do
        {
            // Waits 5 s before each draw while the match has not started.
            if (!gameStart)
                yield return new WaitForSeconds(5f);

            // The int overload excludes 4, so values 0–3 are drawn and cast to WindDirection.
            var randomDirection = Random.Range(0, 4);
            foreach (var area in safeAreas)
            {
                area.ShowWindDirection((WindDirection) randomDirection);
            }

            // The warning phase publishes only nextWindDirection. currentWindDirection stays none
            // until the warning is over.
            nextWindDirection = (WindDirection) randomDirection;

            // The calm state is random drift of -2 to 2 on every axis. Each case below replaces
            // one axis with a 0 to ±15 range, so snow blows visibly in that direction.
            var force = snowFx.forceOverLifetime;
            force.x = new ParticleSystem.MinMaxCurve(-2f, 2);
            force.y = new ParticleSystem.MinMaxCurve(-2f, 2);
            force.z = new ParticleSystem.MinMaxCurve(-2f, 2);

            leftWind.SetActive(false);
            rightWind.SetActive(false);
            upWind.SetActive(false);
            downWind.SetActive(false);
            windUITips.gameObject.SetActive(true);
            switch ((WindDirection) randomDirection)
            {
                case WindDirection.up:
                    upWind.SetActive(true);
                    windUITips.Play("WindUp", 0, 0f);
                    force.z = new ParticleSystem.MinMaxCurve(0, 15f);
                    break;
                case WindDirection.down:
                    downWind.SetActive(true);
                    windUITips.Play("WindDown", 0, 0f);
                    force.z = new ParticleSystem.MinMaxCurve(0, -15f);
                    break;
                case WindDirection.left:
                    leftWind.SetActive(true);
                    windUITips.Play("WindLeft", 0, 0f);
                    force.x = new ParticleSystem.MinMaxCurve(0, -15f);
                    break;
                case WindDirection.right:
                    rightWind.SetActive(true);
                    windUITips.Play("WindRight", 0, 0f);
                    force.x = new ParticleSystem.MinMaxCurve(0, 15f);
                    break;
                default:
                break;
            }
            windBg.volume = 0;
            // The tween runs on the volume as a fraction of bgVolume. It reads volume / bgVolume
            // and writes fraction × bgVolume, so with bgVolume 0.8 it reaches 0.4 in 2 s.
            DOTween.To(() => windBg.volume / AudioManager.Instance.bgVolume, a => { windBg.volume = a * AudioManager.Instance.bgVolume; }, 0.5f, 2f);
            yield return new WaitForSeconds(3f);

            // After the 3 s warning the wind becomes active for 3 s. Code that reads
            // currentWindDirection reacts only during this window.
            currentWindDirection = (WindDirection) randomDirection;
            yield return new WaitForSeconds(3f);
            DOTween.To(() => windBg.volume / AudioManager.Instance.bgVolume, a => { windBg.volume = a * AudioManager.Instance.bgVolume; }, 0f, 1f);
            // Clears both directions. The safe areas below are then given none, which clears their
            // indicator.
            nextWindDirection = WindDirection.none;
            currentWindDirection = WindDirection.none;
            windUITips.gameObject.SetActive(false);

            force.x = new ParticleSystem.MinMaxCurve(-2f, 2);
            force.y = new ParticleSystem.MinMaxCurve(-2f, 2);
            force.z = new ParticleSystem.MinMaxCurve(-2f, 2);

            leftWind.SetActive(false);
            rightWind.SetActive(false);
            upWind.SetActive(false);
            downWind.SetActive(false);

            foreach (var area in safeAreas)
            {
                area.ShowWindDirection(currentWindDirection);
            }

            // Restores speeds after the gust: carriers of the fish get their fish slowdown factor,
            // everyone else gets their normal speed back.
            foreach (var player in totalPlayers)
            {
                if (!player.hasFish)
                {
                    player.resetSpeedBuff();
                }
                else
                {
                    player.speedFactor = player.fishSpeedDeBuff;
                }
            }

            yield return new WaitForSeconds(15f);
        } while (!gameEnd);
    }

    public PlayerStatus team1ReliveStatus;
    public PlayerStatus team2ReliveStatus;
    /// <summary>
    /// Every penguin known to this controller, whether placed in the scene or spawned by
    /// GeneratePlayer. It drives team counts, wind speed resets and the tutorial arrow.
    /// </summary>
    public List<PlayerController> totalPlayers;

    [HideInInspector]
    public List<PlayerStatus> team1PlayerStatusList = new List<PlayerStatus>();
    [HideInInspector]
    public List<PlayerStatus> team2PlayerStatusList = new List<PlayerStatus>();

    /// <summary>
    /// For each team, spawns waiting penguins in list order until the team reaches its limit. With
    /// selfNumLimit 3 and one team-1 penguin alive, the first two Wait entries are spawned and set
    /// online.
    /// </summary>
    public void TryBornPlayer()
    {
        var team1Num = GetMyTeamNum(1);
        if (team1Num < selfNumLimit)
        {
            var maxNum = selfNumLimit - team1Num;
            for (int i = 0; i < team1PlayerStatusList.Count; i++)
            {
                if (team1PlayerStatusList[i].currentBattleState == BattleState.Wait)
                {
                    if (maxNum > 0)
                    {
                        maxNum--;
                        var newPlayer = GeneratePlayer(1, team1PlayerStatusList[i].data);
                        newPlayer.playerStatus = team1PlayerStatusList[i];
                        team1PlayerStatusList[i].SetOnline();
                    }
                }
            }
        }

        var team2Num = GetMyTeamNum(2);
        if (team2Num < enemyNumLimit)
        {
            var maxNum = enemyNumLimit - team2Num;
            for (int i = 0; i < team2PlayerStatusList.Count; i++)
            {
               if (team2PlayerStatusList[i].currentBattleState == BattleState.Wait)
                    {
                        if (maxNum > 0)
                        {
                            maxNum--;
                            var newPlayer = GeneratePlayer(2, team2PlayerStatusList[i].data);
                        newPlayer.playerStatus = team2PlayerStatusList[i];
                        team2PlayerStatusList[i].SetOnline();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Spawns the fish at generateFishPosition and throws it with a random impulse toward one
    /// team's side. Team 1 gets +x, team 2 gets -x, and -1 picks one of the two at random.
    /// </summary>
    public void GenerateFish(int team)
    {
        // In the level1_1 tutorial's first turn no fish is thrown.
        if (isNewbieGuide() && getGameTurn() == 1 && levelType==LevelType.level1_1)
        {
            return;
        }

        Debug.LogError("GenerateFish");
        fish = Instantiate(fishPrefab, generateFishPosition).GetComponent<Rigidbody>();
        fish.transform.localPosition = Vector3.zero;
        fish.transform.localRotation = Quaternion.identity;
        var dirx = team == 1 ? 1 : -1;
        if (team == -1)
        {
            team = Random.Range(1, 3);
            dirx = team == 1 ? 1 : -1;
        }
        // A negative dirx mirrors the angle, so the z part changes sign. For example 90° at range
        // 15 gives (0, 0, 15) for team 1 and (0, 0, -15) for team 2, plus 15 upward.
        var angle = Random.Range(randomFishMinAngle, randomFishMaxAngle) * Mathf.Deg2Rad * dirx;
        var throwRange = Random.Range(fishRandomMinRange, fishRandomMaxRange);

        var pos = new Vector3(throwRange * Mathf.Cos(angle), 0, throwRange * Mathf.Sin(angle));
        fish.AddForce(Vector3.up * fishJumpPower + pos, ForceMode.Impulse);
        var fishsmallMapIcon = Instantiate(smallMapItemObj, smallMapItemObj.transform.parent);
        fishsmallMapIcon.target = fish.gameObject;
        fishsmallMapIcon.transform.localPosition = Vector3.zero;
        fishsmallMapIcon.gameObject.SetActive(true);
        fishsmallMapIcon.SetMapItem_Fish();
        // The "Fish" tag is applied 0.2 s after the throw, so anything matching that tag ignores
        // the fish for its first moments in flight.
        Timing.CallDelayed(0.2f, () =>
        {
            fish.gameObject.tag = "Fish";
        });
    }

    /// <summary>
    /// Signed yaw, in degrees, from world forward to dir. (0,0,1) gives 0, (1,0,0) gives -90
    /// because the cross product's y is -1, and (0,0,-1) gives 180.
    /// </summary>
    public static float getSignAngle(Vector3 dir)
    {
        return Vector3.Angle(Vector3.forward, dir) * Mathf.Sign(Vector3.Cross(dir, Vector3.forward).y);
    }

    /// <summary>
    /// Points one UI arrow at the current objective and places it on screen each frame. Arrow_fish
    /// is used for a loose fish; arrrow_king for the carrier's enemyTarget or the tutorial's
    /// target.
    /// </summary>
    public void UpdateArrow()
    {
        arrow = arrow_fish;

        if (canvasRect == null)
            canvasRect = arrow.parent.GetComponent<RectTransform>();
        if (cameraFollow == null)
            cameraFollow = Camera.main.GetComponent<CameraFollow>();
        GameObject target = null;
        if (fish != null)
            target = fish.gameObject;

        // Once a team-1 penguin holds the fish, the arrow points at that penguin's enemyTarget
        // instead of the fish.
        if (instance.currentFishPlayer != null && instance.currentFishPlayer.team == 1)
        {
            target = instance.currentFishPlayer.enemyTarget;
        }

        // During the level1_1 tutorial, the target is the enemyTarget of the first entry in
        // totalPlayers, overriding both cases above.
        if (levelType == LevelType.level1_1 && instance.totalPlayers.Count > 0 && isNewbieGuide())
        {
            target = instance.totalPlayers[0].enemyTarget;
        }

        if (fish != null && target == fish.gameObject)
        {
            if (arrrow_king.gameObject.activeSelf)
                arrrow_king.gameObject.SetActive(false);
            arrow = arrow_fish;
        }
        else if (instance.currentFishPlayer != null && target == instance.currentFishPlayer.enemyTarget)
        {
            if (arrow_fish.gameObject.activeSelf)
                arrow_fish.gameObject.SetActive(false);
            arrow = arrrow_king;
        }
        else if (levelType == LevelType.level1_1 && target != null)
        {
            if (arrow_fish.gameObject.activeSelf)
                arrow_fish.gameObject.SetActive(false);
            arrow = arrrow_king;
        }
        arrow.gameObject.SetActive(target != null && cameraFollow.target != null);

        // The margins scale from a 1920×1080 reference. On a 1920×1080 canvas the arrow stays
        // within x 120–1800 and y 60–1020.
        widthMin = (int) (120f * canvasRect.sizeDelta.x / 1920f);
        widthMax = (int) (canvasRect.sizeDelta.x - 120f * canvasRect.sizeDelta.x / 1920f);
        heightMax = (int) (canvasRect.sizeDelta.y - 60f * canvasRect.sizeDelta.y / 1080f);
        heightMin = (int) (60f * canvasRect.sizeDelta.y / 1080f);
        if (target != null && cameraFollow.target != null)
        {
            // Both points go through viewport space (0–1) and are scaled by the canvas size, so
            // they share one canvas coordinate system.
            Vector3 followedViewportPos = Camera.main.WorldToViewportPoint(cameraFollow.target.transform.position);
            Vector3 followedCanvasPos = new Vector3(followedViewportPos.x * canvasRect.sizeDelta.x,
                followedViewportPos.y * canvasRect.sizeDelta.y, 0f);
            Vector3 targetPos = Camera.main.WorldToViewportPoint(target.transform.position);
            Vector3 pos = new Vector3(targetPos.x * canvasRect.sizeDelta.x, targetPos.y * canvasRect.sizeDelta.y, 0f);
            var distance = Vector3.Distance(
                new Vector3(target.transform.position.x, 0f, target.transform.position.z),
                new Vector3(cameraFollow.target.transform.position.x, 0f, cameraFollow.target.transform.position.z));
            var angle = getSignAngle(new Vector3(target.transform.position.x, 0f, target.transform.position.z) -
                                     new Vector3(cameraFollow.target.transform.position.x, 0f,
                                         cameraFollow.target.transform.position.z));
            // The arrow sits 80% of the way from the followed penguin to the target on screen,
            // then is clamped inside the margins. Its first child rotates to the signed horizontal
            // bearing.
            arrow.anchoredPosition3D =
                Vector3.Lerp(followedCanvasPos, pos, 0.8f);
            arrow.anchoredPosition3D = new Vector3(Mathf.Clamp(arrow.anchoredPosition3D.x, widthMin, widthMax),
                Mathf.Clamp(arrow.anchoredPosition3D.y, heightMin, heightMax));
            arrow.transform.GetChild(0).localEulerAngles = new Vector3(0f, 0f, angle);
            // Within 15 world units of horizontal distance the arrow hides, since the target is
            // close.
            if (distance < 15f)
            {
             arrow.gameObject.SetActive(false);
            }
            else
            {
                arrow.gameObject.SetActive(true);
            }
        }
    }

    public Transform generateFishPosition;
    public GameObject fishPrefab;

    /// <summary>
    /// Points arrow_windzone at the nearest WindSafeArea whose isSafe() is true. It does so only on
    /// wind levels while a gust is warned or blowing, and only while the followed penguin is
    /// outside any safe area.
    /// </summary>
    public void UpdateWindZoneArrow()
    {
        arrow = arrow_windzone;
        if (canvasRect == null)
            canvasRect = arrow.parent.GetComponent<RectTransform>();
        if (cameraFollow == null)
            cameraFollow = Camera.main.GetComponent<CameraFollow>();

        GameObject target = null;

        if (levelData!= null&&levelData.hasWind)
        {
            // The safe areas are searched once and cached for later frames.
            if (windSafeAreas == null) windSafeAreas = FindObjectsOfType<WindSafeArea>();
            if (windSafeAreas.Length > 0 && cameraFollow.target != null)
            {
                // The arrow picks the nearest WindSafeArea whose isSafe() is true, if there is one.
                var windSafeArea = windSafeAreas.Where(a => a.isSafe()).OrderBy(a =>
                        Vector3.Distance(cameraFollow.target.transform.position, a.transform.position))
                    .FirstOrDefault();
                target = windSafeArea != null ? windSafeArea.gameObject : null;
            }
            else
            {
                target = null;
            }
            // No gust is active and none is being warned, so the shelter arrow is not needed.
            if (currentWindDirection == WindDirection.none && !windUITips.gameObject.activeSelf)
                target = null;
        }
        else
        {
            target = null;
        }
        arrow.gameObject.SetActive(target != null && cameraFollow.target != null);

        widthMin = (int) (120f * canvasRect.sizeDelta.x / 1920f);
        widthMax = (int) (canvasRect.sizeDelta.x - 120f * canvasRect.sizeDelta.x / 1920f);
        heightMax = (int) (canvasRect.sizeDelta.y - 60f * canvasRect.sizeDelta.y / 1080f);
        heightMin = (int) (60f * canvasRect.sizeDelta.y / 1080f);
        if (target != null && cameraFollow.target != null)
        {
            Vector3 followedViewportPos = Camera.main.WorldToViewportPoint(cameraFollow.target.transform.position);
            Vector3 followedCanvasPos = new Vector3(followedViewportPos.x * canvasRect.sizeDelta.x,
                followedViewportPos.y * canvasRect.sizeDelta.y, 0f);
            Vector3 targetPos = Camera.main.WorldToViewportPoint(target.transform.position);
            Vector3 pos = new Vector3(targetPos.x * canvasRect.sizeDelta.x, targetPos.y * canvasRect.sizeDelta.y, 0f);
            var distance = Vector3.Distance(
                new Vector3(target.transform.position.x, 0f, target.transform.position.z),
                new Vector3(cameraFollow.target.transform.position.x, 0f, cameraFollow.target.transform.position.z));
            var angle = getSignAngle(new Vector3(target.transform.position.x, 0f, target.transform.position.z) -
                                     new Vector3(cameraFollow.target.transform.position.x, 0f,
                                         cameraFollow.target.transform.position.z));
            arrow.anchoredPosition3D =
                Vector3.Lerp(followedCanvasPos, pos, 0.8f);
            arrow.anchoredPosition3D = new Vector3(Mathf.Clamp(arrow.anchoredPosition3D.x, widthMin, widthMax),
                Mathf.Clamp(arrow.anchoredPosition3D.y, heightMin, heightMax));
            arrow.transform.GetChild(0).localEulerAngles = new Vector3(0f, 0f, angle);
            // Once the followed penguin is inside a safe area, the arrow hides.
            if (!cameraFollow.target.inWindSafeArea)
            {
                arrow.gameObject.SetActive(true);
            }
            else
            {
                arrow.gameObject.SetActive(false);
            }
        }
    }
    private WindSafeArea[] windSafeAreas;

    /// <summary>
    /// Runs the clock and arrows only while a round is in progress.
    /// </summary>
    public void Update()
    {
        if (gameEnd)
            return;
        if (!gameStart)
            return;
        // At zero the clock stops updating. A tie switches to overtime once, with a pulsing
        // "OverTime" label; if not tied, the clock just holds.
        if (currentTotalTimer <= 0f)
        {
            timeIsUp = true;

            if (!inOverTime && team1Score == team2Score)
            {
                remainTimeText.resizeTextForBestFit = true;
                remainTimeText.text = "OverTime";
                inOverTime = true;
                remainTimeText.transform.DOScale(1.2f, 1f).SetLoops(-1, LoopType.Yoyo);
            }
        }
        else
        {
            currentTotalTimer -= Time.deltaTime;

            // Minutes and whole seconds, with seconds not zero-padded. 125.7 s shows "2:5".
            remainTimeText.text = (int) (currentTotalTimer / 60) + ":" + (int) (currentTotalTimer % 60);
        }

        // Adds twice normal gravity to the fish every frame while it is not kinematic, so it falls
        // faster than other bodies.
        if(fish && !fish.isKinematic)fish.AddForce(Vector3.down * 2f * 9.81f);

        UpdateArrow();
        UpdateWindZoneArrow();
    }

    /// <summary>
    /// Spawns from saved penguin data, always with playerIndex 0.
    /// </summary>
    public PlayerController GeneratePlayer(int team, PenguinData data)
    {
       return GeneratePlayer(team, data.type, 0, data.reliveTime, data.hatIndex, data.attackType);
    }
    /// <summary>
    /// Creates a penguin of the given prefab type at the team's next spawn point. It registers the
    /// penguin in totalPlayers and adds its small-map icon. The AI-controlled flag is set through
    /// playerControl = false.
    /// </summary>
    public PlayerController GeneratePlayer(int team, int type, int playerIndex, int needReliveTimer, int hatIndex,
        int attackType)
    {
        Transform rebornPosition = null;
        if (team == 1)
        {
            rebornPosition = team1RebornPositions[lastTeam1RebornPositionIndex % team1RebornPositions.Length];
            lastTeam1RebornPositionIndex++;
        }
        else
        {
            rebornPosition = team2RebornPositions[lastTeam2RebornPositionIndex % team2RebornPositions.Length];
            lastTeam2RebornPositionIndex++;
        }

        // The penguin is created under the spawn point to take its pose, then unparented so it
        // moves freely in world space.
        var playerObject = Instantiate(prefabPlayers[type], rebornPosition);
        playerObject.transform.localPosition = Vector3.zero;
        playerObject.transform.parent = null;
        var playerController = playerObject.GetComponent<PlayerController>();
        playerController.playerControl = false;
        playerController.playerIndex = playerIndex;
        playerController.team = team;
        playerController.reliveTimer = needReliveTimer;
        playerController.hatIndex = hatIndex;
        playerController.attackType = attackType;

        totalPlayers.Add(playerController);

        var smallMapIcon = Instantiate(smallMapItemObj, smallMapItemObj.transform.parent);
        smallMapIcon.target = playerController.gameObject;
        smallMapIcon.playerController = playerController;
        smallMapIcon.transform.localPosition = Vector3.zero;
        smallMapIcon.gameObject.SetActive(true);
        if (team == 1)
        {
            smallMapIcon.SetMapItem_Teammate();
        }
        else
        {
            smallMapIcon.SetMapItem_Enemy();
        }

        return playerController;
    }

    /// <summary>
    /// Handles a penguin that left play. The main level respawns it after 3 s unless the match
    /// ended. Other levels put its status offline for the relive time, move it to the back of the
    /// queue and try to spawn waiting penguins.
    /// </summary>
    public void RebornPlayer(int team, bool playerControl, int type, int playerIndex, string playerName,
        int needReliveTimer, int hatIndex, int attackType, PlayerStatus playerStatus)
    {
        if (levelType == LevelType.main)
            Timing.Instance.CallDelayedOnInstance(3f, () =>
            {
                if (gameEnd)
                    return;

                GeneratePlayer(team, type, playerIndex, needReliveTimer, hatIndex, attackType);
            },"RebornPlayer");
        else
        {
            if (levelType == LevelType.level1_1)
            {
                // Level1_1 brings penguins back with no wait.
                needReliveTimer = 0;
            }
            playerStatus.SetOffline(needReliveTimer);
            ResetOrder(playerStatus);
            TryBornPlayer();
        }
    }

    /// <summary>
    /// Moves the status to the end of its team list and of its UI parent, so TryBornPlayer picks it
    /// after all other waiting penguins.
    /// </summary>
    public void ResetOrder(PlayerStatus status)
    {
        if (status.team == 1)
        {
            team1PlayerStatusList.Remove(status);
            team1PlayerStatusList.Add(status);
        }
        else
        {
            team2PlayerStatusList.Remove(status);
            team2PlayerStatusList.Add(status);
        }

        status.transform.SetAsLastSibling();
    }

    /// <summary>
    /// For collection targets, the star count is simply the collected count. It is saved together
    /// with every collected object id. The 3-star and 2-star awards are each granted at most once,
    /// tracked by PlayerPrefs flags.
    /// </summary>
    private void checkTargetAwards_collection(GameTargetData targetAwards)
    {
        PlayerPrefs.SetInt((int) levelType + "_TargetAwards_Collection", collectionNum);
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(i < collectionNum);
        }

        foreach (var id in collectionObjectIdList)
        {
            PlayerPrefs.SetInt((int) levelType + "_TargetAwards_Collection_Object_" + id, 1);
        }

        Home.userData.starsData[(int) levelType-1] = collectionNum;
        if (collectionNum >= targetAwards.level3_value)
        {
            var awards = targetAwards.awardData_3stars;
            if (awards != null && awards.type != AwardType.None &&
                PlayerPrefs.GetInt((int) levelType + "_TargetAwards_3Stars", 0) == 0)
            {
                PlayerPrefs.SetInt((int) levelType + "_TargetAwards_3Stars", 1);
                AddAwards(awards);
            }
        }

        if (collectionNum >= targetAwards.level2_value)
        {
            var awards = targetAwards.awardData_2stars;
            if (awards != null && awards.type != AwardType.None &&
                PlayerPrefs.GetInt((int) levelType + "_TargetAwards_2Stars", 0) == 0)
            {
                PlayerPrefs.SetInt((int) levelType + "_TargetAwards_2Stars", 1);
                AddAwards(awards);
            }
        }
    }

    /// <summary>
    /// Grades the finished match by the level's target type, then saves user data and PlayerPrefs.
    /// It is called only after a win.
    /// </summary>
    public void CheckTargetAwards()
    {
        var targetAwards = levelData.target;
        switch (targetAwards.targetType)
        {
            case GameTargetType.collection:
                checkTargetAwards_collection(targetAwards);
                break;
            case GameTargetType.limitPlayerNum:
                checkTargetAwards_limitPlayerNum(targetAwards);
                break;
            case GameTargetType.limitTime:
                checkTargetAwards_limitTime(targetAwards);
                break;
            case GameTargetType.limitWeight:
                checkTargetAwards_limitWeight(targetAwards);
                break;
        }
        
        GAManager.Instance.SetTotalStarCount();

        UserDataManager.SaveUserData(Home.userData);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Lower is better. The king's weight is 40 + 20 × team2Score, and each threshold met adds a
    /// star. With thresholds 100/80/60 and team2Score 1 (60 kg) the result is 3 stars.
    /// </summary>
    private void checkTargetAwards_limitWeight(GameTargetData targetAwards)
    {
        var savedStars = PlayerPrefs.GetInt((int) levelType + "_TargetAwards_LimitWeight", 0);
        var stars = 0;
        var weight = team2Score*20+40;
        if (weight <= targetAwards.level1_value)
        {
            stars = 1;
            if (weight <= targetAwards.level2_value)
            {
                stars = 2;
                if (weight <= targetAwards.level3_value)
                {
                    stars = 3;
                }
            }
        }

        // Never lowers a saved result: the best star count so far is kept and shown.
        if (stars < savedStars)
        {
            stars = savedStars;
        }

        PlayerPrefs.SetInt((int) levelType + "_TargetAwards_LimitWeight", stars);
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(i < stars);
        }
        Home.userData.starsData[(int) levelType-1] = stars;
        if (stars >= 3)
        {
            var awards = targetAwards.awardData_3stars;
            if (awards != null && awards.type != AwardType.None &&
                PlayerPrefs.GetInt((int) levelType + "_TargetAwards_3Stars", 0) == 0)
            {
                PlayerPrefs.SetInt((int) levelType + "_TargetAwards_3Stars", 1);
                AddAwards(awards);
            }
        }

        if (stars >= 2)
        {
            var awards = targetAwards.awardData_2stars;
            if (awards != null && awards.type != AwardType.None &&
                PlayerPrefs.GetInt((int) levelType + "_TargetAwards_2Stars", 0) == 0)
            {
                PlayerPrefs.SetInt((int) levelType + "_TargetAwards_2Stars", 1);
                AddAwards(awards);
            }
        }
    }

    /// <summary>
    /// Elapsed time is 600 minus the remaining clock, truncated to whole seconds. With thresholds
    /// 120/90/60 and 75 s elapsed the result is 2 stars.
    /// </summary>
    private void checkTargetAwards_limitTime(GameTargetData targetAwards)
    {
        var savedStars = PlayerPrefs.GetInt((int) levelType + "_TargetAwards_LimitTime", 0);
        var stars = 0;
        var time = (int) (gameTotalTimer - currentTotalTimer);
        if (time <= targetAwards.level1_value)
        {
            stars = 1;
            if (time <= targetAwards.level2_value)
            {
                stars = 2;
                if (time <= targetAwards.level3_value)
                {
                    stars = 3;
                }
            }
        }

        if (stars < savedStars)
        {
            stars = savedStars;
        }

        PlayerPrefs.SetInt((int) levelType + "_TargetAwards_LimitTime", stars);
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(i < stars);
        }
        Home.userData.starsData[(int) levelType-1] = stars;
        if (stars >= 3)
        {
            var awards = targetAwards.awardData_3stars;
            if (awards != null && awards.type != AwardType.None &&
                PlayerPrefs.GetInt((int) levelType + "_TargetAwards_3Stars", 0) == 0)
            {
                PlayerPrefs.SetInt((int) levelType + "_TargetAwards_3Stars", 1);
                AddAwards(awards);
            }
        }

        if (stars >= 2)
        {
            var awards = targetAwards.awardData_2stars;
            if (awards != null && awards.type != AwardType.None &&
                PlayerPrefs.GetInt((int) levelType + "_TargetAwards_2Stars", 0) == 0)
            {
                PlayerPrefs.SetInt((int) levelType + "_TargetAwards_2Stars", 1);
                AddAwards(awards);
            }
        }
    }

    /// <summary>
    /// Counts the filled slots of the player's battle order.
    /// </summary>
    private int GetInBattleOrderNum()
    {
        var count = 0;
        foreach (var penguin in Map.battleOrder)
        {
            if (penguin != null)
                count++;
        }

        return count;
    }

    /// <summary>
    /// Fewer penguins brought into battle earns more stars, using the same nested thresholds and
    /// best-score rule as the other targets.
    /// </summary>
    private void checkTargetAwards_limitPlayerNum(GameTargetData targetAwards)
    {
        var savedStars = PlayerPrefs.GetInt((int) levelType + "_TargetAwards_LimitPlayerNum", 0);
        var stars = 0;
        var playerNum = GetInBattleOrderNum();
        if (playerNum <= targetAwards.level1_value)
        {
            stars = 1;
            if (playerNum <= targetAwards.level2_value)
            {
                stars = 2;
                if (playerNum <= targetAwards.level3_value)
                {
                    stars = 3;
                }
            }
        }

        if (stars < savedStars)
        {
            stars = savedStars;
        }

        PlayerPrefs.SetInt((int) levelType + "_TargetAwards_LimitPlayerNum", stars);
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(i < stars);
        }
        Home.userData.starsData[(int) levelType-1] = stars;
        if (stars >= 3)
        {
            var awards = targetAwards.awardData_3stars;
            if (awards != null && awards.type != AwardType.None &&
                PlayerPrefs.GetInt((int) levelType + "_TargetAwards_3Stars", 0) == 0)
            {
                PlayerPrefs.SetInt((int) levelType + "_TargetAwards_3Stars", 1);
                AddAwards(awards);
            }
        }

        if (stars >= 2)
        {
            var awards = targetAwards.awardData_2stars;
            if (awards != null && awards.type != AwardType.None &&
                PlayerPrefs.GetInt((int) levelType + "_TargetAwards_2Stars", 0) == 0)
            {
                PlayerPrefs.SetInt((int) levelType + "_TargetAwards_2Stars", 1);
                AddAwards(awards);
            }
        }
    }

    /// <summary>
    /// Adds one award to the user's data and sets the matching "new item" flags for the home scene.
    /// Penguins are appended on each call. Hats and furniture are only added if not already owned,
    /// and furniture is stored as its offset from Furniture_0.
    /// </summary>
    private void AddAwards(AwardsData awards)
    {
        if (awards != null)
        {
            switch (awards.type)
            {
                case AwardType.Penguin_0:
                    // A penguin won during the battle tutorial is added without raising the
                    // new-penguin notice.
                    Home.userData.penguins.Add(new PenguinData(20, 0,-1,1));
                    if(!isNewbieGuide())
                    {
                    Home.newPenguinType = 0;
                        Home.newPenguin = true;
                    }

                    break;
                case AwardType.Penguin_1:
                    Home.userData.penguins.Add(new PenguinData(25, 1,-1,1));
                    Home.newPenguin = true;
                    Home.newPenguinType = 1;
                    break;
                case AwardType.Penguin_2:
                    Home.userData.penguins.Add(new PenguinData(30, 2,-1,1));
                    Home.newPenguin = true;
                    Home.newPenguinType = 2;
                    break;
                case AwardType.Penguin_3:
                    Home.userData.penguins.Add(new PenguinData(35, 3,-1,1));
                    Home.newPenguin = true;
                    Home.newPenguinType = 3;
                    break;
                case AwardType.Penguin_4:
                    Home.userData.penguins.Add(new PenguinData(40, 4,-1,1));
                    Home.newPenguin = true;
                    Home.newPenguinType = 4;
                    break;
                default:
                    break;
            }

            var awardId = (int) awards.type;
            if (awardId >= (int) AwardType.Hat_None && awardId <= (int) AwardType.Hat_High_Hair &&
                !Home.userData.hatsData.Contains(awardId))
            {
                PlayerPrefs.SetInt("newHat",1);
                Home.newHat = true;
                Home.userData.hatsData.Add(awardId);
            }

            if (awardId >= (int) AwardType.Furniture_0 && awardId <= (int) AwardType.Furniture_22 &&
                !Home.userData.awardsData.Contains(awardId - (int) AwardType.Furniture_0))
            {
                Home.userData.awardsData.Add(awardId - (int) AwardType.Furniture_0);
                Home.newFurniture = true;
            }
        }

        UserDataManager.SaveUserData(Home.userData);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Grants the level's clear award once, using a PlayerPrefs flag, and unlocks the next level.
    /// Clearing level 3 while currentLevel is 3 or lower sets it to 4.
    /// </summary>
    public void GetGameAwards()
    {
        var awards = levelData.award;
        if (PlayerPrefs.GetInt((int) levelType + "_GameAwards", 0) == 0 && awards != null &&
            awards.type != AwardType.None)
        {
            PlayerPrefs.SetInt((int) levelType + "_GameAwards", 1);
            AddAwards(awards);
        }

        var currentLevel = Home.userData.currentLevel;
        if (currentLevel <= (int) levelType)
        {
            Home.userData.currentLevel = (int) levelType +1;
            GAManager.Instance.SetLevel(Home.userData.currentLevel);
        }
        GAManager.Instance.SetPenguinsCount();

        UserDataManager.SaveUserData(Home.userData);
        PlayerPrefs.Save();
    }



    [HideInInspector]
    public Rigidbody fish;

    public AudioClip battleFailedClip;
    public AudioClip battleSuccessedClip;
    public AudioClip inWaterClip;
    public AudioClip oneTurnWinClip;
    public AudioClip oneTurnWinClip2;

    public GameObject inWaterFx;
    public WindDirection nextWindDirection;

    /// <summary>
    /// Plays a clip on a throwaway clone of the AudioSource prototype. The clone is destroyed after
    /// clip.length / pitch + 0.5 s, so a 2 s clip at pitch 0.8 lasts 3 s.
    /// </summary>
    public void PlaySound(AudioClip clip, bool autoPitch = false, bool loop = false, float loopTime = 0f)
    {
        var audio = Instantiate(audioTempObj, transform);
        audio.transform.localPosition = Vector3.zero;
        var volume = AudioManager.Instance.clipVolume;
        if (autoPitch == false)
        {
            audio.PlayOneShot(clip, volume);
        }
        else
        {
            // Random pitch between 0.7 and 1.5 adds variety to repeated sounds.
            audio.pitch = Random.Range(0.7f, 1.5f);
            audio.PlayOneShot(clip, volume);
        }

        Destroy(audio.gameObject, clip.length / audio.pitch + .5f);
    }

    private GameObject leftWind;
    private GameObject rightWind;
    private GameObject upWind;
    private GameObject downWind;
    private ParticleSystem snowFx;

    private AudioSource audioTempObj;
    private AudioSource windBg;

    /// <summary>
    /// True until the battle tutorial has been marked done under the "newBieGuideBattle" key.
    /// </summary>
    public static bool isNewbieGuide()
    {
        return PlayerPrefs.GetInt("newBieGuideBattle", 0) == 0;
    }

    public static bool isNewbieGuide_Level1()
    {
        return PlayerPrefs.GetInt("newBieGuideBattle1", 0) == 0;
    }

    public static void setNewbieGuide_Level1()
    {
        PlayerPrefs.SetInt("newBieGuideBattle1", 1);
        PlayerPrefs.Save();
    }

    public static bool isNewbieGuide_Level2()
    {
        return PlayerPrefs.GetInt("newBieGuideBattle2", 0) == 0;
    }

    public static void setNewbieGuide_Level2()
    {
        PlayerPrefs.SetInt("newBieGuideBattle2", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Round number from the total of both scores: 0–0 is turn 1.
    /// </summary>
    public static int getGameTurn()
    {
        return team2Score + team1Score + 1;
    }

    /// <summary>
    /// Side the next fish is thrown toward. It is static so it survives the scene reload between
    /// rounds.
    /// </summary>
    private static int nextFishTeam = 1;

    /// <summary>
    /// Scores a point for a team and ends the round. After 0.5 s it freezes all penguins and either
    /// finishes the match or shows an ad and fades out before the reload. In level1_1, points for
    /// team 2 are ignored.
    /// </summary>
    public void AddScore(int team)
    {
        if (levelType == LevelType.level1_1 && team == 2)
            return;
        currentFishPlayer = null;
        if (team == 1)
        {
            team1Score += 1;
            // The team that conceded gets the next fish.
            nextFishTeam = 2;
        }
        else
        {
            team2Score += 1;
            nextFishTeam = 1;
        }

        team1ScoreText.text = (team2Score*20+40) + "kg";
        team2ScoreText.text = (team1Score*20+40) + "kg";
        // The main level only updates the labels; no round end, panels or rewards follow.
        if (levelType == LevelType.main)
        {
            return;
        }

        if (levelData != null)
        {
            for (int i = 0;i<3;i++)
            {
                team1Scores[i].SetActive(team2Score > i);
                team2Scores[i].SetActive(team1Score > i);
            }

            team1FillImg.rectTransform.sizeDelta = new Vector2(130,(float)((double)team2Score / levelData.maxScore * imgTopFullLength));
            team2FillImg.rectTransform.sizeDelta = new Vector2(130, (float)((double)team1Score / levelData.maxScore * imgTopFullLength));
        }

        if (Random.Range(0, 2) == 0)
            PlaySound(oneTurnWinClip, true);
        else
            PlaySound(oneTurnWinClip2, true);
        // The penguins are captured now, so the delayed block acts on those that exist at the
        // moment of scoring.
        var players = FindObjectsOfType<PlayerController>();
        Timing.CallDelayed(0.5f, () =>
        {
            foreach (var player in players)
            {
                if (player.team == team)
                    player.PlayAnimation("Victory");
            }

            foreach (var player in players)
            {
                player.canControl = false;
                player.aiMoveDirection = Vector3.zero;
            }

            // Blocks Update and any further play until the scene reloads.
            gameEnd = true;
            // The match ends when either score reaches maxScore, or during overtime as soon as the
            // scores differ. Otherwise only the round ends.
            if (team1Score >= maxScore || team2Score >= maxScore || inOverTime && team1Score != team2Score)
            {
                if (team1Score > team2Score)
                {
                    GAManager.Instance.FinishedLevel("Level" + levelData.level);

                    moveArea.SetActive(false);
                    GetGameAwards();
                    CheckTargetAwards();
                    PlaySound(battleSuccessedClip);
                    victory_team1ScoreText.text = (team2Score*20+40) + "kg";
                    victory_team2ScoreText.text = (team1Score*20+40) + "kg";
                    foreach (Transform fishIcon in victory_team1Fishes)
                    {
                        fishIcon.gameObject.SetActive(false);
                    }

                    foreach (Transform fishIcon in victory_team2Fishes)
                    {
                        fishIcon.gameObject.SetActive(false);
                    }

                    // Lights one fish icon per point, cross-wired like the labels. Each container
                    // needs at least as many children as the highest score.
                    for (int i = 0; i < team2Score; i++)
                    {
                        victory_team1Fishes.GetChild(i).gameObject.SetActive(true);
                    }

                    for (int i = 0; i < team1Score; i++)
                    {
                        victory_team2Fishes.GetChild(i).gameObject.SetActive(true);
                    }

                    // On the tutorial win, the victory panel and its buttons are hidden, the
                    // tutorial is marked done, and the player returns home after 1 s.
                    if (isNewbieGuide())
                    {
                        VictoryPanel.SetActive(false);
                        victory_ContinueBtn.gameObject.SetActive(false);
                        victory_Back2MapBtn.gameObject.SetActive(false);
                        PlayerPrefs.SetInt("newBieGuideBattle",1);
                        PlayerPrefs.Save();
                        Timing.CallDelayed(1f, () => { GotoHomeScene(); });
                    }
                    else
                        VictoryPanel.SetActive(true);
                }
                else
                {
                    GAManager.Instance.FailedLevel("Level" + levelData.level);
                    DefeatPanel.SetActive(true);
                    defeat_team1ScoreText.text = (team2Score*20+40) + "kg";
                    defeat_team2ScoreText.text = (team1Score*20+40) + "kg";
                    foreach (Transform fishIcon in defeat_team1Fishes)
                    {
                        fishIcon.gameObject.SetActive(false);
                    }

                    foreach (Transform fishIcon in defeat_team2Fishes)
                    {
                        fishIcon.gameObject.SetActive(false);
                    }

                    for (int i = 0; i < team2Score; i++)
                    {
                        defeat_team1Fishes.GetChild(i).gameObject.SetActive(true);
                    }

                    for (int i = 0; i < team1Score; i++)
                    {
                        defeat_team2Fishes.GetChild(i).gameObject.SetActive(true);
                    }

                    PlaySound(battleFailedClip);
                }
            }
            else
            {
                // Between rounds an ad is shown, except while the level-2 tutorial is pending. The
                // ad result then reloads the scene through ProcessAdsEvent.
                if(!isNewbieGuide_Level2())AdsManager.Instance.ShowAds();
                fadeImg.DOFade(1f, 0.5f)
                    .SetDelay(2f)
                    .OnComplete(() =>
                    {
                        // After the fade, all tweens and coroutines are stopped. The level-2
                        // tutorial, which shows no ad, reloads here directly.
                        DOTween.KillAll();
                        Timing.KillCoroutines();
                        Timing.Instance.KillCoroutinesOnInstance();
                        if(isNewbieGuide_Level2())ReloadScene();
                    })
                    .OnStart(() => { fadeImg.enabled = true; });
            }
        });
    }
}
