using UnityEngine;
using System;
using System.Collections;

namespace BundleManager
{
    /// <summary>
    /// Loads the asset bundles (through AssetBundle.LoadFromFile with the bundle name) and gives
    /// them out by name.
    /// </summary>
    public class BundleLogic
    {
        /// <summary>
        /// Raised once when LoadBundles ends; its handlers are cleared then.
        /// </summary>
        public static event EventDelegate.Callback OnCompleteLoad;

        private static bool isLoading;

        /// <summary>
        /// True when loading may start (no load is running).
        /// </summary>
        public bool CacheCheck()
        {
            return !isLoading;
        }

        public IEnumerator LoadBundles()
        {
            isLoading = true;

            foreach (BundleName name in Enum.GetValues(typeof(BundleName)))
            {
                getAssetBundle(name);
            }

            // The load completes on the next frame, as an asynchronous load would.
            yield return null;
            isLoading = false;

            EventDelegate.Callback onComplete = OnCompleteLoad;
            OnCompleteLoad = null;
            if (onComplete != null)
            {
                onComplete();
            }
        }

        public static AssetBundle getAssetBundle(BundleName name)
        {
            return getAssetBundle(name.ToString());
        }

        /// <summary>
        /// The loaded bundle of that name; one not loaded yet is loaded now.
        /// </summary>
        public static AssetBundle getAssetBundle(string name)
        {
            AssetBundle bundle;
            if (!AssetBundleManager.bundles.TryGetValue(name, out bundle) || bundle == null)
            {
                bundle = AssetBundle.LoadFromFile(name);
                if (bundle != null)
                {
                    AssetBundleManager.bundles[name] = bundle;
                }
            }
            return bundle;
        }
    }
}
