/*
 * Sets the texts of a pooled damage number.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Damage
{
    /// <summary>
    /// Texts of one pooled damage text prefab.
    /// </summary>
    public class DamageText : MonoBehaviour
    {
        [SerializeField]
        private Text _text;
        [SerializeField]
        private Text _skillNameText;

        public void SetText(string text)
        {
            // Clears the skill name, so a reused text shows no name left over from an earlier hit.
            SetText(text, string.Empty);
        }

        public void SetText(string text, string skillName)
        {
            _text.text = text;
            _skillNameText.text = skillName;
        }
    }
}
