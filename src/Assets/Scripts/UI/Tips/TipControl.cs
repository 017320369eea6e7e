using Assets.Scripts.Core.Player;
using Assets.Scripts.General;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Tips
{
    /// <summary>
    /// Shows short tips on the tip text that the scene gives it.
    /// </summary>
    public class TipControl : MonoBehaviourSingleton<TipControl>
    {
        /// <summary>
        /// False while a level-up rebuilds the attributes, true after equipment is set.
        /// </summary>
        public static bool ISEQUIPCHANGE;

        private const string StringLevelUp = "升级";
        private const string StringCombatPower = "战力";

        [SerializeField]
        private Text _tipText;

        /// <summary>
        /// The text of the last tip shown.
        /// </summary>
        public string LastTip { get; private set; }

        public void Tip_One(string tip, bool value)
        {
            ShowTip(tip);
        }

        public void Tip_Login(string tip)
        {
            ShowTip(tip);
        }

        /// <summary>
        /// Role name, "升级" when a level-up caused it, the combat power change, then the changed
        /// attributes.
        /// </summary>
        public void ShowAttributeTip(Occupation occupation, string attributeText, long combatPowerChange)
        {
            string title = RoleClassConfig.Get((int)occupation).Name + (ISEQUIPCHANGE ? string.Empty : StringLevelUp);
            ShowTip(title + " " + StringCombatPower + combatPowerChange.ToString("+0;-0;0") + "\n" + attributeText);
        }

        private void ShowTip(string tip)
        {
            LastTip = tip;
            _tipText.text = tip;
        }
    }
}
