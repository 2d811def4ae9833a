/*
 * Keeps loaded asset bundles by name in one static dictionary that BundleLogic.getAssetBundle
 * fills; UnloadAll unloads each non-null bundle and then empties the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The loaded asset bundles, by bundle name (BundleManager.BundleLogic loads them).
/// </summary>
public static class AssetBundleManager
{
    internal static Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

    public static int bundleCount()
    {
        return bundles.Count;
    }

    public static void UnloadAll(bool unloadAllLoadedObjects)
    {
        foreach (AssetBundle bundle in bundles.Values)
        {
            if (bundle != null)
            {
                bundle.Unload(unloadAllLoadedObjects);
            }
        }
        // Emptied after the loop, so the next getAssetBundle call for any name loads that bundle
        // from file again.
        bundles.Clear();
    }
}
