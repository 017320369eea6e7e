/*
 * When OnGameModeChange is called, it refreshes two labels with the current mode name and the
 * rival description from GameManager. It keeps no state of its own.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Assets.Scripts.General;
using Assets.Scripts.Core.Player;
using Assets.Scripts.Core.Manager;

namespace Assets.Scripts.UI
{
	public class BossInfoBar : CacheGameObjectMonoBehaviour
    {
        [SerializeField]
        private Text _modeText;
        [SerializeField]
        private Text _rivalText;

        public void OnGameModeChange()
        {
            _modeText.text = MonoBehaviourSingleton<GameManager>.Instance.GetModeName();
            _rivalText.text = MonoBehaviourSingleton<GameManager>.Instance.GetRivalInfo();
        }
	}
}
