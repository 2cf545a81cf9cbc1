// Stand-in for the Unity player loop: life cycle, frames, coroutines, Destroy, messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static event Action BeforeUpdate;
        public static event Action AfterUpdate;
        public static event Action OnReset;

        // One frame: time, scene load, Start, Update, coroutines, LateUpdate, AfterUpdate, end of frame.
        public static void Step()
        {
            Time.Advance();
            Input.BeginFrame();
            SceneManagement.SceneManager.ProcessPending();
            Engine.Raise(BeforeUpdate);
            Engine.RunStarts();
            // No FixedUpdate or physics step runs in a stub frame, unlike Unity's player loop,
            // which calls FixedUpdate before Update.
            Engine.RunMessage(Engine.Update);
            Engine.RunCoroutines(false);
            Engine.RunMessage(Engine.LateUpdate);
            Engine.Raise(AfterUpdate);
            Engine.RunCoroutines(true);
            Engine.ProcessDestroys();
            Input.EndFrame();
        }

        // Destroys every object, then resets time, random seed, input and scenes.
        public static void Reset(int seed)
        {
            Engine.DestroyAll(false);
            Engine.ClearQueues();
            Time.Reset();
            Random.InitState(seed);
            Input.Reset();
            SceneManagement.SceneManager.Reset();
            Engine.Raise(OnReset);
        }

        // The player going to the background (true) or coming back (false).
        public static void Pause(bool paused)
        {
            Engine.SendToAll("OnApplicationPause", paused);
        }

        // The player quitting.
        public static void Quit()
        {
            // Only sends the message in this stub; Unity afterwards also disables and destroys
            // every object, calling OnDisable and OnDestroy.
            Engine.SendToAll("OnApplicationQuit", null);
        }
    }

    internal static class Engine
    {
        internal const int AssetHandle = 0;
        internal const int DontDestroyHandle = -1;
        internal const int Awake = 0, OnEnable = 1, Start = 2, Update = 3, LateUpdate = 4, OnDisable = 5, OnDestroy = 6;
        static readonly string[] s_MessageNames = { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "OnDisable", "OnDestroy" };
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        static readonly List<Behaviour> s_StartQueue = new List<Behaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
        static readonly HashSet<Object> s_Dying = new HashSet<Object>();
        static readonly Dictionary<Type, MethodInfo[]> s_Methods = new Dictionary<Type, MethodInfo[]>();
        static readonly Dictionary<(Type, string), MethodInfo[]> s_Receivers = new Dictionary<(Type, string), MethodInfo[]>();
        static List<GameObject> s_Built;

        internal static void Raise(Action handlers)
        {
            if (handlers == null) return;
            foreach (Action a in handlers.GetInvocationList())
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // ---- registry and life cycle ----

        internal static bool IsAsset(GameObject go)
        {
            return go.m_Transform.root.m_GameObject.m_SceneHandle == AssetHandle;
        }

        static bool IsLive(GameObject go)
        {
            return !go.m_Destroyed && !go.m_Pending && !IsAsset(go);
        }

        internal static void Register(GameObject go)
        {
            go.m_SceneHandle = SceneManagement.SceneManager.s_Active.handle;
            s_Objects.Add(go);
            if (s_Built != null)
            {
                s_Built.Add(go);
                go.m_Pending = true;
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is Behaviour b) || IsAsset(c.m_GameObject)) return;
            s_Behaviours.Add(b);
            if (IsLive(b.m_GameObject) && b.m_GameObject.activeInHierarchy) Activate(b);
        }

        // Instantiate: copies are tracked first and activated once all their fields are set.
        internal static void Track(Behaviour b)
        {
            s_Behaviours.Add(b);
        }

        internal static void ActivateCopy(GameObject root)
        {
            if (IsLive(root) && root.activeInHierarchy) ActivateTree(root);
        }

        static void Activate(Behaviour b)
        {
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Call(b, Awake);
                // As the player does when an object starts: the game is not paused.
                if (b is MonoBehaviour mb && !b.m_Destroyed) Send(mb, "OnApplicationPause", false);
            }
            if (b.m_Destroyed || !b.m_Enabled || b.m_OnEnableCalled || !b.m_GameObject.activeInHierarchy) return;
            b.m_OnEnableCalled = true;
            if (!b.m_Started && !s_StartQueue.Contains(b)) s_StartQueue.Add(b);
            Call(b, OnEnable);
        }

        static void Deactivate(Behaviour b)
        {
            if (!b.m_OnEnableCalled) return;
            b.m_OnEnableCalled = false;
            Call(b, OnDisable);
        }

        static void ActivateTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is Behaviour b && !b.m_Destroyed) Activate(b);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf && go.activeInHierarchy) ActivateTree(child.m_GameObject);
            }
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is Behaviour b)
                {
                    Deactivate(b);
                    if (b is MonoBehaviour mb) StopCoroutines(mb, null);
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf) DeactivateTree(child.m_GameObject);
            }
        }

        internal static void ActivityChanged(GameObject go, bool wasActive)
        {
            if (!IsLive(go)) return;
            bool now = go.activeInHierarchy;
            if (now && !wasActive) ActivateTree(go);
            else if (!now && wasActive) DeactivateTree(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.m_Destroyed || b.m_GameObject == null || !IsLive(b.m_GameObject) || !b.m_GameObject.activeInHierarchy) return;
            if (b.m_Enabled) Activate(b);
            else Deactivate(b);
        }

        // Runs a scene builder; its objects get Awake and OnEnable afterwards, in build order.
        internal static void Build(Action builder)
        {
            List<GameObject> built = new List<GameObject>();
            s_Built = built;
            try
            {
                builder();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                s_Built = null;
            }
            foreach (GameObject go in built) go.m_Pending = false;
            foreach (GameObject go in built)
            {
                if (go.m_Destroyed || IsAsset(go)) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is Behaviour b && !b.m_Destroyed && go.activeInHierarchy) Activate(b);
                }
            }
        }

        internal static void RunStarts()
        {
            while (s_StartQueue.Count > 0)
            {
                Behaviour[] batch = s_StartQueue.ToArray();
                s_StartQueue.Clear();
                foreach (Behaviour b in batch)
                {
                    if (b.m_Destroyed || b.m_Started || !b.m_OnEnableCalled) continue;
                    b.m_Started = true;
                    Call(b, Start);
                }
            }
        }

        internal static void RunMessage(int message)
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (b.m_OnEnableCalled && b.m_Started && !b.m_Destroyed) Call(b, message);
            }
        }

        static void Call(Behaviour b, int message)
        {
            MethodInfo m = Methods(b.GetType())[message];
            if (m == null) return;
            try
            {
                // A Start declared to return IEnumerator only hands back its enumerator here,
                // which is dropped, so its body never runs, unlike Unity, which runs such a Start
                // as a coroutine.
                m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static MethodInfo[] Methods(Type type)
        {
            if (s_Methods.TryGetValue(type, out MethodInfo[] methods)) return methods;
            methods = new MethodInfo[s_MessageNames.Length];
            for (int i = 0; i < methods.Length; i++)
            {
                for (Type t = type; methods[i] == null && t != typeof(Behaviour); t = t.BaseType)
                {
                    methods[i] = t.GetMethod(s_MessageNames[i], AnyInstance, null, Type.EmptyTypes, null);
                }
            }
            s_Methods[type] = methods;
            return methods;
        }

        // ---- messages ----

        internal static bool SendMessageTo(GameObject go, string methodName, object value)
        {
            bool found = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed && Send(mb, methodName, value)) found = true;
            }
            return found;
        }

        // The message to every behaviour on an active object.
        internal static void SendToAll(string methodName, object value)
        {
            foreach (Behaviour b in s_Behaviours.ToArray())
            {
                if (b is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) Send(mb, methodName, value);
            }
        }

        static bool Send(MonoBehaviour mb, string methodName, object value)
        {
            MethodInfo m = Receiver(mb.GetType(), methodName, value);
            if (m == null) return false;
            try
            {
                m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        static MethodInfo Receiver(Type type, string methodName, object value)
        {
            if (!s_Receivers.TryGetValue((type, methodName), out MethodInfo[] candidates))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(AnyInstance))
                    {
                        if (m.Name == methodName && m.GetParameters().Length <= 1) list.Add(m);
                    }
                }
                candidates = list.ToArray();
                s_Receivers[(type, methodName)] = candidates;
            }
            MethodInfo none = null;
            foreach (MethodInfo m in candidates)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    if (none == null) none = m;
                }
                else if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))
                {
                    return m;
                }
            }
            return none;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (c.m_Done) return;
            if (!more)
            {
                StopCoroutine(c);
                return;
            }
            object wait = c.m_Routine.Current;
            c.m_YieldFrame = Time.frameCount;
            if (wait is WaitForSeconds w) c.m_ResumeTime = Time.s_Time + w.m_Seconds;
            if (wait is IEnumerator nested && !(wait is CustomYieldInstruction)) wait = c.m_Owner.StartCoroutine(nested);
            c.m_Wait = wait;
        }

        static bool Ready(Coroutine c)
        {
            if (Time.frameCount <= c.m_YieldFrame) return false;
            switch (c.m_Wait)
            {
                case WaitForSeconds _:
                    return Time.s_Time >= c.m_ResumeTime - 1e-6;
                case Coroutine nested:
                    return nested.m_Done;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                case SceneManagement.AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }

        internal static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done || endOfFrame != (c.m_Wait is WaitForEndOfFrame)) continue;
                bool ready;
                try
                {
                    ready = endOfFrame || Ready(c);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    StopCoroutine(c);
                    continue;
                }
                if (ready) Advance(c);
            }
        }

        internal static void StopCoroutine(Coroutine c)
        {
            c.m_Done = true;
            s_Coroutines.Remove(c);
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Owner == (object)owner && (routine == null || c.m_Routine == routine)) StopCoroutine(c);
            }
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_Destroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + delay));
        }

        internal static void ProcessDestroys()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (KeyValuePair<Object, double> entry in s_Destroys.ToArray())
                {
                    if (entry.Value > Time.s_Time + 1e-6) continue;
                    s_Destroys.Remove(entry);
                    DestroyNow(entry.Key);
                    any = true;
                }
            }
            s_Destroys.RemoveAll(e => e.Key.m_Destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed || !s_Dying.Add(obj)) return;
            try
            {
                if (obj is GameObject go) DestroyGameObject(go);
                else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                else if (obj is Component c) DestroyComponent(c);
                else obj.m_Destroyed = true;
            }
            finally
            {
                s_Dying.Remove(obj);
            }
        }

        static List<GameObject> Gather(GameObject root)
        {
            List<GameObject> list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
            {
                foreach (Transform child in list[i].m_Transform.m_Children) list.Add(child.m_GameObject);
            }
            return list;
        }

        static void DestroyGameObject(GameObject root)
        {
            List<GameObject> all = Gather(root);
            foreach (GameObject go in all)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is Behaviour b) Deactivate(b);
                }
            }
            foreach (GameObject go in all)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is Behaviour b && b.m_Awoken && !b.m_Destroyed) Call(b, OnDestroy);
                }
            }
            Transform parent = root.m_Transform.m_Parent;
            if (parent != null) parent.m_Children.Remove(root.m_Transform);
            foreach (GameObject go in all)
            {
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                    if (c is Behaviour b) Forget(b);
                }
                go.m_Destroyed = true;
                s_Objects.Remove(go);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                Deactivate(b);
                if (b.m_Awoken) Call(b, OnDestroy);
                Forget(b);
            }
            c.m_GameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        static void Forget(Behaviour b)
        {
            s_Behaviours.Remove(b);
            s_StartQueue.Remove(b);
            if (b is MonoBehaviour mb)
            {
                StopCoroutines(mb, null);
            }
        }

        // Destroys the root objects of the scene (all of them, or all but the DontDestroyOnLoad ones).
        internal static void DestroyAll(bool keepDontDestroy)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || go.m_Transform.m_Parent != null) continue;
                if (keepDontDestroy && go.m_SceneHandle == DontDestroyHandle) continue;
                DestroyNow(go);
            }
            // Objects made by OnDestroy handlers go too.
            if (!keepDontDestroy && s_Objects.Count > 0 && s_Objects.Exists(go => !go.m_Destroyed)) DestroyAll(false);
        }

        internal static void ClearQueues()
        {
            s_StartQueue.Clear();
            s_Coroutines.Clear();
            s_Destroys.Clear();
        }
    }
}
