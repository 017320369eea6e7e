/*
 * Clips a particle renderer's material to the rectangle of the enclosing ScrollRect and updates
 * the clip every time the view scrolls; without a ScrollRect above it, it does nothing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class ParticleMask : MonoBehaviour
    {
        RectTransform _mask;
        Material _material;
        UnityAction<Vector2> _onScroll;

        void Start()
        {
            var scroll = GetComponentInParent<ScrollRect>();
            if (scroll)
            {
                // Renderer.material returns this renderer's own instance, so the clip does not
                // reach other renderers that share the asset.
                _material = GetComponent<Renderer>().material;
                _mask = scroll.GetComponent<RectTransform>();
                // Kept in a field so OnDestroy can remove the same delegate.
                _onScroll = e => SetClip();
                scroll.onValueChanged.AddListener(_onScroll);
                SetClip();
            }
        }

        /// <summary>
        /// A scroll view that outlives this object keeps no listener to it, and the material copy
        /// is released.
        /// </summary>
        void OnDestroy()
        {
            if (_mask != null)
            {
                _mask.GetComponent<ScrollRect>().onValueChanged.RemoveListener(_onScroll);
            }
            Destroy(_material);
        }

        void SetClip()
        {
            if (_mask != null)
            {
                // World corners come bottom-left, top-left, top-right, bottom-right, so [0] and
                // [2] give the minimum and maximum x and y.
                var conners = new Vector3[4];
                _mask.GetWorldCorners(conners);
                _material.SetVector("_ClipRect", new Vector4(conners[0].x, conners[0].y, conners[2].x, conners[2].y));
                _material.SetFloat("_UseClipRect", 1);
            }
        }
    }
}
