using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.AssetBundle
{
    /// <summary>
    /// Loads asset bundles from the settings source and keeps the loaded ones.
    /// </summary>
    public static class AssetBundleManager
    {
        private const string ManifestBundleName = "Android";

        /// <summary>
        /// Keyed by the full URL, so a bundle of another source is another bundle.
        /// </summary>
        private static readonly Dictionary<string, LoadedAssetBundle> _loadedBundles = new Dictionary<string, LoadedAssetBundle>();

        public static string BaseDownloadingURL { get; private set; }

        public static void SetSourceAssetBundleURL(string absolutePath)
        {
            BaseDownloadingURL = absolutePath;
        }

        /// <summary>
        /// Loads the manifest of the current source; its Error tells when the source has none.
        /// </summary>
        public static AssetBundleLoadManifestOperation Initialize()
        {
            return new AssetBundleLoadManifestOperation(LoadAssetBundle(ManifestBundleName));
        }

        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
        {
            return new AssetBundleLoadAssetOperation(LoadAssetBundle(assetBundleName), assetName, type);
        }

        public static void UnloadAssetBundle(string assetBundleName, bool unloadAllLoadedObjects)
        {
            LoadedAssetBundle bundle;
            if (_loadedBundles.TryGetValue(BaseDownloadingURL + assetBundleName, out bundle))
            {
                bundle.AssetBundle.Unload(unloadAllLoadedObjects);
                _loadedBundles.Remove(BaseDownloadingURL + assetBundleName);
            }
        }

        public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
        {
            LoadedAssetBundle bundle;
            _loadedBundles.TryGetValue(BaseDownloadingURL + assetBundleName, out bundle);
            error = bundle == null ? assetBundleName + " is not loaded" : null;
            return bundle;
        }

        /// <summary>
        /// The bundle from the current source, loaded once; null when the source has none.
        /// </summary>
        private static LoadedAssetBundle LoadAssetBundle(string assetBundleName)
        {
            string url = BaseDownloadingURL + assetBundleName;
            LoadedAssetBundle bundle;
            if (!_loadedBundles.TryGetValue(url, out bundle))
            {
                UnityEngine.AssetBundle assetBundle = UnityEngine.AssetBundle.LoadFromFile(url);
                if (assetBundle == null)
                {
                    Debug.LogError("Failed to load asset bundle " + url);
                    return null;
                }
                bundle = new LoadedAssetBundle(assetBundle);
                _loadedBundles.Add(url, bundle);
            }
            return bundle;
        }
    }
}
