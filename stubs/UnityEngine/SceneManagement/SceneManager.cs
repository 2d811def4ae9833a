// Stand-in for Unity's SceneManager: scenes are built from the host's table (HostTable.BuildScene), not from scene files.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name;

        public bool isLoaded
        {
            get { return name != null && SceneManager.roots.ContainsKey(name); }
        }

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> list;
            if (name == null || !SceneManager.roots.TryGetValue(name, out list)) return new GameObject[0];
            return list.Where(g => g != null).ToArray();
        }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, List<GameObject>> roots = new Dictionary<string, List<GameObject>>();

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        /// <summary>
        /// Unity completes LoadScene in the next frame; this stub builds the scene, and in Single
        /// mode destroys the old roots, before returning.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in EngineLoop.AllGameObjects)
                {
                    if (go.transform.parent == null && !go.dontDestroyOnLoad) Object.DestroyImmediate(go);
                }
                roots.Clear();
            }
            GameObject root = HostTable.BuildScene == null ? null : HostTable.BuildScene(sceneName);
            if (root == null)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not in the host's scene table.");
                return;
            }
            root.sceneName = sceneName;
            List<GameObject> list;
            if (!roots.TryGetValue(sceneName, out list)) roots[sceneName] = list = new List<GameObject>();
            list.Add(root);
        }

        public static Scene GetSceneByName(string sceneName)
        {
            return new Scene { name = sceneName };
        }

        /// <summary>
        /// Unlike Unity, which returns an AsyncOperation, this returns nothing.
        /// </summary>
        public static void UnloadSceneAsync(string sceneName)
        {
            List<GameObject> list;
            if (!roots.TryGetValue(sceneName, out list)) return;
            roots.Remove(sceneName);
            foreach (GameObject go in list) Object.Destroy(go);
        }

        internal static void Clear()
        {
            roots.Clear();
        }
    }
}
