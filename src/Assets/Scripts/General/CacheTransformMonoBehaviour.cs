using UnityEngine;

namespace Assets.Scripts.General
{
    /// <summary>
    /// Keeps its own transform so that hot paths do not look it up each frame.
    /// </summary>
    public class CacheTransformMonoBehaviour : MonoBehaviour
    {
        [HideInInspector]
        public Transform CacheTransform;

        protected virtual void Awake()
        {
            CacheTransform = transform;
        }
    }
}
