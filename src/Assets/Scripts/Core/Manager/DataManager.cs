/*
 * Holds game configuration and the player's server data for the whole session, surviving scene
 * loads. DownloadSetting loads the serialized config asset from an asset bundle URL and falls back
 * to a backup path when the manifest fails. It then deserializes the tables and preloads the
 * bundles listed in PreLoadConfig, while IsDownLoadingData, InitialFailed and IsInitial report
 * progress. LoadData builds the player data and hooks its events, and server requests for day,
 * board, artifact, tower, guild and shop data fill in the rest through ConnectServer callbacks.
 * Most failed callbacks retry after one second with Invoke by method name, so those names must
 * match the strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.AssetBundle;
using Assets.Scripts.Core.Data;
using Assets.Scripts.General;
using Assets.Scripts.UI;
using Assets.Scripts.UI.PopUp.Recharge;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;
using Assets.Scripts.UI.Tips;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

namespace Assets.Scripts.Core.Manager
{
	public class DataManager : MonoBehaviourSingleton<DataManager>
	{

		[HideInInspector]
		public bool IsDataLoaded;

		[HideInInspector]
		public ObscuredInt MaxLevel;

		public event Action OnNewDay;

		private SerializableSet _dataSettings;

		[HideInInspector] public bool IsDownLoadingData;

		[HideInInspector]
		public bool InitialFailed;

		[HideInInspector]
		public bool IsInitial;

		/// <summary>
		/// Stays -1 until the first server day reply; OnServerDayBack raises OnNewDay whenever a
		/// reply differs from it.
		/// </summary>
		[HideInInspector]
		public ObscuredInt ServerDay = -1;

		/// <summary>
		/// Local calendar day of the last server day change, -1 before the first one;
		/// CheckServerDay requests again while this differs from today.
		/// </summary>
		private int _lastRequestServerDay = -1;

		/// <summary>
		/// CheckServerDay stays quiet until Time.time passes this; RefreshServerDay sets it one
		/// second ahead.
		/// </summary>
		private float _lastRequestTime = 0f;

		[HideInInspector] public string CacheLoginNotice;






		[HideInInspector] public int IntensityMaxLevel;

		[HideInInspector] public int StarMaxLevel;

		[HideInInspector] public int StoneMaxLevel;

		[HideInInspector] public int WingMaxLevel;

		[HideInInspector] public int LimitWorldBossPlayer = 3;

		private readonly string _dataPath = "data/serializableset.data";

		public bool IsServerBoradDataReady
		{
			get
			{
				return ServerBoardData != null;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			IsDownLoadingData = true;
			InitialFailed = false;
			IsInitial = false;
			// Kept across scene loads, so its state lives on until Reset clears it.
			DontDestroyOnLoad (gameObject);
			this.OnNewDay = null;
		}

		public void Reset()
		{
		    ServerDay = -1;
			_lastRequestServerDay = -1;
			_lastRequestTime = 0f;
		    // -64 lets the next LoadShopData pass its 30-second check at once, since -64 + 30 is
		    // below any Time.time.
		    _lastLoadShopDataTime = -64f;

			// Drops all OnNewDay subscribers, so they must subscribe again after Reset.
			OnNewDay = null;
			
			ServerBoardData = null;
			
			IsAutoDefendReady = false;
		}

		public void DownloadSetting ( string resourseUrl )
		{
			// Cancels any running download and every other coroutine on this component, including
			// a pending preload.
			StopAllCoroutines ();
			StartCoroutine ( DonwloadSetting( resourseUrl ) );
			// Keeps cached bundles for 90 days: 60 × 60 × 24 × 90 = 7,776,000 seconds.
			Caching.expirationDelay = 60 * 60 * 24 * 90;
		}

        private IEnumerator DonwloadSetting( string resourseUrl )
        {
            IsDownLoadingData = true;
            IsDataLoaded = false;
            AssetBundleManager.SetSourceAssetBundleURL(resourseUrl + "/data/");

            AssetBundleLoadManifestOperation abLoadManifestOp = AssetBundleManager.Initialize();
            if (abLoadManifestOp != null)
            {
                yield return StartCoroutine(abLoadManifestOp);
                if (abLoadManifestOp.IsDone() && abLoadManifestOp.Error() != null)
                {
                    // Starts over with the backup path. This run ends without clearing
                    // IsDownLoadingData, which the new run handles. If the backup fails too, the
                    // same backup path is tried again.
                    StartCoroutine(DonwloadSetting(UseJsonData.BackUpResoursePath));
                    yield break;
                }
            }
            // The timer starts after the manifest step, so the 5-second warning below covers only
            // the asset load.
            float downloadTime = Time.time;
            AssetBundleLoadAssetOperation op = AssetBundleManager.LoadAssetAsync(_dataPath, "SerializableSet", typeof(SerializableSet));
            if (op == null) yield break;
            {
                yield return StartCoroutine(op);

                if (op.IsDone())
                {

                    SerializableSet settings = op.GetAsset<SerializableSet>();

                    yield return null;

                    if (settings == null)
                    {
                        Debug.LogError(AssetBundleManager.BaseDownloadingURL + "/" + _dataPath + " is null!!!");
                    }
                    // A null asset still reaches SetSettings, which sets InitialFailed, and then
                    // LoadFormsData, which sends the player back to scene 0.
                    SetSettings(settings);
                    LoadFormsData();
                    StartCoroutine(LoadedAssetBundle());
                }
                else
                {
                    InitialFailed = true;
                }
            }

            downloadTime = Time.time - downloadTime;
            if (downloadTime > 5)
            {
                Debug.LogError("Download Over Time:" + downloadTime + "\t" + resourseUrl);
            }

            yield return null;
            AssetBundleManager.UnloadAssetBundle(_dataPath, false);
            IsDownLoadingData = false;
        }

		private void SetSettings(SerializableSet setting)
		{
			InitialFailed = (setting == null);
			_dataSettings = setting;
		}
		
		
		public PlayerServerData PlayerData;

		/// <summary>
		/// Builds fresh player and shop data and sets the level caps before hooking events. A
		/// second call makes new objects and leaves the earlier handlers on the old PlayerData.
		/// </summary>
		public void LoadData(JsonData data)
		{
			PlayerData = new PlayerServerData();
			PlayerData.Load(data);
			InitShopData();
			RefreshMaxLevel();
			PlayerData.OnReincarnationLevelChanged += OnReincarnation;
			PlayerData.OnOccuptionAcitve += LoadArtifactData;
			PlayerData.OnPlayerLevelChanged += PlayerLevelChange;
			IsDataLoaded = true;
		}

		IEnumerator LoadedAssetBundle()
		{
			int[] keys = PreLoadConfig.GetKeys ();
			for (int i = 0; i < keys.Length; i++) {
				// The asset name is the last path segment without ".data", so a path such as
				// "data/items.data" loads asset "items".
				string path = PreLoadConfig.Get (keys [i]).Path;
			    string[] names = path.Split('/');
				string error;
				var ab = AssetBundleManager.GetLoadedAssetBundle (path, out error);
				// Bundles that are already loaded are skipped; the rest load one after another.
				if (ab == null) {
					AssetBundleLoadAssetOperation op = AssetBundleManager.LoadAssetAsync(path, names[names.Length-1].Replace(".data",""), typeof(System.Type));
					yield return StartCoroutine (op);
					while (!op.IsDone ()) {
						yield return null;
					}
				}
			}
			// IsInitial turns true only after every listed bundle is handled, and only if the
			// settings loaded.
			IsInitial = !InitialFailed;
		}

		private void PlayerLevelChange()
		{
			// Shop data is reloaded at multiples of ten levels or when a level-up passes one, still
			// held to one request per 30 seconds.
			if (PlayerData.PlayerLevelMute % 10 == 0 || PlayerData.PlayerLastLevel / 10 != PlayerData.PlayerLevel / 10)
            {
				// For example, PlayerLastLevel 19 and PlayerLevel 21 give 1 and 2 after integer
				// division, so the shop reloads.
				LoadShopData();
            }
        }

		public void LoadFormsData()
		{
			if (_dataSettings == null) {
				Debug.LogError ("_dataSettings is null!");
				// A missing settings asset shows an error tip, stops coroutines and reloads scene
				// 0 instead of deserializing.
				MonoBehaviourSingleton<TipControl>.Instance.Tip_One(ErrorCode.TIP_DOWNFILEERROR, true);
				StopAllCoroutines();
				SceneManager.LoadSceneAsync(0);
				return;
			}
			Deserializer.Deserialize (_dataSettings);
			// The level cap equals the number of StageConfig entries.
			MaxLevel = StageConfig.GetDictionary ().Count;
		}

		public void PassLevel(int levelId)
		{
			this.PlayerData.SetLevelId(levelId);
			// A newly set level starts from wave 0.
			this.PlayerData.SetPlayerWave ( 0 );
		}

		private void RefreshMaxLevel()
		{
			// Caps come from the RebornConfig row for the current reincarnation level and are read
			// again on each reincarnation change.
			RebornConfig rebornConfig = RebornConfig.Get(PlayerData.ReincarnationLevel);
			IntensityMaxLevel = rebornConfig.TopStreng;
			StarMaxLevel = rebornConfig.TopStar;
			StoneMaxLevel = rebornConfig.TopGem;
			WingMaxLevel = rebornConfig.TopWing;
		}

		private void OnReincarnation()
		{
			RefreshMaxLevel();
		}

		public bool IsMaxLevel()
		{
			// Only the last four digits of the level id count: 20045 % 10000 is 45, which matches
			// a MaxLevel of 45.
			return MaxLevel == PlayerData.PlayerLevelId % 10000;
		}

		public void CheckServerDay()
		{
			// Within a second of the last request nothing is sent.
			if (Time.time <= _lastRequestTime)
			{
				return;
			}
			// Only a new local calendar day triggers a request. While the server still reports the
			// old day, _lastRequestServerDay stays unchanged, so this repeats at most once a
			// second.
			if (_lastRequestServerDay != DateTime.Now.Day) {
				RefreshServerDay ();
			}
		}

		[HideInInspector]
		public JsonData ServerBoardData;

		public void GetServerBoard()
		{
			// null marks the board as not ready until the reply arrives.
			ServerBoardData = null;
			ConnectServer.Instance.GetServerBoard(OnServerBoardBack);
		}

		private void OnServerBoardBack(int code,JsonData jsonData)
		{
			if (code != 0)
			{
				// An error still ends with an empty array, so IsServerBoradDataReady reads true
				// even after a failure.
				ServerBoardData = JsonMapper.ToObject("[]");
				Debug.LogError(code);
				return;
			}
			if (jsonData != null)
			{
				this.ServerBoardData = jsonData;
				// After day 6, or with pet 103 active, every entry equal to 1 is removed, so [1,
				// 3, 5] becomes [3, 5]. The entries must be ints for these casts.
				if (ServerDay > 6 || PlayerData.IsPetActive(103))
				{
					for (int i = 0; i < jsonData.Count; i++)
					{
						if ((int)jsonData[i] == 1)
						{
							this.ServerBoardData = JsonMapper.ToObject("[]");
							for (int j = 0; j < jsonData.Count; j++)
							{
								if ((int)jsonData[j] != 1)
								{
									ServerBoardData.Add((int)jsonData[j]);
								}
							}
							break;
						}
					}
				}
			}
		}

		private void RefreshServerDay()
		{
			_lastRequestTime = Time.time + 1f;
			ConnectServer.Instance.GetServerDay(OnServerDayBack);
		}

		private void OnServerDayBack(int code, JsonData jsonData)
		{
			if (code != 0) {
				Debug.LogError (code);
				// Invoke finds the method by its name string, so renaming RefreshServerDay breaks
				// this retry without a compile error.
				this.Invoke ("RefreshServerDay", 1);
			} else {
				
				int day = (int)jsonData [0];
				if(ServerDay != day ){
					this.ServerDay = day;
				    if (this.OnNewDay != null)
				    {
				        this.OnNewDay();
				    }

                    LoadShopData();
                    this.PlayerData.UpdateFirstLogin(ServerDay);
					// Tower data reloads only on a day change after the first one seen since start
					// or since Reset.
					if(_lastRequestServerDay != -1)
						LoadTowerData();
					_lastRequestServerDay = DateTime.Now.Day;
				}
			}
		}



		public ArtifactData PlayerArtifactData;
		
		public void LoadArtifactData()
		{
			// Reuses the existing ArtifactData when there is one, emptying it first.
			if (this.PlayerArtifactData == null)
			{
				this.PlayerArtifactData = new ArtifactData();
			}
			else
			{
				this.PlayerArtifactData.Clear();
			}
			// Stays true until OnProgressBack runs.
			this.PlayerArtifactData.IsLoadingData = true; 
			ConnectServer.Instance.GetGodProgress(OnProgressBack);
		}

		private void OnProgressBack(int code, JsonData json)
		{
			if (code != 0)
			{
				Debug.Log(code);
			}
			else
			{
				// Element 0 holds suit progress and element 1 equipment progress, each an object
				// keyed by numeric id strings; int.Parse throws on any other key.
				JsonData suitProgress = json[0];
				JsonData equimentProgress = json[1];
				if (suitProgress != null)
				{

					string[] keys = new string[suitProgress.Count];
					suitProgress.Keys.CopyTo(keys,0);
					for (int i = 0; i < keys.Length; i++)
					{
						PlayerArtifactData.RefresSuitData(int.Parse(keys[i]),suitProgress[keys[i]]);
					}
				}
				if (equimentProgress != null)
				{
					string[] keys = new string[equimentProgress.Count];
					equimentProgress.Keys.CopyTo(keys, 0);
					for (int i = 0; i < keys.Length; i++)
					{
						PlayerArtifactData.RefresWeaponData(int.Parse(keys[i]), equimentProgress[keys[i]]);
					}
				}
			}
			// Cleared on error as well, so a failed reply leaves the data empty rather than
			// loading.
			PlayerArtifactData.IsLoadingData = false;

		}
		
		public TowerData PlayerTowerData;

		public void LoadTowerData()
		{
			if (this.PlayerTowerData == null)
			{
				this.PlayerTowerData = new TowerData();
			}
			else
			{
				this.PlayerTowerData.Clear();
			}
			
			// Stays false after an error while the retry runs every second until a reply succeeds.
			this.PlayerTowerData.IsDataReady = false;
			ConnectServer.Instance.GetTowerInfo(OnTowerInfoBack);
		}

		private void OnTowerInfoBack(int code,JsonData jsonData)
		{
			if (code != 0)
			{
				Debug.LogError(code);
				this.Invoke("LoadTowerData",1);
			}
			else
			{
				PlayerTowerData.Reset(jsonData);
			}
		}


		public void CheckGuildChange(int guildChanged)
		{
			// 1 requests the joined guild's info and 2 the guild list; any other value does
			// nothing.
			if (guildChanged == GuildJoin)
			{
				this.RequestGuildInfo();
			}
			else if (guildChanged == GuildQuit)
			{
				this.RequestGuildList();
			}
		}

		private void RequestGuildInfo()
		{
			ConnectServer.Instance.GetGuildInFo(OnGuildInfoBack);
		}

		private void RequestGuildList()
		{
			ConnectServer.Instance.GetGuildList(this.OnGuildListBack);
		}

		private const int GuildJoin = 1;

		private const int GuildQuit = 2;

		private void OnGuildInfoBack(int code,JsonData jsonData)
		{
			if (code != 0)
			{
				Debug.LogError(code);
				this.Invoke("RequestGuildInfo",1);
			}
			else
			{
				// Element 1 is passed as a string and element 0 as an int to JoinInGuild.
				PlayerData.JoinInGuild((string)jsonData[1],(int)jsonData[0]);
			}
		}

		private void OnGuildListBack(int code, JsonData jsonData)
		{
			if (code != 0)
			{
				Debug.LogError(code);
				this.Invoke("RequestGuildList", 1);
			}
			else
			{
				// A successful list reply only marks the player as out of the guild.
				PlayerData.QuitGuild ();
			}
		}







		
		
		public ShopData PlayerShopData;
		
		public bool IsAutoDefendReady;

	    private float _lastLoadShopDataTime = -64f;

		public void InitShopData()
		{
			this.PlayerShopData = new ShopData();
		}

        public void LoadShopData()
        {
			// At most one request per 30 seconds: after a load at time 100, calls pass again only
			// after 130.
			if (this._lastLoadShopDataTime + 30 < Time.time)
			{
				_lastLoadShopDataTime = Time.time;
				ConnectServer.Instance.GetShopEquip(GetShopEquipBack);
			}
        }

		private void GetShopEquipBack(int code,JsonData jsonData)
		{
			if (code != 0)
			{
                // A failed reply retries after a second; the failed request does not hold the 30
                // second window.
                _lastLoadShopDataTime -= 30;
                // If a load at 100 fails, the value drops to 70, so the retry near 101 passes
                // because 70 + 30 < 101. The retry goes through Invoke by name.
                this.Invoke("LoadShopData", 1);
                Debug.LogError(code);
			}
			else
			{
                this.PlayerShopData.RefreshShopData(jsonData);
			}
		}

		public void RefreshDefendAuto(long enterTime)
		{
			PlayerData.SetAutoDefend(enterTime);
		}

		public int GetVipExpAddition()
		{
			int addition = 0;
			// Entries 172 and 174 are added for each active month card, then the VIP level times
			// entry 1801. For example, VIP 3 with one card active adds that card's value plus 3 ×
			// the 1801 value.
			if (PlayerData.IsMonthCardActive(MonthCardType.GodCard))
			{
                addition += GameConfigConfig.Get(172).Value;
			}
			if (PlayerData.IsMonthCardActive(MonthCardType.PlatinumCard))
			{
                addition += GameConfigConfig.Get(174).Value;
			}
            addition += PlayerData.PlayerVip * GameConfigConfig.Get(1801).Value;
			return addition;
		}

		public int GetVipCoinAddition()
		{
			int addition = 0;
			// Follows the same card pattern with entries 171 and 173, but has no VIP-level term.
			if (PlayerData.IsMonthCardActive(MonthCardType.GodCard))
			{
                addition += GameConfigConfig.Get(171).Value;
			}
			if (PlayerData.IsMonthCardActive(MonthCardType.PlatinumCard))
			{
                addition += GameConfigConfig.Get(173).Value;
			}
			return addition;
		}
	}
}
