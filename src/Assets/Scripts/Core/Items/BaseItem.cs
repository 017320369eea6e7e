using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Assets.Scripts.Core.Settings;
using Assets.Scripts.General;
using Assets.Scripts.UI;
using UnityEngine;

namespace Assets.Scripts.Core.Items
{
    /// <summary>
    /// An item as icons, drops and reward lists show it.
    /// </summary>
    public class BaseItem
    {
        public ItemQuality Quality;
        public int ItemIconId;
        public string ItemName;
        public int Amount;

        private Occupation _occupation;

        /// <summary>
        /// Takes name, quality and class from the id's ItemConfig row; the icon is named by the id.
        /// </summary>
        public virtual void Init(int id, int amount)
        {
            ItemConfig config = ItemConfig.Get(id);
            ItemIconId = id;
            Amount = amount;
            ItemName = config.Name;
            Quality = (ItemQuality)config.Quality;
            _occupation = (Occupation)config.Class;
        }

        public string GetItemName()
        {
            return ItemName;
        }

        public Color GetColor()
        {
            return QualityColor.GetColor(Quality);
        }

        public string GetAmountText()
        {
            return Amount.ToString();
        }

        public Sprite GetQualitySprite()
        {
            return MonoBehaviourSingleton<SpriteManager>.Instance.GetQualitySprite(Quality);
        }

        public Occupation GetOccupation()
        {
            return _occupation;
        }

        /// <summary>
        /// Opens the item form on this item; Display is the only way to show it.
        /// </summary>
        public void ShowOnForm(ShowType showType, bool hideEquipAttribute)
        {
            MonoBehaviourSingleton<UIManager>.Instance.ShowForm(UIFormId.UIItemAccessForm, this, hideEquipAttribute);
        }

        /// <summary>
        /// Gives the item back to ItemTransformer for reuse.
        /// </summary>
        public virtual void Recycle()
        {
            ItemTransformer.Recycle(this);
        }

        /// <summary>
        /// Recycles the item unless it already is.
        /// </summary>
        public void TryRecycle()
        {
            if (!ItemTransformer.IsRecycled(this))
            {
                Recycle();
            }
        }

        /// <summary>
        /// Only equipment better than the worn one shows a red dot.
        /// </summary>
        public virtual bool IsRedDotActive()
        {
            return false;
        }
    }
}
