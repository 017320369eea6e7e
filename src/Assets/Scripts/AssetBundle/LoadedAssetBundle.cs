namespace Assets.Scripts.AssetBundle
{
    /// <summary>
    /// A bundle that has been loaded and is kept until it is unloaded.
    /// </summary>
    public class LoadedAssetBundle
    {
    }
}
