using Assets.Scripts.Core.Items;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Forms.Role
{
    /// <summary>
    /// Icon of one special ring; an empty slot shows none.
    /// </summary>
    public class SpecialRingIcon : MonoBehaviour
    {
        [SerializeField]
        private Image _icon;

        public void Init(Equipment ring)
        {
            _icon.enabled = ring != null;
            if (ring != null)
            {
                _icon.sprite = MonoBehaviourSingleton<SpriteManager>.Instance.GetSprite(ring.ItemIconId);
            }
        }
    }
}
