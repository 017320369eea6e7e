/*
 * Each public getter hands Load a fixed folder name and its own key, and Load builds the path and
 * asks Resources for a Sprite. Int keys become their digits and enum keys their member names.
 * Nothing is cached here, so each call loads again.
 */
using Assets.Scripts.Core.Items;
using Assets.Scripts.Core.Player;
using Assets.Scripts.General;
using Assets.Scripts.UI.PopUp.Recharge;
using UnityEngine;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// Gives the sprites of icons, qualities, ranks and cards, loaded from Resources
    /// "&lt;kind&gt;/&lt;key&gt;".
    /// </summary>
    public class SpriteManager : MonoBehaviourSingleton<SpriteManager>
    {
        public Sprite GetSprite(int iconId)
        {
            return Load("Icon", iconId);
        }

        public Sprite GetArenaBgSprite(int rank)
        {
            return Load("ArenaBg", rank);
        }

        public Sprite GetRankBgSprite(int rank)
        {
            return Load("RankBg", rank);
        }

        public Sprite GetMonthCardSprite(int monthType)
        {
            return Load("MonthCard", monthType);
        }

        /// <summary>
        /// Unlike GetMonthCardSprite's int, this enum key gives its member name, not a number, in
        /// the path.
        /// </summary>
        public Sprite GetRankMonthCardSprite(MonthCardType type)
        {
            return Load("RankMonthCard", type);
        }

        public Sprite GetQualitySprite(ItemQuality quality)
        {
            return Load("Quality", quality);
        }

        public Sprite GetOccuptionSprite(Occupation occupation)
        {
            return Load("Occupation", occupation);
        }

        /// <summary>
        /// The assassin's skin icon.
        /// </summary>
        public Sprite GetRoleIcon()
        {
            // The key is fixed, so every role gets "RoleIcon/Assassin" whatever its occupation.
            return Load("RoleIcon", Occupation.Assassin);
        }

        public Sprite GetKingWeaponLvSprite(int index)
        {
            return Load("KingWeaponLv", index);
        }

        /// <summary>
        /// Concatenation calls ToString on the boxed key, so Occupation.Wizard gives
        /// "Occupation/Wizard" and 3 gives "Icon/3". A path with no sprite gives null.
        /// </summary>
        private static Sprite Load(string kind, object key)
        {
            return Resources.Load<Sprite>(kind + "/" + key);
        }
    }
}
