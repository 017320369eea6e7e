using UnityEngine;

namespace Assets.Scripts.General
{
    /// <summary>
    /// Keeps its own transform and GameObject.
    /// </summary>
    public class CacheGameObjectMonoBehaviour : CacheTransformMonoBehaviour
    {
        [HideInInspector]
        public GameObject CacheGameObject;

        protected override void Awake()
        {
            base.Awake();
            CacheGameObject = gameObject;
        }
    }
}
