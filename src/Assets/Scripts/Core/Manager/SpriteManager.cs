using System;
using Assets.Scripts.Core.Items;
using Assets.Scripts.Core.Player;
using Assets.Scripts.General;
using Assets.Scripts.UI.PopUp.Recharge;
using UnityEngine;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// Gives the sprites of icons, qualities, ranks and cards.
    /// </summary>
    public class SpriteManager : MonoBehaviourSingleton<SpriteManager>
    {
        /// <summary>
        /// The icon sprite of the id, from Resources "Icon/&lt;id&gt;".
        /// </summary>
        public Sprite GetSprite(int iconId)
        {
            return Resources.Load<Sprite>("Icon/" + iconId);
        }

        public Sprite GetArenaBgSprite(int rank)
        {
            throw new NotImplementedException();
        }

        public Sprite GetRankBgSprite(int rank)
        {
            throw new NotImplementedException();
        }

        public Sprite GetMonthCardSprite(int monthType)
        {
            throw new NotImplementedException();
        }

        public Sprite GetRankMonthCardSprite(MonthCardType type)
        {
            throw new NotImplementedException();
        }

        public Sprite GetQualitySprite(ItemQuality quality)
        {
            throw new NotImplementedException();
        }

        public Sprite GetOccuptionSprite(Occupation occupation)
        {
            throw new NotImplementedException();
        }

        public Sprite GetRoleIcon()
        {
            throw new NotImplementedException();
        }

        public Sprite GetKingWeaponLvSprite(int index)
        {
            throw new NotImplementedException();
        }
    }
}
