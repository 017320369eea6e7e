using Assets.Scripts.Core.Items;
using Assets.Scripts.UI.Customs;
using UnityEngine;

namespace Assets.Scripts.UI.PopUp.Pet
{
    /// <summary>
    /// One slot of the decompose form; a null item shows it empty, with the pet or trump mark.
    /// </summary>
    public class DecomposeItem : MonoBehaviour
    {
        [SerializeField]
        private PureItemIcon _itemIcon;
        [SerializeField]
        private GameObject _petEmpty;
        [SerializeField]
        private GameObject _trumpEmpty;

        /// <summary>
        /// The slot owns its item: the one shown before is recycled.
        /// </summary>
        public void Init(BaseItem item, DecomposeType type)
        {
            _petEmpty.SetActive(item == null && type == DecomposeType.Pet);
            _trumpEmpty.SetActive(item == null && type == DecomposeType.Trump);
            if (item == null)
            {
                _itemIcon.RecycleItemIcon(true);
            }
            else
            {
                _itemIcon.Init(item);
            }
        }
    }
}
