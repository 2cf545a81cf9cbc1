// Stand-in for UnityEngine.SceneManagement (scenes made by builders the host registers).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int handle;
        internal string m_Name;
        internal int m_BuildIndex;

        public string name { get { return m_Name; } }
        public bool IsValid() { return handle != Engine.AssetHandle; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string m_Scene;

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class SceneManager
    {
        static readonly List<string> s_Names = new List<string>();
        static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> s_Pending = new List<AsyncOperation>();
        static int s_NextHandle = 1;
        internal static Scene s_Active = NewScene("");

        static Scene NewScene(string name)
        {
            return new Scene { handle = s_NextHandle++, m_Name = name, m_BuildIndex = s_Names.IndexOf(name) };
        }

        // Host: the builder makes the scene's objects when the scene is loaded.
        public static void RegisterScene(string name, Action build)
        {
            if (!s_Names.Contains(name)) s_Names.Add(name);
            s_Builders[name] = build;
        }

        public static Scene GetActiveScene()
        {
            return s_Active;
        }

        // The load happens at the next frame step.
        public static void LoadScene(string sceneName)
        {
            LoadSceneAsync(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!s_Builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            // Progress starts at 0.9 in this stub, unlike Unity, where it climbs from 0 as the
            // scene loads.
            AsyncOperation op = new AsyncOperation { m_Scene = sceneName, progress = 0.9f };
            s_Pending.Add(op);
            return op;
        }

        internal static void ProcessPending()
        {
            if (s_Pending.Count == 0 || !s_Pending[0].allowSceneActivation) return;
            AsyncOperation op = s_Pending[0];
            s_Pending.RemoveAt(0);
            Engine.DestroyAll(true);
            s_Active = NewScene(op.m_Scene);
            Time.LevelLoaded();
            Engine.Build(s_Builders[op.m_Scene]);
            op.progress = 1f;
            op.isDone = true;
        }

        internal static Scene SceneOf(int handle)
        {
            if (handle == s_Active.handle) return s_Active;
            if (handle == Engine.DontDestroyHandle) return new Scene { handle = handle, m_Name = "DontDestroyOnLoad", m_BuildIndex = -1 };
            return new Scene { handle = handle, m_Name = "", m_BuildIndex = -1 };
        }

        internal static void Reset()
        {
            s_Pending.Clear();
            s_Active = NewScene("");
        }
    }
}
