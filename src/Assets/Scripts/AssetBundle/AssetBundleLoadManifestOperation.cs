using UnityEngine;

namespace Assets.Scripts.AssetBundle
{
    /// <summary>
    /// Loads the bundles' manifest.
    /// </summary>
    public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperation
    {
        public AssetBundleLoadManifestOperation(LoadedAssetBundle bundle)
            : base(bundle, "AssetBundleManifest", typeof(AssetBundleManifest))
        {
        }

        /// <summary>
        /// The load error, or null when there is none.
        /// </summary>
        public string Error()
        {
            return GetAsset<AssetBundleManifest>() == null ? "No AssetBundleManifest at " + AssetBundleManager.BaseDownloadingURL : null;
        }
    }
}
