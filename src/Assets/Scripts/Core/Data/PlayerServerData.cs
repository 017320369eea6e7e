using System;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;

namespace Assets.Scripts.Core.Data
{
    /// <summary>
    /// The local player's data, loaded from the server.
    /// </summary>
    public class PlayerServerData : BasePlayerData
    {
        public ObscuredInt PlayerLevelId;
        public ObscuredInt PlayerLastLevel;

        private int _playerWave;

        public event Action OnPlayerLevelChanged;
        public event Action OnOccuptionAcitve;

        public void Load(JsonData data)
        {
            throw new NotImplementedException();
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

        public bool IsPetReady(int petId)
        {
            throw new NotImplementedException();
        }

        public bool CanPetIntensity(int petId)
        {
            throw new NotImplementedException();
        }

        public void UpdateFirstLogin(int serverDay)
        {
            throw new NotImplementedException();
        }

        public void JoinInGuild(string guildName, int guildId)
        {
            throw new NotImplementedException();
        }

        public void QuitGuild()
        {
            throw new NotImplementedException();
        }

        public void SetAutoDefend(long enterTime)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Text of another player's packed level (reincarnation * 10000 + level).
        /// </summary>
        public string GetPlayerLevelText(int level)
        {
            throw new NotImplementedException();
        }

        public int CheckBetaPayAmount()
        {
            throw new NotImplementedException();
        }
    }
}
