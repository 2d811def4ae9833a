// Stand-in for Unity's AssetBundle (UnityEngine): prefabs from HostTable, blank art, text from Resources/bundles/<bundle>/.
using System;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        // Host helper: a bundle of that name (e.g. "prologue").
        public AssetBundle(string bundleName)
        {
            name = bundleName;
        }

        public static AssetBundle LoadFromFile(string path)
        {
            return new AssetBundle(Path.GetFileName(path));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        public Object LoadAsset(string name, Type type)
        {
            string ext = Path.GetExtension(name).ToLowerInvariant();
            string bare = name.Substring(0, name.Length - ext.Length);
            switch (ext)
            {
                case ".prefab":
                    return Resources.Prefab(bare, type);
                case ".png":
                case ".jpg":
                    return Resources.Blank(bare, type == typeof(Object) ? typeof(Sprite) : type);
                case ".xml":
                case ".txt":
                    if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
                    string folder = Resources.Folder();
                    return folder == null ? null : Resources.ReadText(Path.Combine(folder, "bundles", this.name, name));
                default:
                    return null;
            }
        }

        // As in Unity, the bundle object is gone afterwards (== null); assets already loaded stay.
        public void Unload(bool unloadAllLoadedObjects)
        {
            destroyed = true;
        }
    }
}
