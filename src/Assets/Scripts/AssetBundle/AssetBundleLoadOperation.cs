using System.Collections;

namespace Assets.Scripts.AssetBundle
{
    /// <summary>
    /// A bundle operation that a coroutine waits on until it is done.
    /// </summary>
    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return !IsDone();
        }

        public void Reset()
        {
        }

        public abstract bool IsDone();
    }
}
