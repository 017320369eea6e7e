/*
 * Animates one pooled dropped item. Reset fills in its name, colour, icon and trail tint, and
 * OnSpawned starts a bouncing fall that FixedUpdate steps. When the bounce dies out, the
 * Collecting coroutine flies the item to the main player and returns it to DropManager. The trail
 * stays off during the fall.
 */
#region

using Assets.Scripts.Core.Items;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;
using System.Collections;
using UnityEngine;

#endregion

namespace Assets.Scripts.Core.Player
{
	public class DropItem : CacheTransformMonoBehaviour, ISpawner
	{
		/// <summary>
		/// Shared by all instances, so each yield reuses the same wait objects.
		/// </summary>
		private static readonly WaitForSeconds _wait = new WaitForSeconds(0.5f);
		private static readonly WaitForSeconds StepSeconds = new WaitForSeconds(0.02f);
		public TextMesh ItemText;
		public SpriteRenderer ItemIcon;
		private ItemQuality _itemQuality;
		private bool _isDroping;
		public GameObject TrailGameObject;
		private TrailRenderer _renderer;
		private ParticleSystem.MainModule _particleMainModule;


		/// <summary>   
		///     下落速度
		/// </summary>
		private float _ySpeed;

		/// <summary>   
		///     重力
		/// </summary>
		private const float g = -0.006f;

		/// <summary>
		///     起始高度
		/// </summary>
		private const float StartY = 0.04f;

		/// <summary>
		///     起始下落速度
		/// </summary>
		private const float StartSpeedY = 0.07f;

		/// <summary>   
		///     这个速度以内停止下落
		/// </summary>
		private const float StopSeed = 0.02f;

		/// <summary>   
		///     地面厚度
		/// </summary>
		private const float FloorDis = 0.01f;

		/// <summary>
		///     收集速度
		/// </summary>
		private const float Step = 0.2f;

		/// <summary>
		///     加速度
		/// </summary>
		private const float Acc = 0.03f;

		protected override void Awake()
		{
			base.Awake();
			_renderer = TrailGameObject.GetComponent<TrailRenderer>();
			// MainModule is a handle into the particle system, so setting startColor in Reset
			// takes effect on the trail particles.
			_particleMainModule = TrailGameObject.GetComponent<ParticleSystem>().main;
		}

		public void Reset(BaseItem item)
		{
			_itemQuality = item.Quality;
			ItemText.text = item.GetItemName();
			ItemText.color = item.GetColor();
			ItemIcon.sprite = MonoBehaviourSingleton<SpriteManager>.Instance.GetSprite(item.ItemIconId);
			Color color = item.GetColor();
			_renderer.material.SetColor("_TintColor", color);
			_particleMainModule.startColor = color;
		}

		private void FixedUpdate()
		{
			if (_isDroping)
			{
				UpdateDroping();
			}
		}

		private void DropAnim()
		{
			_isDroping = true;
			TrailGameObject.SetActive(false);
			// Starts between 0.04 and 0.08 high, moving up at 0.07 to 0.14 per physics step.
			CacheTransform.SetY(Random.Range(StartY, StartY * 2));
			_ySpeed = Random.Range(StartSpeedY, StartSpeedY * 2);
		}

		private void UpdateDroping()
		{
			CacheTransform.SetY(CacheTransform.GetY() + _ySpeed);
			_ySpeed += g;
			// Below the floor the speed reverses and halves: landing at -0.1 per step rebounds at
			// 0.05. Once the rebound is under 0.02 (landing at -0.03 gives 0.015), the item
			// settles at y 0 and collection starts.
			if (CacheTransform.GetY() < FloorDis)
			{
				_ySpeed = -_ySpeed / 2;
				if (_ySpeed < StopSeed)
				{
					_isDroping = false;
					CacheTransform.SetY(0);
					StartCoroutine(Collecting());
				}
			}
		}

		private Vector3 GetTargetPos()
		{
			if (MonoBehaviourSingleton<GameManager>.Instance.IsIn5V5Mode)
			{
				return MonoBehaviourSingleton<PkManager>.Instance.GetGuildBattleMainPlayerPos();
			}
			return
				MonoBehaviourSingleton<PlayerController>.Instance.GetMainPlayerPos();
		}

		//收集动画.
		private IEnumerator Collecting()
		{
			TrailGameObject.SetActive(true);
			// Legendary and Artifact items show a particle, and every quality above Epic waits an
			// extra 0.5 s.
			if (_itemQuality > ItemQuality.Epic)
			{
				switch (_itemQuality)
				{
					case ItemQuality.Legendary:
						MonoBehaviourSingleton<ParticleManager>.Instance.ShowParticle(ParticleType.DropItem1, CacheTransform.position,
							null);
						break;
					case ItemQuality.Artifact:
						MonoBehaviourSingleton<ParticleManager>.Instance.ShowParticle(ParticleType.DropItem2, CacheTransform.position,
							null);
						break;
				}
				yield return _wait;
			}
			yield return _wait;
			var speed = Step;
			// Hides the name by making its colour transparent.
			ItemText.color = Color.clear;
			Vector3 playerPos = GetTargetPos();
			// The target is re-read each step so the item follows a moving player. Speed starts at
			// 0.2 and grows by 0.03 every 0.02 s, and the flight ends once the item is within 0.2
			// units.
			while (Vector3.Distance(CacheTransform.position, playerPos) > Step)
			{
				speed += Acc;
				playerPos = GetTargetPos();
				CacheTransform.position = Vector3.MoveTowards(CacheTransform.position, playerPos, speed);
				yield return StepSeconds;
			}
			TrailGameObject.SetActive(false);
			MonoBehaviourSingleton<DropManager>.Instance.RecycleDropItem(CacheTransform);
			MonoBehaviourSingleton<PlayerController>.Instance.ShowCollectParticle();
		}

		public void OnSpawned()
		{
			DropAnim();
		}

		public void OnDespawned()
		{
		}
	}
}
