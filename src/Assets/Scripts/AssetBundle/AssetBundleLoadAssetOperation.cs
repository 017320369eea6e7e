using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.AssetBundle
{
    /// <summary>
    /// Loads one asset from a bundle.
    /// </summary>
    public class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
    {
        /// <summary>
        /// A download takes a frame at least: the operation is done from the next frame on.
        /// </summary>
        private readonly int _doneFrame = Time.frameCount + 1;

        private readonly Object _asset;

        public AssetBundleLoadAssetOperation(LoadedAssetBundle bundle, string assetName, Type type)
        {
            if (bundle != null)
            {
                _asset = bundle.AssetBundle.LoadAsset(assetName, type);
            }
        }

        public override bool IsDone()
        {
            return Time.frameCount >= _doneFrame;
        }

        /// <summary>
        /// The asset, or null when the bundle or the asset is missing.
        /// </summary>
        public T GetAsset<T>() where T : Object
        {
            return _asset as T;
        }
    }
}
