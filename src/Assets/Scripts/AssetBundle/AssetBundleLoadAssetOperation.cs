using System;
using Object = UnityEngine.Object;

namespace Assets.Scripts.AssetBundle
{
    /// <summary>
    /// Loads one asset from a bundle.
    /// </summary>
    public class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
    {
        public override bool IsDone()
        {
            throw new NotImplementedException();
        }

        public T GetAsset<T>() where T : Object
        {
            throw new NotImplementedException();
        }
    }
}
