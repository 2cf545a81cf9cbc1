// Builds the "Map" scene: level buttons and roads, clan edges, the star total, tips and the unlock
// panel, the level panel (clan, stars, rules, rewards, penguin cards, battle order, attack-style
// picker), the confirm panel, the map guide and the loading screen.
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class MapScene
{
    /// <summary>
    /// Objects are made in order: the singletons and canvas first, then every object Map needs, and
    /// Map itself last, after which its fields are wired.
    /// </summary>
    public static void Build()
    {
        Singletons();
        Canvas canvas = Canvas("MapUI");
        Transform ui = canvas.transform;

        Transform levels = Ui("LevelButtons", ui).transform;
        // Button i sits at x = 40 + 80i, and the road before it at 80i, halfway from its left
        // neighbour. For example, button 1 is at 120, button 2 at 200 and road "1-2" at 160. Odd
        // buttons sit at y 600 and even ones at 400.
        for (int i = 1; i <= 23; i++)
        {
            if (i >= 2)
            {
                Ui((i - 1) + "-" + i, levels, 40f + i * 80f - 40f, 500f, typeof(Image));
            }
            var button = Ui(i.ToString(), levels, 40f + i * 80f, 400f + (i % 2) * 200f,
                typeof(Image), typeof(Animator), typeof(UIEventTrigger));
            // Each level button gets Done and Current markers, both off at the start.
            Off(Ui("Done", button.transform));
            Off(Ui("Current", button.transform));
        }
        GameObject[] edges = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // The edges are named Clan2Edge to Clan5Edge and land in map.clan2Edge to clan5Edge in
            // the same order.
            edges[i] = Ui("Clan" + (i + 2) + "Edge", ui, typeof(Image));
        }
        Text total = Text("TotalStarNum", ui, "");
        Button("BackBtn", ui, 80f, 1000f);

        GameObject tips = Ui("Tips", ui, 1800f, 1000f);
        GameObject penguinTips = Ui("NewPenguinTips", tips.transform, typeof(Image));
        GameObject hatTips = Ui("NewHatTips", tips.transform, typeof(Image));
        GameObject furnitureTips = Ui("NewFurnitureTips", tips.transform, typeof(Image));

        GameObject unlock = Off(Ui("UnlockPanel", ui, typeof(UIDepth), typeof(UIStayCenter)));
        // The UIDepth orders are the level panel 10, the unlock panel 20, the game-beaten panel 30
        // and the confirm panel 40.
        unlock.GetComponent<UIDepth>().order = 20;
        var unlockPenguins = new Image[5];
        var unlockTexts = new Text[5];
        for (int i = 0; i < 5; i++)
        {
            // There are five unlock slots, each an image and a text, all off.
            unlockPenguins[i] = Off(Image("UnlockPenguin" + i, unlock.transform));
            unlockTexts[i] = Off(Text("UnlockText" + i, unlock.transform, "penguin " + i));
        }
        Button unlockCancel = Button("UnlockCancelBtn", unlock.transform, 1200f, 300f);

        GameObject beat = Ui("BeatTheGame", ui, typeof(Image), typeof(UIDepth));
        beat.GetComponent<UIDepth>().order = 30;
        Button beatButton = Button("BeatTheGameBtn", beat.transform, 960f, 200f);

        // The level panel. The scripts take its fifth child (index 4) as the attack-style picker.
        GameObject panel = Ui("SelectActorPanel", ui, typeof(Image), typeof(Animator), typeof(UIDepth));
        panel.GetComponent<UIDepth>().order = 10;
        Transform p = panel.transform;
        Button("hideSelectActorPanelBtn", p, 1800f, 1000f);

        Transform info = Ui("LevelInfo", p, 1500f, 700f).transform;
        Text clan = Text("ClanText", info, "");
        var stars = new Image[3];
        var rules = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            stars[i] = Image("Star" + i, info);
            Ui("Shine", stars[i].transform, typeof(Image), typeof(ThumbUtility));
            rules[i] = Text("Rule" + i, info, "");
        }
        GameObject reward2 = Ui("2StarsRewards", info);
        Transform hatPos = Hats("HatPos", reward2.transform);
        GameObject reward3 = Ui("3StarsRewards", info, typeof(Image));

        Transform actors = Ui("ActorList", p, 300f, 600f).transform;
        // The drag card is built under Prefabs and given the canvas, and the card template points
        // at it as dragObj_Prefab.
        GameObject dragCard = Ui("DragCard", Prefabs, typeof(Image), typeof(DragableUIObject));
        dragCard.GetComponent<DragableUIObject>().canv = canvas;
        GameObject template = Card(actors, canvas, dragCard);

        Transform order = Ui("OrderList", p, 960f, 200f).transform;
        for (int i = 0; i < 5; i++)
        {
            // Five drop slots across the order list at x = 660 + 150i, that is 660 to 1260.
            Ui("Slot" + i, order, 660f + i * 150f, 200f, typeof(Image), typeof(DropableUIObject));
        }

        // The picker must stay the fifth child made under the panel, after the hide button,
        // LevelInfo, ActorList and OrderList; adding a panel child before it shifts it off index
        // 4.
        GameObject picker = Off(Ui("TypeChoice", p));
        Transform current = Ui("Current", picker.transform).transform;
        GameObject assault = Ui("Assault", current, typeof(Image));
        GameObject crazy = Ui("Crazy", current, typeof(Image));
        GameObject defense = Ui("Defense", current, typeof(Image));
        string[] styles = { "AssaultBtn", "CrazyBtn", "DefenseBtn" };
        for (int i = 0; i < 3; i++)
        {
            Button b = Button(styles[i], picker.transform, 960f + (i - 1) * 120f, 540f);
            var item = b.gameObject.AddComponent<TypeChoiceItem>();
            // The attack types 1, 2 and 3 go to Assault, Crazy and Defense, in the order of
            // styles.
            item.attackType = i + 1;
            item.assault = assault;
            item.crazy = crazy;
            item.defense = defense;
            item.typeChoice = picker;
            b.onClick.AddListener(item.ShowType);
        }
        Button("StartGameBtn", p, 1700f, 100f);
        Button("AutoSelectBtn", p, 1400f, 100f);

        GameObject confirm = Ui("ConfirmPanel", ui, typeof(Image), typeof(Animator), typeof(UIDepth));
        confirm.GetComponent<UIDepth>().order = 40;
        Button("CancelBtn", confirm.transform, 800f, 400f);
        Button("ConfirmBtn", confirm.transform, 1100f, 400f);

        // The guide is handed the confirm panel, the level panel and its own Animator.
        var guide = Ui("MapGuide", ui, typeof(Image), typeof(Animator), typeof(MapGuide)).GetComponent<MapGuide>();
        guide.confirmPanel = confirm;
        guide.selectActorPanel = panel;
        guide.guideAnimator = guide.GetComponent<Animator>();

        Animator loading = Loading(ui);

        // Made last, so that its Awake finds every object above still active.
        var map = Make("Map", null, typeof(Map)).GetComponent<Map>();
        map.defaultActorItem = template;
        map.loadingAnimation = loading;
        map.unlockPanel = unlock;
        map.unlockPenguins = unlockPenguins;
        map.unlockTexts = unlockTexts;
        map.unlockCancelBtn = unlockCancel;
        map.levelStars = stars;
        map.ruleText = rules;
        map.clanText = clan;
        map._2StarrsHatPosTransform = hatPos;
        map._2StarsRewards = reward2;
        map._3StartsRewards = reward3;
        map.clan2Edge = edges[0];
        map.clan3Edge = edges[1];
        map.clan4Edge = edges[2];
        map.clan5Edge = edges[3];
        map.totalStartNumText = total;
        map.typeChoice = picker;
        map.tips = tips;
        map.newHatTips = hatTips;
        map.newPenguinsTips = penguinTips;
        map.newFurnitureTips = furnitureTips;
        map.beatTheGame = beat;
        map.beatTheGameBtn = beatButton;
    }

    // 17 hats, one child per hat id.
    public static Transform Hats(string name, Transform parent)
    {
        Transform hats = Ui(name, parent).transform;
        for (int i = 0; i < 17; i++)
        {
            Off(Ui("Hat" + i, hats, typeof(Image)));
        }
        return hats;
    }

    // The penguin card that Map copies once per saved penguin (the copy's root is turned on):
    // root / Frame / Card, the card's background beside it and the "in the battle order" mask as
    // Frame's last child.
    static GameObject Card(Transform list, Canvas canvas, GameObject dragCard)
    {
        GameObject root = Off(Ui("ActorItem", list));
        Transform frame = Ui("Frame", root.transform).transform;
        Image bg = Image("Bg", frame);
        GameObject card = Ui("Card", frame, typeof(Image), typeof(DragableUIObject), typeof(PenguinDataSingleItem));
        Off(Ui("Mask", frame, typeof(Image)));

        var drag = card.GetComponent<DragableUIObject>();
        drag.canv = canvas;
        drag.dragObj_Prefab = dragCard;
        var item = card.GetComponent<PenguinDataSingleItem>();
        item.bgColor = bg;
        item.penguinImg = Image("Penguin", card.transform);
        item.penguinShadowImg = Image("Shadow", card.transform);
        // Five empty sprite slots, matching the five penguin types that StageScene builds.
        item.penguinSprites = new Sprite[5];
        item.hatRoot = Hats("Hats", card.transform);
        item.assault = Off(Ui("Assault", card.transform, typeof(Image)));
        item.crazy = Off(Ui("Crazy", card.transform, typeof(Image)));
        item.defense = Off(Ui("Defense", card.transform, typeof(Image)));
        item.choosen = Off(Ui("Choosen", card.transform, typeof(Image)));
        // The type button sits 60 units above the card's position.
        var typeButton = Button("TypeBtn", card.transform, card.transform.position.x, card.transform.position.y + 60f);
        // A ClickCall is pointed at the card with the method name "ShowTypeChoise", kept exactly
        // as written.
        var call = typeButton.gameObject.AddComponent<ClickCall>();
        call.target = card;
        call.method = "ShowTypeChoise";
        return root;
    }
}
