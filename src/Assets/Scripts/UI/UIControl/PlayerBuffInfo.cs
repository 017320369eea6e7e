using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.UIControl
{
    /// <summary>
    /// List of the player's buffs: a bar per buff icon, cloned from a hidden bar with "Icon",
    /// "Time" and "Name" children.
    /// </summary>
    public class PlayerBuffInfo : MonoBehaviour
    {
        [SerializeField]
        private Transform _buffBar;

        private readonly List<Transform> _bars = new List<Transform>();

        public void HideAllBuff()
        {
            foreach (Transform bar in _bars)
            {
                bar.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Shows the buff on the bar of its icon, else on a hidden bar or a new one.
        /// </summary>
        public void RefreshBuff(int itemIcon, int time, string skillName)
        {
            string key = itemIcon.ToString();
            Transform bar = _bars.Find(shown => shown.gameObject.activeSelf && shown.name == key);
            if (bar == null)
            {
                bar = _bars.Find(hidden => !hidden.gameObject.activeSelf);
            }
            if (bar == null)
            {
                bar = Instantiate(_buffBar, _buffBar.parent);
                _bars.Add(bar);
            }
            bar.name = key;
            bar.Find("Icon").GetComponent<Image>().sprite = MonoBehaviourSingleton<SpriteManager>.Instance.GetSprite(itemIcon);
            bar.Find("Time").GetComponent<Text>().text = time + "秒";
            bar.Find("Name").GetComponent<Text>().text = skillName;
            bar.gameObject.SetActive(true);
        }
    }
}
