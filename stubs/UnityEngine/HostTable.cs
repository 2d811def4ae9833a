// Host hooks (not Unity's API): what Unity's scene and prefab files would give, filled in by the Player and by tests.
using System;

namespace UnityEngine
{
    public static class HostTable
    {
        // Scene name -> the new root object of that scene (built and active), or null.
        public static Func<string, GameObject> BuildScene;
        // Prefab path or name without ".prefab" -> template object (inactive, kept), or null.
        public static Func<string, GameObject> BuildPrefab;
        // Length in seconds of an animator clip; 0.5 when unset.
        public static Func<GameObject, string, float> ClipLength;
        // Message sent to the animator's object when that clip ends, or null.
        public static Func<GameObject, string, string> ClipEndEvent;

        // Makes an object a prefab asset: kept across scene loads and never active itself; its copies take its activeSelf.
        public static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            go.dontDestroyOnLoad = true;
        }
    }
}
