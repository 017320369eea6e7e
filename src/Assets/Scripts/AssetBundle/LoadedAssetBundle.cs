namespace Assets.Scripts.AssetBundle
{
    /// <summary>
    /// A bundle that has been loaded and is kept until it is unloaded.
    /// </summary>
    public class LoadedAssetBundle
    {
        public readonly UnityEngine.AssetBundle AssetBundle;

        public LoadedAssetBundle(UnityEngine.AssetBundle assetBundle)
        {
            AssetBundle = assetBundle;
        }
    }
}
