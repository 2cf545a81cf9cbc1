// The engine's part: runs frames of 1/60 s and turns the start's commands into input and UI events.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Host
{
    /// <summary>
    /// Numbers are parsed and printed with the invariant culture, so "0.5" is read the same way and
    /// output looks the same whatever the machine's locale.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// Commands and Arity are parallel arrays: Arity[i] is the number of words that must follow
    /// Commands[i], so "move 1 0" needs Arity[4] = 2 and "throw" needs Arity[6] = 0. A command
    /// added or moved in one array must be matched at the same index in the other.
    /// </summary>
    static readonly string[] Commands = { "wait", "click", "key", "press", "move", "aim", "throw", "drag", "show", "state", "background", "tap" };
    static readonly int[] Arity = { 1, 1, 1, 1, 2, 2, 0, 2, 1, 0, 0, 2 };
    /// <summary>
    /// Aim state carried between commands: "aim" sets it, every Frame pushes it into the throw
    /// joystick, and "throw" clears it.
    /// </summary>
    Vector2 aim;
    bool aiming;

    /// <summary>
    /// Each level gets its own builder closure for levels 1 to 23, alongside the home and map
    /// scenes.
    /// </summary>
    public static void RegisterScenes()
    {
        SceneManager.RegisterScene("Home2", HomeScene.Build);
        SceneManager.RegisterScene("Map", MapScene.Build);
        for (int i = 1; i <= 23; i++)
        {
            // The loop variable is copied because a C# for-loop variable is shared by all
            // iterations; without the copy every closure would see its final value, 24.
            int level = i;
            SceneManager.RegisterScene("Level" + level, () => LevelScene.Build(level));
        }
    }

    /// <summary>
    /// The order matters: the loop is reset with the seed before any scene exists, the builders are
    /// registered before the load looks them up, and one frame runs so the loaded scene is stepped
    /// before the first command.
    /// </summary>
    public void Start(string scene, int seed)
    {
        EngineLoop.Reset(seed);
        RegisterScenes();
        SceneManager.LoadScene(scene);
        Frame();
    }

    /// <summary>
    /// While aiming, the held aim reaches the joystick's onMove before each step, as a held stick
    /// would.
    /// </summary>
    public void Frame()
    {
        if (aiming && ThrowJoystick() != null)
        {
            Safe(() => ThrowJoystick().onMove.Invoke(aim));
        }
        EngineLoop.Step();
    }

    /// <summary>
    /// Seconds become whole frames at 60 per second, rounded to the nearest: 0.5 gives 30 frames
    /// and 2 gives 120. A zero or negative time runs no frame.
    /// </summary>
    public void Wait(float seconds)
    {
        int frames = Mathf.RoundToInt(seconds * 60f);
        for (int i = 0; i < frames; i++)
        {
            Frame();
        }
    }

    /// <summary>
    /// Empty lines and lines starting with '#' are ignored. A line is checked in full before
    /// anything runs, so a bad line changes nothing and only writes "bad command". An exception
    /// inside a command is logged and does not stop the caller.
    /// </summary>
    public void Execute(string line, TextWriter output)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return;
        }
        string[] p = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        // An unknown word gets -1, which never equals p.Length - 1: p has at least one entry,
        // because the trimmed line is not empty.
        int args = Array.IndexOf(Commands, p[0]) < 0 ? -1 : Arity[Array.IndexOf(Commands, p[0])];
        float x = 0f, z = 0f;
        KeyCode key = KeyCode.None;
        // Short-circuiting keeps the indexing safe: p[1] and p[2] are read only after the word
        // count has matched. For example, "move 1" fails the count test before p[2] is touched.
        // Key names are matched without regard to case, so "key space" gives KeyCode.Space.
        if (args != p.Length - 1
            || (p[0] == "wait" || p[0] == "move" || p[0] == "aim" || p[0] == "tap") && !float.TryParse(p[1], NumberStyles.Float, Inv, out x)
            || (p[0] == "move" || p[0] == "aim" || p[0] == "tap") && !float.TryParse(p[2], NumberStyles.Float, Inv, out z)
            || p[0] == "key" && !Enum.TryParse(p[1], true, out key))
        {
            output.WriteLine("bad command: " + line);
            return;
        }
        try
        {
            switch (p[0])
            {
                case "wait":
                    Wait(x);
                    break;
                case "click":
                    Click(p[1], output);
                    break;
                case "key":
                    // The key goes down and exactly one frame runs, so scripts see it during that
                    // frame.
                    Input.SetKeyDown(key);
                    Frame();
                    break;
                case "press":
                    ETCInput.SetButtonDown(p[1]);
                    Frame();
                    break;
                // No frame runs here; the axes act in the frames that later commands run, for
                // example a following "wait 1".
                case "move":
                    ETCInput.SetAxis("Horizontal", x);
                    ETCInput.SetAxis("Vertical", z);
                    break;
                // No frame runs here either; Frame applies the aim from the next step on.
                case "aim":
                    aim = new Vector2(x, z);
                    aiming = true;
                    break;
                case "throw":
                    // Aiming is cleared first so the closing frame does not push the aim again
                    // after onMoveEnd.
                    aiming = false;
                    if (ThrowJoystick() != null)
                    {
                        Safe(ThrowJoystick().onMoveEnd.Invoke);
                    }
                    Frame();
                    break;
                case "drag":
                    Drag(p[1], p[2], output);
                    break;
                case "show":
                    Show(p[1], output);
                    break;
                case "state":
                    State(output);
                    break;
                case "background":
                    // As a phone does: the game goes to the background and comes back.
                    EngineLoop.Pause(true);
                    EngineLoop.Pause(false);
                    Frame();
                    break;
                case "tap":
                    // The mouse button pressed at the screen point (x, y) in the next frame.
                    Input.mousePosition = new Vector3(x, z, 0f);
                    Input.SetMouseButtonDown(0);
                    Frame();
                    break;
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    // As the player does when the game quits: OnApplicationQuit, then PlayerPrefs are written.
    public void Quit()
    {
        EngineLoop.Quit();
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Null when there is no GameController or it has no throw joystick, so aim and throw do
    /// nothing in scenes without one.
    /// </summary>
    static ETCJoystick ThrowJoystick()
    {
        var gc = GameController.instance;
        return gc != null && gc.ThrowJoystick != null ? gc.ThrowJoystick.GetComponent<ETCJoystick>() : null;
    }

    void Click(string name, TextWriter output)
    {
        // Only active objects can be clicked. An enabled Button wins over a UIEventTrigger on the
        // same object; the trigger gets a pointer click at the object's screen point.
        GameObject go = Find(name, false);
        if (go == null)
        {
            output.WriteLine(name + ": not found");
            return;
        }
        var button = go.GetComponent<Button>();
        var trigger = go.GetComponent<UIEventTrigger>();
        if (button != null && button.enabled)
        {
            Safe(button.onClick.Invoke);
        }
        else if (trigger != null)
        {
            Safe(() => trigger.OnPointerClick(Pointer(go, ScreenPoint(go))));
        }
        else
        {
            output.WriteLine(name + ": not clickable");
        }
        // A frame runs whenever the object was found, even when it was not clickable.
        Frame();
    }

    // Drags a penguin card or a hat button and lets go over the target, as the event system does:
    // begin, drag, drop on the slot under the pointer, end.
    void Drag(string name, string target, TextWriter output)
    {
        GameObject go = Find(name, false);
        // The first component on the object or its children that handles begin-drag is used for
        // the whole drag. It is also called as IDragHandler and IEndDragHandler, so it must
        // implement all three.
        var dragged = go == null ? null
            : go.GetComponentsInChildren<MonoBehaviour>().FirstOrDefault(b => b is IBeginDragHandler);
        if (dragged == null)
        {
            output.WriteLine(name + ": " + (go == null ? "not found" : "not draggable"));
            return;
        }
        // The target "none" means letting go over nothing.
        GameObject over = target == "none" ? null : Find(target, false);
        if (target != "none" && over == null)
        {
            output.WriteLine(target + ": not found");
            return;
        }
        // With no target, the pointer sits at the fixed screen point (100, 1000).
        Vector2 point = over == null ? new Vector2(100f, 1000f) : ScreenPoint(over);
        // One PointerEventData is passed through begin, drag, drop and end, with pointerDrag set
        // to the dragged object.
        var data = Pointer(dragged.gameObject, point);
        data.pointerDrag = dragged.gameObject;
        Safe(() => ((IBeginDragHandler)dragged).OnBeginDrag(data));
        // A frame between begin and drag lets whatever begin-drag started be stepped first.
        Frame();
        Safe(() => ((IDragHandler)dragged).OnDrag(data));
        IDropHandler drop = null;
        // The drop goes to the first IDropHandler on the target or, failing that, on its nearest
        // ancestor that has one, the way a drop on a child image reaches its slot.
        for (Transform t = over == null ? null : over.transform; t != null && drop == null; t = t.parent)
        {
            drop = t.GetComponents<MonoBehaviour>().OfType<IDropHandler>().FirstOrDefault();
        }
        if (drop != null)
        {
            Safe(() => drop.OnDrop(data));
        }
        // End-drag is always sent, whether or not any drop handler was found.
        Safe(() => ((IEndDragHandler)dragged).OnEndDrag(data));
        Frame();
    }

    // Like the engine, an exception in a script's handler is logged and the frame goes on.
    static void Safe(Action call)
    {
        try
        {
            call();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Handlers that read pointerCurrentRaycast see the given object under the pointer, at its
    /// transform's world position.
    /// </summary>
    static PointerEventData Pointer(GameObject go, Vector2 point)
    {
        var data = new PointerEventData(EventSystem.current);
        data.position = point;
        data.pointerCurrentRaycast = new RaycastResult { gameObject = go, worldPosition = go.transform.position };
        return data;
    }

    // UI objects sit on screen-space canvases, where world x, y are screen pixels.
    static Vector2 ScreenPoint(GameObject go)
    {
        // Objects with a RectTransform, or any object when there is no main camera, use their
        // world x and y directly; others are projected through the main camera.
        if (go.GetComponent<RectTransform>() != null || Camera.main == null)
        {
            return new Vector2(go.transform.position.x, go.transform.position.y);
        }
        Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
        return new Vector2(p.x, p.y);
    }

    void Show(string name, TextWriter output)
    {
        // Unlike Click, Show also finds inactive objects, so hidden panels can be inspected.
        GameObject go = Find(name, true);
        if (go == null)
        {
            output.WriteLine(name + ": not found");
            return;
        }
        var text = go.GetComponent<Text>();
        var image = go.GetComponent<Image>();
        var gc = GameController.instance;
        var agent = go.GetComponent<UnityEngine.AI.NavMeshAgent>();
        var arrow = go.GetComponent<RectTransform>();
        bool isArrow = gc != null && arrow != null && (arrow == gc.arrow_fish || arrow == gc.arrrow_king || arrow == gc.arrow_windzone);
        // Only the parts that differ from the default are printed, for example "Star0: active fill
        // 0.50" for an enabled image at half fill, or " scale (1.20, 1.20, 1.00)" for a resized
        // object.
        output.WriteLine(name + ": " + (go.activeInHierarchy ? "active" : "inactive")
            + (image != null && !image.enabled ? " (image off)" : "")
            + (image != null && image.fillAmount < 1f ? " fill " + image.fillAmount.ToString("F2", Inv) : "")
            + (isArrow ? " at " + Vec2(arrow.anchoredPosition3D) + " angle " + Mathf.RoundToInt(arrow.GetChild(0).localEulerAngles.z) : "")
            + (agent != null ? " destination " + Vec(agent.destination) : "")
            + (go.transform.localScale != Vector3.one ? " scale " + Vec(go.transform.localScale, "F2") : "")
            + (text != null ? " \"" + text.text + "\"" : ""));
    }

    // Where the minimap icon of a penguin or the fish sits on the minimap.
    static string MapIcon(GameObject target)
    {
        // The first minimap icon whose target is the object is used; when there is none, an empty
        // string is added.
        var icon = UnityEngine.Object.FindObjectsOfType<SmallMapItem>().FirstOrDefault(a => a.target == target);
        return icon != null ? " map " + Vec2(icon.GetComponent<RectTransform>().anchoredPosition3D) : "";
    }

    static string Vec2(Vector3 v)
    {
        // Prints x and y as whole numbers and leaves z out.
        return "(" + v.x.ToString("F0", Inv) + ", " + v.y.ToString("F0", Inv) + ")";
    }

    /// <summary>
    /// Battle details are printed only while a GameController exists, the battle order only on the
    /// map, and the save in every scene.
    /// </summary>
    void State(TextWriter output)
    {
        output.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        var gc = GameController.instance;
        if (gc != null)
        {
            // The score and timer line is left out for the main level type.
            if (gc.levelType != LevelType.main)
            {
                output.WriteLine("score: " + GameController.team1Score + " - " + GameController.team2Score
                    + " timer \"" + (gc.remainTimeText != null ? gc.remainTimeText.text : "") + "\"");
            }
            // Null entries are dropped first, so "penguin i" counts only live penguins. The fish
            // holder and the camera target use the same numbering through IndexOf, which gives -1
            // when the penguin is not in the list.
            var players = gc.totalPlayers.Where(a => a != null).ToList();
            for (int i = 0; i < players.Count; i++)
            {
                var pc = players[i];
                output.WriteLine("penguin " + i + ": team " + pc.team + " type " + pc.type + " at " + Vec(pc.transform.position)
                    + " facing " + Mathf.RoundToInt(pc.transform.eulerAngles.y)
                    + " fish " + (pc.hasFish ? "yes" : "no") + " control " + (pc.playerControl ? "yes" : "no")
                    + (pc.isSlide ? " sliding" : "") + (pc.dizzinessFx.activeSelf ? " dizzy" : "") + (pc.isSeekingFish ? " seeking" : "")
                    + (pc.gameObject.activeInHierarchy ? "" : " hidden") + MapIcon(pc.gameObject));
            }
            if (gc.fish != null)
            {
                var holder = gc.currentFishPlayer;
                output.WriteLine("fish: at " + Vec(gc.fish.transform.position) + " holder "
                    + (holder != null ? "penguin " + players.IndexOf(holder) : "none") + MapIcon(gc.fish.gameObject));
            }
            var follow = Camera.main != null ? Camera.main.GetComponent<CameraFollow>() : null;
            if (follow != null)
            {
                output.WriteLine("camera: at " + Vec(follow.transform.position) + " following "
                    + (follow.target != null ? "penguin " + players.IndexOf(follow.target) : "none"));
            }
        }
        if (Map.instance != null)
        {
            // Empty order slots print "-" and filled ones print their index in the save's penguin
            // list, for example "[penguin0 - penguin2]".
            output.WriteLine("order: [" + string.Join(" ", Map.battleOrder.Select(a =>
                a == null ? "-" : "penguin" + Home.userData.penguins.IndexOf(a))) + "]");
        }
        // The save in memory is preferred; otherwise the file is read, but only when it exists.
        UserData save = Home.userData;
        if (save == null && File.Exists(TelriNex.Manager.FileManager.PersistentFilePath(UserDataManager.UserDataFile)))
        {
            save = UserDataManager.GetUserData();
        }
        if (save == null)
        {
            output.WriteLine("save: none");
            return;
        }
        // The total is the sum of per-level stars: [3 2 0] prints "stars 5 [3 2 0]".
        output.WriteLine("save: level " + save.currentLevel + " stars " + save.starsData.Sum() + " ["
            + string.Join(" ", save.starsData) + "]");
        output.WriteLine("save penguins: " + string.Join(" ", save.penguins.Select(a =>
            "type" + a.type + "/hat" + a.hatIndex + "/attack" + a.attackType)));
        output.WriteLine("save hats: [" + string.Join(" ", save.hatsData) + "] awards: ["
            + string.Join(" ", save.awardsData) + "]");
    }

    /// <summary>
    /// One decimal by default; Show passes "F2" for scales.
    /// </summary>
    static string Vec(Vector3 v, string format = "F1")
    {
        return "(" + v.x.ToString(format, Inv) + ", " + v.y.ToString(format, Inv) + ", " + v.z.ToString(format, Inv) + ")";
    }

    // Finds an object by name or "a/b" path: the active one first (GameObject.Find), then, when
    // asked, inactive ones too. "CardN" names the map's Nth penguin card (0-based), which the
    // scripts make at run time.
    public static GameObject Find(string path, bool includeInactive)
    {
        // GameObject.Find finds only active objects, so inactive ones and run-time cards fall to
        // the searches below.
        GameObject go = GameObject.Find(path);
        if (go != null)
        {
            return go;
        }
        string[] seg = path.Split('/');
        // "Card2" selects card index 2. A bare "Card", or a number out of range, fails here and
        // falls through to the general search. The card root is two parents above the card's data
        // item: ActorItem, then Frame, then Card.
        if (seg[0].StartsWith("Card") && int.TryParse(seg[0].Substring(4), out int n) && Map.instance != null
            && n >= 0 && n < Map.instance.penguinDataItems.Count)
        {
            Transform card = Map.instance.penguinDataItems[n].transform.parent.parent;
            string[] rest = seg.Skip(1).ToArray();
            Transform t = rest.Length == 0 ? card : All(card).FirstOrDefault(a => Matches(a, rest));
            // A "CardN" path never falls through: if nothing under that card matches, or the match
            // is inactive and inactive objects were not asked for, the result is null.
            return t != null && (includeInactive || t.gameObject.activeInHierarchy) ? t.gameObject : null;
        }
        // Roots are collected from every active transform. Distinct removes the same root reached
        // from many children, and All then also walks the inactive objects beneath them.
        var roots = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.root).Distinct().ToList();
        Transform inactive = null;
        foreach (Transform root in roots)
        {
            foreach (Transform t in All(root))
            {
                if (Matches(t, seg))
                {
                    if (t.gameObject.activeInHierarchy)
                    {
                        return t.gameObject;
                    }
                    // The first inactive match is kept, but the search goes on, because an active
                    // match found later is preferred.
                    inactive = inactive ?? t;
                }
            }
        }
        return includeInactive && inactive != null ? inactive.gameObject : null;
    }

    /// <summary>
    /// Walks depth-first, yielding the transform itself before its children, in sibling order.
    /// </summary>
    static IEnumerable<Transform> All(Transform t)
    {
        yield return t;
        foreach (Transform child in t)
        {
            foreach (Transform d in All(child))
            {
                yield return d;
            }
        }
    }

    /// <summary>
    /// Segments are compared from the last one upward, one parent per segment, so a path matches as
    /// a suffix: "Frame/Card" matches any Card whose parent is named Frame, whatever lies above.
    /// </summary>
    static bool Matches(Transform t, string[] seg)
    {
        for (int i = seg.Length - 1; i >= 0; i--)
        {
            if (t == null || t.name != seg[i])
            {
                return false;
            }
            t = t.parent;
        }
        return true;
    }
}
