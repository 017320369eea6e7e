/*
 * Holds shared vector and wait values, the game's format strings for level, guild, pay and
 * coloured texts, and a few helpers. The helpers turn a time into Unix seconds and pick decompose
 * texts by DecomposeType, one of which shows a tip through TipControl.
 */
using System;
using Assets.Scripts.UI.PopUp.Pet;
using Assets.Scripts.UI.Tips;
using UnityEngine;

namespace Assets.Scripts.General
{
    /// <summary>
    /// Shared constants and the game's fixed texts.
    /// </summary>
    public static class GameConst
    {
        #region Values

        public static readonly Vector3 Vector3One = Vector3.one;
        public static readonly Vector3 Vector3Zero = Vector3.zero;
        /// <summary>
        /// Same value as Vector3.forward, written out as (0, 0, 1).
        /// </summary>
        public static readonly Vector3 Vector3Forward = new Vector3(0f, 0f, 1f);

        /// <summary>
        /// Far off screen, where hidden title bars are parked.
        /// </summary>
        public static readonly Vector3 ValleyBeyond = new Vector3(10000f, 10000f, 0f);

        /// <summary>
        /// One shared WaitForSeconds of one second, so coroutines that yield it do not allocate a
        /// new one on each wait.
        /// </summary>
        public static readonly WaitForSeconds TransOutDelay = new WaitForSeconds(1f);

        #endregion

        #region Texts

        public const string StringLevel = "级";
        /// <summary>
        /// Takes two arguments, filled in order by string.Format.
        /// </summary>
        public const string StringReincarnationLevel = "{0}转{1}级";
        public const string StringLevelAndNameModel = "{0}级 {1}";
        public const string StringOrderLv = "{0}转{1}";
        public const string StringOrder = "{0}阶";
        public const string StringBetaPay = "内测玩家本次支付{0}元";
        public const string StringRankGuildName = "公会：{0}";
        public const string StringNoneGuild = "无";
        public const string StringSkillNotOpen = "技能未开启";
        public const string StringMaxSkillRebornLevel = "技能已达本转最高等级";
        public const string StringMaxSkillLevel = "技能已达最高等级，转生后可继续升级";
        /// <summary>
        /// Unity rich text tags wrap {0}; the colour shows only on a Text with rich text turned on.
        /// </summary>
        public const string StringGreenContent = "<color=#00ff00>{0}</color>";
        public const string StringGrayContent = "<color=#808080>{0}</color>";
        public const string StringRedContent = "<color=#ff0000>{0}</color>";
        public const string StringUpgradeLvActive = "(升至{0}级激活)";
        public const string StringDecomposeFail = "分解失败";

        #endregion

        /// <summary>
        /// Seconds from 1970-01-01 UTC to the given time.
        /// </summary>
        public static int SwitchUTCTime(DateTime time)
        {
            // ToUniversalTime first converts a Local or Unspecified time to UTC; the int cast
            // drops the fraction, so 90.7 seconds past the epoch gives 90.
            return (int)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        public static string GetDecomposeDiscribe(DecomposeType type)
        {
            // Every type other than Pet gets the trump text.
            return type == DecomposeType.Pet ? "分解宠物可获得以下奖励" : "分解法宝可获得以下奖励";
        }

        public static void DecomposeTipNoItem(DecomposeType type)
        {
            // Uses the same Pet-or-other choice as the text above.
            MonoBehaviourSingleton<TipControl>.Instance.Tip_One(type == DecomposeType.Pet ? "没有可分解的宠物" : "没有可分解的法宝", true);
        }
    }
}
