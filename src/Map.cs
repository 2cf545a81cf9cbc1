/*
 * Runs the level-select map. Awake wires the buttons and reads the player's progress. It uses that
 * progress to show the reached level buttons and the roads between them, to schedule per-level
 * animations and to hide clan edge overlays. It then clears the static selection through Reset, so
 * Start must reload mapData before any level button can work. Start builds one roster card per
 * owned penguin and plays the opening overlay. Clicking a level fills the select panel. Penguins
 * go into the static five-slot battleOrder by drag and drop or auto-select, and Start either loads
 * the level scene or asks for confirmation when the order is empty.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TelriNex.Manager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using MovementEffects;
using System.Linq;
public class Map : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the newest Map, so static callers reach this scene's object.
    /// </summary>
    public static Map instance;
    /// <summary>
    /// Read in Start; Reset nulls it, so it is only usable once Start has run.
    /// </summary>
    public static MapData mapData;
    /// <summary>
    /// The level picked on the map; GotoBattleScene builds its scene name from this level number.
    /// </summary>
    public static LevelData currentSelectedLevelData;
    public GameObject defaultActorItem;
    public Animator loadingAnimation;

    private Canvas canvas;

    private GameObject OrderList;
    private Color gray = new Color((109f / 255), (84f / 255f), (67f / 255f), 1);
    /// <summary>
    /// One roster card per owned penguin, filled in Start; auto-select draws random unmasked cards
    /// from it.
    /// </summary>
    public List<PenguinDataSingleItem> penguinDataItems = new List<PenguinDataSingleItem>();

    public GameObject unlockPanel;
    public Image[] unlockPenguins;
    public Text[] unlockTexts;
    public Button unlockCancelBtn;
    
    private Animator ConfirmPanel;
    private Animator SelectActorPanel;
    
    //button
    private Button cancelBtn;
    private Button confirmBtn;
    private Button autoSelectBtn;
    private Button backBtn;
    private Button startBtn;
    private Button hideSelectActorPanelBtn;

    public Image[] levelStars;
    public Text[] ruleText;
    public Text clanText;
    public Transform _2StarrsHatPosTransform;
    public GameObject _2StarsRewards;
    public GameObject _3StartsRewards;

    public GameObject clan2Edge;
    public GameObject clan3Edge;
    public GameObject clan4Edge;
    public GameObject clan5Edge;

    public Text totalStartNumText;

    public GameObject typeChoice;

    //tips
    public GameObject tips;
    public GameObject newHatTips;
    public GameObject newPenguinsTips;
    public GameObject newFurnitureTips;

    //游戏通关了
    public GameObject beatTheGame;
    public Button beatTheGameBtn;

    private MapGuide mapGuide;
    private void Awake()
    {
        instance = this;
        //btn
        backBtn = GameObject.Find("BackBtn").GetComponent<Button>();
        startBtn = GameObject.Find("StartGameBtn").GetComponent<Button>();
        hideSelectActorPanelBtn = GameObject.Find("hideSelectActorPanelBtn").GetComponent<Button>();
        cancelBtn = GameObject.Find("CancelBtn").GetComponent<Button>();
        confirmBtn = GameObject.Find("ConfirmBtn").GetComponent<Button>();
        autoSelectBtn = GameObject.Find("AutoSelectBtn").GetComponent<Button>();
        canvas = GameObject.Find("MapUI").GetComponent<Canvas>();
        hideSelectActorPanelBtn.onClick.AddListener(HideSelectActorPanelBtn_OnClick);


        mapGuide=FindObjectOfType<MapGuide>();

        ConfirmPanel = GameObject.Find("ConfirmPanel").GetComponent<Animator>();
        SelectActorPanel = GameObject.Find("SelectActorPanel").GetComponent<Animator>();
        OrderList = GameObject.Find("OrderList");
        //level button init
        Transform levelButtons =GameObject.Find("LevelButtons").transform;
        foreach (Transform child in levelButtons)
        {
            UIEventTrigger uiBtn = child.GetComponent<UIEventTrigger>();
            if (uiBtn != null)
            {
                // Every child with a UIEventTrigger opens the select panel, and
                // LevelButton_OnClick parses the child's name as the level number, so these names
                // must be integers.
                uiBtn.onClick2 = LevelButton_OnClick;
            }
        }
        //init level button state
        if(Home.userData == null){
            // Progress is loaded here if no earlier scene has set it; GetUserData creates a fresh
            // file when none exists.
            Home.userData = UserDataManager.GetUserData();
        }    
        int passMaxLevel = Home.userData.currentLevel;
        //hide locked levels
        for (int i = passMaxLevel + 1; i <= 23; i++)
        {
            Transform cur = levelButtons.transform.Find(i.ToString());
            if(cur != null){
                cur.gameObject.SetActive(false);
            }
            cur = levelButtons.transform.Find((i - 1).ToString() + "-" + i.ToString());       
            if(cur != null){ 
                cur.gameObject.SetActive(false);
            }         
        }
        // init unlocked levels
        for (int i = 1; i <= passMaxLevel && i <= 23; i++)
        {

            // Levels are capped at 23, so a finished game (currentLevel 24) treats all 23 as
            // cleared; each needs a child named by its number that has an Animator.
            Animator curBtn = levelButtons.transform.Find(i.ToString()).GetComponent<Animator>();

            if (i == passMaxLevel)
            {
                //游戏通关后
                Timing.CallDelayed(1f, () =>
                {
                    curBtn.SetTrigger("CameOut");
                    // The reached level shows its last child, while cleared levels show their
                    // second-to-last child.
                    curBtn.transform.GetChild(curBtn.transform.childCount - 1).gameObject.SetActive(true);
                });
            }
            //游戏通关中
            else if (PlayerPrefs.GetInt("LevelState" + i,0) == 0)
            {
                // The first visit after a level is cleared sets its flag, so "Successed" plays
                // only now and later visits take the "Done" branch.
                PlayerPrefs.SetInt("LevelState" + i, 1);
                Timing.CallDelayed(1f, () =>
                {
                    curBtn.SetBool("Successed", true);
                    Timing.CallDelayed(1f, () =>
                    {
                        curBtn.transform.GetChild(curBtn.transform.childCount - 2).gameObject.SetActive(true);
                    });
                });
            }
            //游戏通关过且开始界面
            else
            {
                Timing.CallDelayed(1f, () =>
                {
                    curBtn.SetBool("Done", true);
                    curBtn.transform.GetChild(curBtn.transform.childCount - 2).gameObject.SetActive(true);
                });
            }

            // Level 1 has no incoming road; each later unlocked level shows the one named
            // "(i-1)-i".
            if (i >= 2)
            {
                Transform road = levelButtons.transform.Find((i - 1).ToString() + "-" + i.ToString());
                if(road != null){
                    road.gameObject.SetActive(true);
                }
            
            }

        }
        beatTheGame.SetActive(false);
        // currentLevel 24 means all 23 levels are done; the panel shows once, guarded by the
        // "beatTheGame" PlayerPrefs flag.
        if(Home.userData.currentLevel == 24 && PlayerPrefs.GetInt("beatTheGame",0) == 0){
             PlayerPrefs.SetInt("beatTheGame",1);
             beatTheGame.SetActive(true);
        }
        beatTheGameBtn.onClick.AddListener(()=>{
            beatTheGame.SetActive(false);
        });
        // Writes the LevelState and beatTheGame flags set above to disk.
        PlayerPrefs.Save();
        // Overlays hide clan by clan as progress reaches each clan's first level in
        // InitSelectActorPanel's numbering (4, 9, 14, 19); for example, currentLevel 9 hides
        // clan2Edge and clan3Edge.
        if (Home.userData.currentLevel <= 3)
        {
            clan2Edge.SetActive(true);
            clan3Edge.SetActive(true);
            clan4Edge.SetActive(true);
            clan5Edge.SetActive(true);
        }
        else if (Home.userData.currentLevel <= 8)
        {
            clan2Edge.SetActive(false);
            clan3Edge.SetActive(true);
            clan4Edge.SetActive(true);
            clan5Edge.SetActive(true);
        }
        else if (Home.userData.currentLevel <= 13)
        {
            clan2Edge.SetActive(false);
            clan3Edge.SetActive(false);
            clan4Edge.SetActive(true);
            clan5Edge.SetActive(true);
        }
        else if (Home.userData.currentLevel <= 18)
        {
            clan2Edge.SetActive(false);
            clan3Edge.SetActive(false);
            clan4Edge.SetActive(false);
            clan5Edge.SetActive(true);
        }
        else
        {
            clan2Edge.SetActive(false);
            clan3Edge.SetActive(false);
            clan4Edge.SetActive(false);
            clan5Edge.SetActive(false);
        }

        // 69 is 23 levels times three stars; starsData holds one star count per level.
        totalStartNumText.text = Home.userData.starsData.Sum() + "/69";
        //drag UI init
        DropableUIObject[] dropObjs = FindObjectsOfType<DropableUIObject>();
        foreach (DropableUIObject drop in dropObjs)
        {
            // Each drop slot reports its slot index and the dropped penguin to RankOrder_OnDrop.
            drop.OnDropAction += RankOrder_OnDrop;
        }
        //init ui
        ConfirmPanel.gameObject.SetActive(false);
        SelectActorPanel.gameObject.SetActive(false);
        //init var
        Reset();
    }
    /// <summary>
    /// Gives battleOrder a new empty array instead of clearing the old one, so any reference to the
    /// old array keeps its contents.
    /// </summary>
    public static void Reset()
    {
        currentSelectedLevelData = null;
        mapData = null;
        battleOrder = new PenguinData[5];
    }
    void Start()
    {
         mapData = UserDataManager.GetMapData();
        //init UI event
        backBtn.onClick.AddListener(BackBtn_OnClick);
        startBtn.onClick.AddListener(StartBtn_OnClick);
        cancelBtn.onClick.AddListener(CancelBtn_OnClick);
        confirmBtn.onClick.AddListener(ConfirmBtn_OnClick);
        autoSelectBtn.onClick.AddListener(AutoSelectBtn_OnClick);
        unlockCancelBtn.onClick.AddListener(()=>{
            unlockPanel.SetActive(false);
        });
        
        if(Home.userData == null){
            Home.userData = UserDataManager.GetUserData();
        }

        // For each owned penguin, clones the template card beside it and activates the container
        // two levels above the item.
        foreach (PenguinData pd in Home.userData.penguins)
        {
            GameObject go = Instantiate(defaultActorItem, defaultActorItem.transform.parent);
            PenguinDataSingleItem item = go.GetComponentInChildren<PenguinDataSingleItem>(true);
            item.transform.parent.parent.gameObject.SetActive(true);
            item.data = pd;
            item.InitBgColor();
            penguinDataItems.Add(item);
        }
        //open
        loadingAnimation.gameObject.SetActive(true);
        loadingAnimation.Play("LoadOut", 0, 0);
        Timing.CallDelayed(1f, () =>
        {
            loadingAnimation.transform.GetChild(0).gameObject.SetActive(true);
            loadingAnimation.transform.GetChild(1).gameObject.SetActive(true);
            loadingAnimation.transform.GetChild(2).gameObject.SetActive(true);
            loadingAnimation.gameObject.SetActive(false);

        });

        ShowTips();
    }
    /// <summary>
    /// Shows the tips panel if any new-item flag is set. Only the penguin flag is cleared here, and
    /// it opens the unlock entry at index newPenguinType; GotoHomeScene clears the other two flags.
    /// </summary>
    private void ShowTips(){
        if(Home.newFurniture || Home.newHat || Home.newPenguin)
        {
            tips.SetActive(true);
            
            newPenguinsTips.SetActive(Home.newPenguin);
            newHatTips.SetActive(Home.newHat);
            newFurnitureTips.SetActive(Home.newFurniture);
            if(Home.newPenguin){
                Home.newPenguin = false;
                unlockPanel.SetActive(true);
                unlockPenguins[Home.newPenguinType].gameObject.SetActive(true);
                unlockTexts[Home.newPenguinType].gameObject.SetActive(true);
            }
        }else{
            tips.SetActive(false);
        }
    }
    private void HideSelectActorPanelBtn_OnClick()
    {
        SelectActorPanel.Play("Closed");
    }
    private void BackBtn_OnClick()
    {
        GotoHomeScene();
    }
    /// <summary>
    /// The button's name is the level used to index mapData, so this relies on Start having loaded
    /// it; the guide check runs after the panel is filled.
    /// </summary>
    private void LevelButton_OnClick(GameObject go)
    {
        //UI
        SelectActorPanel.gameObject.SetActive(true);
        SelectActorPanel.Play("Open");
        //初始化关卡数据
       int level= int.Parse(go.name);
       currentSelectedLevelData = mapData[level];
       InitSelectActorPanel();
       mapGuide.ShowMapGuide();
        Debug.Log(currentSelectedLevelData.ToString());
    }
    private void InitSelectActorPanel()
    {
        if (currentSelectedLevelData.level >= 4)
        {
            // From level 4 on, each clan has 5 levels starting at clan 2. For example, level 9
            // gives clan = 5/5 + 2 = 3 and stage = 9 - 3 - 5 = 1, shown as "部落3-1".
            int clan = (currentSelectedLevelData.level - 4) / 5 + 2;
            int stage = currentSelectedLevelData.level - 3- (clan - 2) * 5;
            clanText.text = "部落" + clan + "-" + stage;
        }
        else
        {
            clanText.text = "部落1-" + currentSelectedLevelData.level;
        }
        //init stars
        int stars = Home.userData.starsData[currentSelectedLevelData.level-1];
        for (int i = 0; i < 3; i++)
        {
            levelStars[i].enabled = stars > i;
        }
        //init awards
        AwardsData award_2stars = currentSelectedLevelData.target.awardData_2stars;
        AwardsData award_3stars = currentSelectedLevelData.target.awardData_3stars;
        
        // Each reward block shows only while its reward exists and is still unearned.
        _3StartsRewards.SetActive(award_3stars!=null && stars < 3);

        if (award_2stars == null || (award_2stars!=null && stars >= 2))
        {
            _2StarsRewards.SetActive(false);
        }
        else if (award_2stars != null && stars <2 )
        {
            _2StarsRewards.SetActive(true);
            // The award type's integer value picks which child to show after all are hidden, so
            // type 2 shows child 2.
            int type = (int)award_2stars.type;
            foreach (Transform child in _2StarrsHatPosTransform)
            {
                child.gameObject.SetActive(false);
            }
            _2StarrsHatPosTransform.GetChild(type).gameObject.SetActive(true);
        }
        // When the two-star block is hidden, the three-star block moves up to y 50 to take its
        // place; otherwise it sits at y -300.
        if(award_3stars != null&&!_2StarsRewards.activeSelf){
            _3StartsRewards.GetComponent<RectTransform>().anchoredPosition = new Vector2(560,50);
        }else{
            _3StartsRewards.GetComponent<RectTransform>().anchoredPosition = new Vector2(560,-300);
        }
        //init text
        string ruleFormat = "在游戏中收集 % 颗星星";
        if (currentSelectedLevelData.target.targetType == GameTargetType.limitPlayerNum)
        {
            ruleFormat = "使用不多于 % 只企鹅赢得比赛";
        }
        else if (currentSelectedLevelData.target.targetType == GameTargetType.limitTime)
        {
            ruleFormat = "在 % 秒内赢得比赛";
        }
        else if (currentSelectedLevelData.target.targetType == GameTargetType.limitWeight)
        {
            ruleFormat = "我们的国王体重不超过 %kg";
        }
        string rule = ruleFormat.Replace("%", currentSelectedLevelData.target.level1_value + "");
        rule = rule.Replace("&", string.Empty);
        ruleText[0].text = rule;
        rule = ruleFormat.Replace("%", currentSelectedLevelData.target.level2_value + "");
        rule = rule.Replace("&", "s");
        ruleText[1].text = rule;
        rule = ruleFormat.Replace("%", currentSelectedLevelData.target.level3_value + "");
        rule = rule.Replace("&", "s");
        ruleText[2].text = rule;

    }
    /// <summary>
    /// A penguin holds one slot at most: any other slot with the same data is cleared before it is
    /// stored, and a penguin already in the target slot is overwritten.
    /// </summary>
    private void RankOrder_OnDrop(int index,PenguinData data)
    {
        //remove exist
        for (int i = 0; i < battleOrder.Length; i++)
        {
            if (battleOrder[i] == data && i != index)
            {
                Debug.Log("RankOrder_OnDrop removeOld data: " + i);
                battleOrder[i] = null;
            }
        }
        battleOrder[index] = data;
        Debug.Log("RankOrder_OnDrop "+data +" index: "+index);
    }
    private void StartBtn_OnClick()
    {
        // With no penguin placed, the confirm panel opens instead of starting the level.
        if (GetInBattleOrderNum() == 0)
        {
            ConfirmPanel.gameObject.SetActive(true);
            ConfirmPanel.Play("Open");
        }
        else
        {
            GotoBattleScene();
        }
    }
    private void CancelBtn_OnClick()
    {
        ConfirmPanel.Play("Closed");
        // The panel is deactivated a second later so the "Closed" animation can play first.
        Timing.CallDelayed(1f, () =>
        {
              ConfirmPanel.gameObject.SetActive(false);
        });
      
    }
    private void ConfirmBtn_OnClick()
    {
        ConfirmPanel.Play("Closed");
        Timing.CallDelayed(1f, () =>
        {
              ConfirmPanel.gameObject.SetActive(false);
        });
        // Confirming an empty order runs auto-select and returns, so the level does not start from
        // this click.
        if (GetInBattleOrderNum() == 0)
        {
            AutoSelectBtn_OnClick();
            return;
        }
        GotoBattleScene();
    }
    /// <summary>
    /// Blocks a second auto-select coroutine while one is still placing cards.
    /// </summary>
    bool autoSelecting = false;
    private void AutoSelectBtn_OnClick()
    {
        if (!autoSelecting)
        {
            StartCoroutine(AutoSelectBtn_OnClick_IEnumerator());
        }
    }
    /// <summary>
    /// Copies the list, then moves a random remaining element into the result until none are left;
    /// the input is unchanged, and an empty list yields an empty one.
    /// </summary>
    public List<T> getRandomList<T>(List<T> list)
    {
        List<T> tempList = new List<T>();

        foreach (var item in list)
        {
            tempList.Add(item);
        }

        List<T> randomList = new List<T>();

        while (tempList.Count > 0)
        {
            var index = Random.Range(0, tempList.Count);
            randomList.Add(tempList[index]);
            tempList.RemoveAt(index);
        }

        return randomList;
    }
    IEnumerator AutoSelectBtn_OnClick_IEnumerator()
    {
        autoSelecting = true;
        ConfirmPanel.gameObject.SetActive(false);
        typeChoice.SetActive(false);
        // Only unmasked roster cards are candidates; placed cards get ShowMask(true), so penguins
        // already in the order are skipped. The filter runs once, before the loop.
        foreach (var listItem in this.getRandomList(this.penguinDataItems).Where((PenguinDataSingleItem a)=>{ return !a.MaskShow(); }).ToArray())
        {
            //check limit
            if (GetInBattleOrderNum() == battleOrder.Length)
            {
                break;
            }
            GameObject card = GameObject.Instantiate(defaultActorItem, canvas.transform);
            card.SetActive(true);
            // Places the flying card below the canvas's two top-most other children.
            card.transform.SetSiblingIndex(canvas.transform.childCount-3);
            card.transform.position = listItem.transform.position;
            DragableUIObject duo = card.GetComponentInChildren<DragableUIObject>();
            // The card is not a raycast target during the flight, so it cannot be dragged or
            // dropped until it lands.
            duo.GetComponent<Image>().raycastTarget = false;

            // Free slots are the null entries: with slots 1 and 3 filled, the candidates are 0, 2
            // and 4, and randomIndex 1 picks slot 2. The limit check above keeps this set
            // non-empty.
            var freeSlots = Enumerable.Range(0, battleOrder.Length).Where(a => battleOrder[a] == null);
            int count = freeSlots.Count();
            int randomIndex = Random.Range(0, count);
            int targetRank = freeSlots.ToArray()[randomIndex];

            PenguinDataSingleItem currentData = duo.GetComponent<PenguinDataSingleItem>();
            currentData.data = listItem.data;
            currentData.currentOrder = targetRank;
            duo.keepOriginalObj = false;
            currentData.InitBgColor();

            // battleOrder is filled only when the 0.2 s move ends; the 0.25 s wait below lets it
            // land, so the next pass sees the slot as taken.
            card.transform.DOMove(OrderList.transform.GetChild(targetRank).position, 0.2f).OnComplete(() =>
            {
                card.transform.SetParent(OrderList.transform.GetChild(targetRank));
                duo.GetComponent<Image>().raycastTarget = true;
                
                battleOrder[targetRank] = listItem.data;
                listItem.ShowMask(true);
            }).SetEase(Ease.InOutBounce);
            yield return new WaitForSeconds(0.25f);
        }
        autoSelecting = false;
        yield return null;
    }
    /// <summary>
    /// Five slots in display order, null when empty; static, so they outlive this object until
    /// Reset replaces the array.
    /// </summary>
    public static PenguinData[] battleOrder = new PenguinData[5];
    int GetInBattleOrderNum()
    {
        int result = 0;
        foreach (PenguinData pd in battleOrder)
        {
            if (pd != null)
            {
                result++;
            }
        }
        return result;
    }
    int GetUserPenguinsNum()
    {
        return Home.userData.penguins.Count;
    }
    bool BattleOrderContains(PenguinData data)
    {
        foreach (PenguinData pd in battleOrder)
        {
            if (pd == data)
            {
                return true;
            }
        }
        return false;
    }

    public void GotoHomeScene()
    {
        // An active overlay, whether from the opening LoadOut or a load already begun, blocks the
        // load so repeat clicks do nothing.
        if (!loadingAnimation.gameObject.activeSelf)
        {
            loadingAnimation.gameObject.SetActive(true);
            loadingAnimation.Play("LoadIn", 0, 0);
            AudioManager.Instance.SetHomeMusic();
            Home.newFurniture = false;
            Home.newPenguin = false;
            Home.newHat = false;
            StartCoroutine(LoadScene("Home2"));
        }
    }
    public void GotoBattleScene()
    {
        if (!loadingAnimation.gameObject.activeSelf)
        {
            loadingAnimation.gameObject.SetActive(true);
            loadingAnimation.Play("LoadIn", 0, 0);
            GameController.Reset();
            // Analytics and scene use the same name, for example "Level7", so a scene with that
            // name must exist in the build.
            GAManager.Instance.StartLevel("Level" + currentSelectedLevelData.level);
            StartCoroutine(LoadScene("Level" + currentSelectedLevelData.level));
        }
    }

    /// <summary>
    /// After a fixed 3 s wait, loads the scene with activation held back, which stops progress at
    /// 0.9, then activates it at exactly that value; action, if given, returns the seconds to wait
    /// afterwards.
    /// </summary>
    public System.Collections.IEnumerator LoadScene(string scene,System.Func<float> action = null)
    {
        yield return new WaitForSeconds(3); 
        AsyncOperation ao = SceneManager.LoadSceneAsync(scene);
        ao.allowSceneActivation = false;
        yield return new WaitUntil(() => ao.progress == 0.9f);
        ao.allowSceneActivation = true;
        if(action != null){
            yield return new WaitForSeconds(action());
        }
    }
}
