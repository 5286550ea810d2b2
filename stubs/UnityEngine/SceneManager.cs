// Stand-in for Unity's scene management: loading a scene (at the end of the frame) destroys the objects that are not kept with DontDestroyOnLoad.
// A scene added to the loaded ones (LoadSceneMode.Additive: the game's maps, from their scene bundles) is art that
// isn't here, a placeholder: while one is loaded, GameObject.Find of what nothing live answers gives a blank object of
// that scene (made the first time, destroyed with the scene), and Camera.main its blank main camera; the names the code
// gives its own objects are not answered, so code that makes an object when a lookup finds none still makes it
// (GameObject.FindArt).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public partial struct Scene
    {
        internal string m_Name;
        internal int m_Index;
        public string name { get { return m_Name; } }
        public string path { get { return "Assets/Scenes/" + m_Name + ".unity"; } }
        public int buildIndex { get { return m_Index; } }
        public bool isLoaded { get { return m_Name != null; } }
        public bool IsValid() { return m_Name != null; }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> r = new List<GameObject>();
            foreach (GameObject go in GameObject.s_All) if (!go.m_Destroyed && go.transform.parent == null) r.Add(go);
            return r.ToArray();
        }
        public static bool operator ==(Scene a, Scene b) { return a.m_Name == b.m_Name; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Name != b.m_Name; }
        public override bool Equals(object other) { return other is Scene && this == (Scene)other; }
        public override int GetHashCode() { return m_Name == null ? 0 : m_Name.GetHashCode(); }
    }

    public partial class SceneManager
    {
        /// <summary>The scenes of the build, by index; a scene loaded by a new name is added.</summary>
        public static readonly List<string> BuildScenes = new List<string>();
        static Scene s_Active = new Scene { m_Name = "Start", m_Index = 0 };
        /// <summary>The placeholder scenes loaded (added to the scene loaded alone).</summary>
        internal static readonly List<string> s_Placeholders = new List<string>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static int sceneCount { get { return 1; } }
        public static int sceneCountInBuildSettings { get { return Math.Max(1, BuildScenes.Count); } }
        public static Scene GetActiveScene() { return s_Active; }
        public static bool SetActiveScene(Scene scene) { s_Active = scene; return true; }
        public static Scene GetSceneByName(string name) { return new Scene { m_Name = name, m_Index = IndexOf(name) }; }
        public static Scene GetSceneAt(int index) { return s_Active; }

        static int IndexOf(string name)
        {
            int i = BuildScenes.IndexOf(name);
            if (i < 0) { BuildScenes.Add(name); i = BuildScenes.Count - 1; }
            return i;
        }
        static string NameOf(int index)
        {
            while (BuildScenes.Count <= index) BuildScenes.Add("Scene" + BuildScenes.Count);
            return BuildScenes[index];
        }

        public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }
        public static void LoadScene(int sceneBuildIndex) { LoadSceneAsync(NameOf(sceneBuildIndex), LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadSceneAsync(NameOf(sceneBuildIndex), mode); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(NameOf(sceneBuildIndex), LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            op.m_IsDone = false; op.m_Progress = 0f;
            Scene scene = new Scene { m_Name = sceneName, m_Index = IndexOf(sceneName) };
            PlayerLoop.AtEndOfFrame(delegate
            {
                Scene old = s_Active;
                if (mode == LoadSceneMode.Single)
                {
                    PlayerLoop.DestroySceneObjects();
                    s_Placeholders.Clear();
                    if (sceneUnloaded != null) sceneUnloaded(old);
                    s_Active = scene;
                    Time.LevelLoaded();
                    if (activeSceneChanged != null) activeSceneChanged(old, scene);
                }
                else s_Placeholders.Add(sceneName);
                if (sceneLoaded != null) sceneLoaded(scene, mode);
                PlayerLoop.BroadcastToAll("OnLevelWasLoaded", scene.m_Index);
                op.Finish();
            });
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(string sceneName) { return new AsyncOperation(); }
        public static bool UnloadScene(string sceneName) { return true; }
    }
}
