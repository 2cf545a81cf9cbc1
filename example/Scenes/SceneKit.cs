// Small helpers the scene builders share: objects, UI pieces, prefabs, the singletons and tree composites.
using System;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.UI;

public static class SceneKit
{
    static Transform prefabs;

    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        foreach (Type t in components)
        {
            go.AddComponent(t);
        }
        return go;
    }

    // A UI object: a RectTransform placed at a screen point (screen-space canvases map world x, y to pixels).
    public static GameObject Ui(string name, Transform parent, float x, float y, params Type[] components)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.transform.position = new Vector3(x, y, 0f);
        foreach (Type t in components)
        {
            go.AddComponent(t);
        }
        return go;
    }

    public static GameObject Ui(string name, Transform parent, params Type[] components)
    {
        return Ui(name, parent, parent != null ? parent.position.x : 960f, parent != null ? parent.position.y : 540f, components);
    }

    public static Button Button(string name, Transform parent, float x, float y)
    {
        return Ui(name, parent, x, y, typeof(Image), typeof(Button)).GetComponent<Button>();
    }

    public static Text Text(string name, Transform parent, string text)
    {
        var t = Ui(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Image(string name, Transform parent)
    {
        return Ui(name, parent, typeof(Image)).GetComponent<Image>();
    }

    public static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    public static T Off<T>(T c) where T : Component
    {
        c.gameObject.SetActive(false);
        return c;
    }

    // A screen-space canvas covering 1920x1080.
    public static Canvas Canvas(string name)
    {
        var go = Ui(name, null, 960f, 540f, typeof(Canvas));
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(1920f, 1080f);
        return go.GetComponent<Canvas>();
    }

    // Prefabs live under an inactive holder of the scene: they run nothing until copied.
    public static Transform Prefabs
    {
        get
        {
            if (prefabs == null)
            {
                prefabs = Off(Make("Prefabs", null)).transform;
            }
            return prefabs;
        }
    }

    public static GameObject Prefab(string name, params Type[] components)
    {
        return Make(name, Prefabs, components);
    }

    // The loading screen every scene opens with: an Animator with three children (two texts and a
    // circle) that the scripts turn on after "LoadOut".
    public static Animator Loading(Transform canvas)
    {
        var go = Ui("Loading", canvas, typeof(Animator), typeof(UIDepth), typeof(LoadingAutoScale));
        go.GetComponent<UIDepth>().order = 100;
        var scale = go.GetComponent<LoadingAutoScale>();
        scale.text1 = Text("Text1", go.transform, "").gameObject;
        scale.text2 = Text("Text2", go.transform, "").gameObject;
        scale.circle = Ui("Circle", go.transform, typeof(Image));
        return go.GetComponent<Animator>();
    }

    // The singletons that keep themselves across scenes, made once: the analytics manager, and
    // the audio manager with its music sources (a background track and one per penguin type).
    public static void Singletons()
    {
        if (UnityEngine.Object.FindObjectOfType<GAManager>() == null)
        {
            Make("GAManager", null, typeof(GAManager));
        }
        if (UnityEngine.Object.FindObjectOfType<AudioManager>() == null)
        {
            var audio = Make("AudioManager", null, typeof(AudioManager));
            foreach (string music in new[] { "bgMusic", "0Music", "1Music", "2Music", "3Music", "4Music" })
            {
                Make(music, audio.transform, typeof(AudioSource)).GetComponent<AudioSource>().loop = true;
            }
        }
    }

    // Behaviour-tree composites, built as Behavior Designer's editor would.
    public static Task Seq(AbortType abort, params Task[] children)
    {
        var sequence = new Sequence { abortType = abort };
        sequence.children.AddRange(children);
        return sequence;
    }

    public static Task Sel(params Task[] children)
    {
        var selector = new Selector();
        selector.children.AddRange(children);
        return selector;
    }
}
