using System;

namespace Assets.Scripts.AssetBundle
{
    /// <summary>
    /// Loads asset bundles from the settings source and keeps the loaded ones.
    /// </summary>
    public static class AssetBundleManager
    {
        public static string BaseDownloadingURL { get; private set; }

        public static void SetSourceAssetBundleURL(string absolutePath)
        {
            BaseDownloadingURL = absolutePath;
        }

        public static AssetBundleLoadManifestOperation Initialize()
        {
            throw new NotImplementedException();
        }

        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type)
        {
            throw new NotImplementedException();
        }

        public static void UnloadAssetBundle(string assetBundleName, bool unloadAllLoadedObjects)
        {
            throw new NotImplementedException();
        }

        public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
        {
            throw new NotImplementedException();
        }
    }
}
