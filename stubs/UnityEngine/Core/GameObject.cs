// Stand-in for UnityEngine's GameObject (components, activity, tags, layers, Find, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal int m_SceneHandle;
        internal bool m_Pending;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, typeof(Transform))
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Type transformType = Array.Exists(components, t => t == typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform);
            Transform tr = (Transform)Activator.CreateInstance(transformType, true);
            tr.m_GameObject = this;
            m_Components.Add(tr);
            m_Transform = tr;
            Engine.Register(this);
            foreach (Type t in components)
            {
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
            }
        }

        // Constructor used by Instantiate: the copy's components are added by the cloner.
        internal GameObject(string name, bool bare)
        {
            this.name = name;
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool isStatic { get; set; }
        /// <summary>
        /// Any number is taken as the layer here, while Unity rejects a value outside 0 to 31 with
        /// an error.
        /// </summary>
        public int layer { get; set; }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                {
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                }
                return true;
            }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any text is accepted as a tag here, and CompareTag only compares strings; in Unity,
            // setting or comparing a tag that is not defined in the project gives an error.
            set { m_Tag = value; }
        }

        public UnityEngine.SceneManagement.Scene scene
        {
            get { return UnityEngine.SceneManagement.SceneManager.SceneOf(m_Transform.root.m_GameObject.m_SceneHandle); }
        }

        public bool CompareTag(string tag)
        {
            return m_Tag == tag;
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            Engine.ActivityChanged(this, was);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            // Only the first type named by each RequireComponent is added here, while Unity adds
            // every type the attribute lists.
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            if (c is Transform tr)
            {
                m_Transform.ReplaceWith(tr);
                m_Components[0] = tr;
                m_Transform = tr;
                return tr;
            }
            m_Components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            Collect(this, typeof(T), result, false, true);
            return result.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            List<Component> result = new List<Component>();
            Collect(this, type, result, true, includeInactive);
            return result.Count > 0 ? result[0] : null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            Collect(this, typeof(T), result, true, includeInactive);
            return result.ToArray();
        }

        static void Collect<T>(GameObject go, Type type, List<T> result, bool children, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components)
            {
                if (type.IsInstanceOfType(c)) result.Add((T)(object)c);
            }
            if (!children) return;
            foreach (Transform child in go.m_Transform.m_Children)
            {
                Collect(child.m_GameObject, type, result, true, includeInactive);
            }
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Engine.SendMessageTo(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Broadcast(this, methodName, parameter) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
            }
        }

        static bool Broadcast(GameObject go, string methodName, object parameter)
        {
            if (!go.activeInHierarchy) return false;
            bool received = Engine.SendMessageTo(go, methodName, parameter);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                received |= Broadcast(child.m_GameObject, methodName, parameter);
            }
            return received;
        }

        // Active objects only; "a/b" matches b whose parent is a, "/a" a root.
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject go in Engine.s_Objects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                Transform t = go.m_Transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && parts[i] == t.name)
                {
                    t = t.m_Parent;
                    i--;
                }
                if (i < 0 || (i == 0 && parts[0].Length == 0 && t == null)) return go;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in Engine.s_Objects)
            {
                if (!go.m_Destroyed && go.m_Tag == tag && go.activeInHierarchy) result.Add(go);
            }
            return result.ToArray();
        }
    }
}
