// Stand-in for Unity's Resources (UnityEngine): text files from the Resources folder, prefabs from HostTable, blank art.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string[] textExtensions = { ".xml", ".txt", ".csv", ".json", ".bytes" };

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == typeof(TextAsset))
            {
                string folder = Folder();
                if (folder == null) return null;
                foreach (string ext in textExtensions)
                {
                    TextAsset asset = ReadText(Path.Combine(folder, path + ext));
                    if (asset != null) return asset;
                }
                return null;
            }
            // A Texture2D or Sprite path with no prefab gives a new blank asset even when no such
            // file exists, while Unity's Resources.Load returns null for a missing path.
            return Prefab(path, systemTypeInstance) ?? Blank(path, systemTypeInstance);
        }

        // $RESOURCES_DIR, else the first "Resources" folder above the current directory, then above the program.
        internal static string Folder()
        {
            string dir = Environment.GetEnvironmentVariable("RESOURCES_DIR");
            if (!string.IsNullOrEmpty(dir)) return dir;
            return FindUp(Directory.GetCurrentDirectory()) ?? FindUp(AppContext.BaseDirectory);
        }

        private static string FindUp(string start)
        {
            for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
            {
                string candidate = Path.Combine(d.FullName, "Resources");
                if (Directory.Exists(candidate)) return candidate;
            }
            return null;
        }

        internal static TextAsset ReadText(string file)
        {
            if (!File.Exists(file)) return null;
            TextAsset asset = new TextAsset(File.ReadAllText(file));
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }

        // A prefab template from the host's table, or the component of that type on it.
        internal static Object Prefab(string name, Type type)
        {
            bool wantsObject = type == typeof(GameObject) || type == typeof(Object);
            if (!wantsObject && !typeof(Component).IsAssignableFrom(type)) return null;
            GameObject go = HostTable.BuildPrefab != null ? HostTable.BuildPrefab(name) : null;
            if (go == null) return null;
            return wantsObject ? go : go.GetComponent(type);
        }

        internal static Object Blank(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Object art;
            if (type == typeof(Texture2D)) art = new Texture2D(4, 4);
            else if (type == typeof(Sprite)) art = new Sprite();
            else return null;
            art.name = name;
            return art;
        }
    }
}
