// Player JSON, as the server sends it to DataManager.LoadData (other players: "u", "g", "r", "c", "t", "h", "p", "e", "s", "o"):
//   "u": [level, name, vip, combat power, avatar, user id, appellation]; level = reincarnation * 10000 + level,
//        avatar = frame * 10000 + avatar
//   "r": roles, each {"i": database id, "o": occupation, "y": [skill levels, 0 = locked], "w": wing id,
//        "k": king weapon level, "a": [god weapon ids], "s": [god suit ids],
//        "g": [four special ring equipment ids, 0 = empty], no "g": no rings}
//   "c": captain occupation;  "t": [[title id, level], ...];  "h": main title id
//   "g": [guild name, {"guild skill id": level}, guild id]; no "g" or an empty name: no guild
//   "p": [[pet id, level], ...] active pets;  "e": equipped pet id
//   "s": [[trump id, star], ...] treasures, each on the role of its trump's class
//   "m": month card end times [god, platinum, super] in UTC seconds, 0 = never bought
//   "l": [level id, wave];  "z": {"token id": amount};  "d": [[type, item id, amount], ...] held items
//   "b": beta pay amount;  "f": server day of the last login;  "o": overlord
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Assets.Scripts.General;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;

namespace Assets.Scripts.Core.Data
{
    /// <summary>
    /// The local player's data, loaded from the server: the keys of any player, and its own.
    /// </summary>
    public class PlayerServerData : EnemyPlayerData
    {
        public ObscuredInt PlayerLevelId;
        public ObscuredInt PlayerLastLevel;

        /// <summary>
        /// Held items: amount by item id.
        /// </summary>
        public Dictionary<int, int> Items;

        private int _playerWave;
        private int _betaPayAmount;
        private int _loginDay;
        private long _autoDefendTime;

        public event Action OnPlayerLevelChanged;
        public event Action OnOccuptionAcitve;

        public void Load(JsonData data)
        {
            Load(0, data);
            PlayerLastLevel = PlayerLevel;
            MonthCardTime = new ObscuredInt[data["m"].Count];
            for (int i = 0; i < MonthCardTime.Length; i++)
            {
                MonthCardTime[i] = (int)data["m"][i];
            }
            Items = new Dictionary<int, int>();
            for (int i = 0; i < data["d"].Count; i++)
            {
                Items.TryGetValue((int)data["d"][i][1], out int amount);
                Items[(int)data["d"][i][1]] = amount + (int)data["d"][i][2];
            }
            PlayerLevelId = (int)data["l"][0];
            _playerWave = (int)data["l"][1];
            _betaPayAmount = (int)data["b"];
            _loginDay = (int)data["f"];
            MonoBehaviourSingleton<InventoryManager>.Instance.RefreshServerToken(data["z"]);
        }

        /// <summary>
        /// Takes a new packed level; listeners see PlayerLastLevel as the level before.
        /// </summary>
        public void UpdatePlayerLevel(int level)
        {
            int reincarnation = ReincarnationLevel;
            PlayerLastLevel = PlayerLevel;
            InitLevel(level);
            if (ReincarnationLevel != reincarnation)
            {
                ReincarnationLevelChanged();
            }
            if (OnPlayerLevelChanged != null)
            {
                OnPlayerLevelChanged();
            }
        }

        public void SetLevelId(int levelId)
        {
            PlayerLevelId = levelId;
        }

        public void SetPlayerWave(int wave)
        {
            _playerWave = wave;
        }

        public bool IsPetActive(int petId)
        {
            return PetData.ContainsKey(petId);
        }

        /// <summary>
        /// A locked pet whose held pieces reach the first cost can be opened.
        /// </summary>
        public bool IsPetReady(int petId)
        {
            return !IsPetActive(petId) && GetPetPieces(petId) >= PetConfig.Get(petId).Cost[0];
        }

        /// <summary>
        /// An open pet below its last level whose held pieces reach the cost of its level.
        /// </summary>
        public bool CanPetIntensity(int petId)
        {
            if (!IsPetActive(petId))
            {
                return false;
            }
            int[] cost = PetConfig.Get(petId).Cost;
            int level = PetData[petId];
            return level < cost.Length && GetPetPieces(petId) >= cost[level];
        }

        private int GetPetPieces(int petId)
        {
            Items.TryGetValue(PetConfig.Get(petId).Item, out int pieces);
            return pieces;
        }

        public void UpdateFirstLogin(int serverDay)
        {
            _loginDay = serverDay;
        }

        public void JoinInGuild(string guildName, int guildId)
        {
            GuilDName = guildName;
            GuilDId = guildId;
            IsInGuild = true;
            GuildChange();
        }

        /// <summary>
        /// Leaving drops the guild skills as well.
        /// </summary>
        public void QuitGuild()
        {
            GuilDName = string.Empty;
            GuilDId = 0;
            IsInGuild = false;
            GuildSkillData.Clear();
            GuildChange();
        }

        public void SetAutoDefend(long enterTime)
        {
            _autoDefendTime = enterTime;
        }

        /// <summary>
        /// Text of another player's packed level (reincarnation * 10000 + level).
        /// </summary>
        public string GetPlayerLevelText(int level)
        {
            if (level >= 10000)
            {
                return string.Format(GameConst.StringReincarnationLevel, level / 10000, level % 10000);
            }
            return level + GameConst.StringLevel;
        }

        public int CheckBetaPayAmount()
        {
            return _betaPayAmount;
        }
    }
}
