using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Assets.Scripts.General;
using UnityEngine;

namespace Assets.Scripts.Core.Items
{
    /// <summary>
    /// An item as icons, drops and reward lists show it.
    /// </summary>
    public class BaseItem
    {
        /// <summary>
        /// Colour of each quality, the same as QualityColor's.
        /// </summary>
        private static readonly Color[] _qualityColors =
        {
            new Color(0.5f, 0.5f, 0.5f), Color.white, Color.green, new Color(0f, 0.5f, 1f),
            new Color(0.75f, 0f, 1f), new Color(1f, 0.5f, 0f), new Color(1f, 0f, 0f)
        };

        public ItemQuality Quality;
        public int ItemIconId;
        public string ItemName;

        public string GetItemName()
        {
            return ItemName;
        }

        public Color GetColor()
        {
            return _qualityColors[(int)Quality];
        }

        public string GetAmountText()
        {
            throw new NotImplementedException();
        }

        public Sprite GetQualitySprite()
        {
            return MonoBehaviourSingleton<SpriteManager>.Instance.GetQualitySprite(Quality);
        }

        public Occupation GetOccupation()
        {
            throw new NotImplementedException();
        }

        public void ShowOnForm(ShowType showType, bool hideEquipAttribute)
        {
            throw new NotImplementedException();
        }

        public virtual void Recycle()
        {
            throw new NotImplementedException();
        }

        public void TryRecycle()
        {
            throw new NotImplementedException();
        }

        public bool IsRedDotActive()
        {
            throw new NotImplementedException();
        }
    }
}
