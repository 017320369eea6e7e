/*
 * Owns one Crusader player, built from its own MasterPlayerData in the neutral camp and kept
 * inactive until Show or TransferIn. ShowDialogue and HideDialogue reschedule each other with
 * Invoke, forming a loop that Recycle breaks with CancelInvoke. A level-change listener starts the
 * MasterLeave tutorial once the player level is above 29, and completing that tutorial recycles
 * the player.
 */
#region

using Assets.Scripts.Core.Damage;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;
using Assets.Scripts.Tutorial;
using UnityEngine;

#endregion

namespace Assets.Scripts.Core.Player
{
	public class MasterPlayer : MonoBehaviourSingleton<MasterPlayer>
	{
		private BasePlayer _player;
		private MasterPlayerData _playerData;
		private float _showDialogueTime;

		public void CreateMasterPlayer()
		{
			Occupation occupation = Occupation.Crusader;
			_playerData = new MasterPlayerData();
			_playerData.Load(occupation);
			_player = PlayerFactory.CreatePlayer(occupation);
			_player.Init(_playerData, _playerData.RolesData[0], FightingCamp.Neutral, null);
			_player.MainPlayerStatus.ShowNameTitle();
			_player.StopAction();
			_player.gameObject.SetActive(false);
			// Starts the dialogue loop with the bubble hidden.
			HideDialogue();
			MonoBehaviourSingleton<DataManager>.Instance.PlayerData.OnPlayerLevelChanged += CheckLeave;
		}

		private void CheckLeave()
		{
			if (MonoBehaviourSingleton<DataManager>.Instance.PlayerData.PlayerLevel > 29)
			{
				// If a tutorial is already running, nothing is retried until the next level
				// change.
				if (!MonoBehaviourSingleton<TutorialManager>.Instance.IsTutorialing)
				{
					MonoBehaviourSingleton<TutorialManager>.Instance.LoadTutorial(TutorialSection.MasterLeave, 1,
						() =>
						{
							TutorialManager.Instance.CompleteSection(TutorialSection.MasterLeave, 0);
							TutorialManager.Instance.RefreshMasterState();
							Recycle();
						});
				}
			}
		}

		private void ShowDialogue()
		{
			_player.MainPlayerStatus.GetPlayerTitleBar().ShowDialogue(
				GameConstInFo.GetInFo(Random.Range(GameConfigConfig.Get(231).Value,
					GameConfigConfig.Get(232).Value) + 1));
			// GetInFo gets a random value between two configured bounds, plus one. The bubble
			// hides after a configured delay.
			Invoke("HideDialogue", GameConfigConfig.Get(235).Value);
		}

		private void HideDialogue()
		{
			_player.MainPlayerStatus.GetPlayerTitleBar().HideDialogue();
			// The next dialogue comes after a random delay between two configured values.
			Invoke("ShowDialogue",
				Random.Range(GameConfigConfig.Get(233).Value,
					GameConfigConfig.Get(234).Value));
		}

		public void StartAttack()
		{
			_player.StartAttack();
		}

		public void StopAction()
		{
			_player.StopAction();
		}

		public void TransferOut()
		{
			MonoBehaviourSingleton<ParticleManager>.Instance.ShowParticle(ParticleType.TransferOut, _player.CacheTransform.position,
				null);
			StartCoroutine(Transfer(false));
		}

		public void TransferIn()
		{
			// Placed at x 0, z -2 before the arrival particle plays there.
			_player.CacheTransform.SetZ(-2);
			_player.CacheTransform.SetX(0);
			MonoBehaviourSingleton<ParticleManager>.Instance.ShowParticle(ParticleType.TransferIn, _player.CacheTransform.position,
				null);
			StartCoroutine(Transfer(true));
		}

		public void StartOver()
		{
			if (_player)
			{
				_player.StartOver(false);
			}
		}

		public void Show()
		{
			_player.CacheGameObject.SetActive(true);
			_player.TransEnd(true);
		}

		/// <summary>
		/// Leaves the object active, unlike Transfer(false).
		/// </summary>
		public void Hide()
		{
			_player.StopAction();
			_player.MainPlayerStatus.ClearBuff();
			_player.PlayerSkills.ResetSkill();
			_player.TransEnd(false);
		}

		private System.Collections.IEnumerator Transfer(bool isIn)
		{
			// Waits GameConst.TransOutDelay before switching the object and ending the transfer.
			yield return GameConst.TransOutDelay;
			_player.CacheGameObject.SetActive(isIn);
			_player.TransEnd(isIn);
		}

		public void Recycle()
		{
			if (_player)
			{
				// A second call does nothing because _player is cleared, and GetPlayer then
				// returns null.
				CancelInvoke();
				_player.Recycle();
				_player = null;
				MonoBehaviourSingleton<DataManager>.Instance.PlayerData.OnPlayerLevelChanged -= CheckLeave;
			}
		}

		public IDamageable GetPlayer()
		{
			return _player;
		}
	}
}
