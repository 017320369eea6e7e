/*
 * Drives the parts of one pooled bar over a player. InitTitle resets every part, so a bar taken
 * again from the title bar pool shows no killing mode or dialogue left over from its last player.
 * The Update, Set and Show methods then change one part each, and Recycle hands the bar back to
 * the pool. The title's art is left to TitleHub, which replaces its child on each call.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Assets.Scripts.General;
using Assets.Scripts.UI.PopUp.PlayerTitle;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.TitleBar
{
    /// <summary>
    /// Bar over a player: name and level, hp, title, killing mode and dialogue.
    /// </summary>
    public class PlayerTitleBar : MonoBehaviour
    {
        [SerializeField]
        private Text _nameText;
        [SerializeField]
        private Text _appellationText;
        [SerializeField]
        private Text _hpText;
        [SerializeField]
        private Image _hpImage;
        [SerializeField]
        private GameObject _killingMode;
        [SerializeField]
        private GameObject _dialogue;
        [SerializeField]
        private Text _dialogueText;
        [SerializeField]
        private TitleHub _titleHub;

        /// <summary>
        /// A fresh bar: name, appellation, hp and title, no killing mode, no dialogue.
        /// </summary>
        public void InitTitle(FightingCamp camp, string name, string hpText, string appellation, float hpPercent, int level, int titleId)
        {
            _nameText.text = name;
            _appellationText.text = appellation;
            UpdateHp(hpText, hpPercent);
            SetKillingMode(false);
            HideDialogue();
            UpdateTitle(titleId, level);
        }

        public void UpdateHp(string hpText, float percent)
        {
            _hpText.text = hpText;
            // fillAmount runs from 0 to 1, so percent is a fraction: 0.25 fills a quarter, and
            // Unity clamps values outside that range.
            _hpImage.fillAmount = percent;
        }

        /// <summary>
        /// Returns the bar to the title bar pool.
        /// </summary>
        public void Recycle()
        {
            // The bar's texts and states stay as they are until the next InitTitle resets them.
            MonoBehaviourSingleton<PoolHandler>.Instance.GetTitleBarPool().Despawn(transform);
        }

        public void SetKillingMode(bool active)
        {
            _killingMode.SetActive(active);
        }

        public void UpdateTitle(int titleId, int level)
        {
            _titleHub.SetTitle(titleId, level);
        }

        public void UpdateNameAndLevel(string text)
        {
            // This replaces the whole name text, so the caller puts the level into the text
            // itself.
            _nameText.text = text;
        }

        public void ShowDialogue(string text)
        {
            _dialogueText.text = text;
            _dialogue.SetActive(true);
        }

        public void HideDialogue()
        {
            // The old text stays in place; the next ShowDialogue overwrites it.
            _dialogue.SetActive(false);
        }
    }
}
