using Assets.Scripts.General;
using UnityEngine;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// Shared UI materials set by the scene.
    /// </summary>
    public class MaterialManager : MonoBehaviourSingleton<MaterialManager>
    {
        [SerializeField]
        private Material _stencilMaterial;
        [SerializeField]
        private Material _grayStencilMaterial;

        /// <summary>
        /// The plain stencil material when open, the gray one when locked.
        /// </summary>
        public Material GetStencilMaterial(bool open)
        {
            return open ? _stencilMaterial : _grayStencilMaterial;
        }
    }
}
