using System;

namespace Assets.Scripts.AssetBundle
{
    /// <summary>
    /// Loads the bundles' manifest.
    /// </summary>
    public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperation
    {
        /// <summary>
        /// The load error, or null when there is none.
        /// </summary>
        public string Error()
        {
            throw new NotImplementedException();
        }
    }
}
