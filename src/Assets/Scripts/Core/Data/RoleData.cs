using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Player;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;

namespace Assets.Scripts.Core.Data
{
    /// <summary>
    /// One role of a player: occupation, skills, artifacts, treasures, wing and king weapon.
    /// </summary>
    public class RoleData
    {
        public Occupation RoleOccupation;
        public ObscuredInt DataBaseId;
        public ObscuredShort[] SkillsLevel;
        public ObscuredByte[] SkillsEvolution;

        public int[] ActiveArtifacts;
        public int[] ActiveSuits;
        public CombatAttribute ArtifactAndSuitCombatAttribute;

        public CombatAttribute SuperTreasureAttribute;
        public Dictionary<int, int> ActiveTreasureSkills;
        public int[] InvisableLevel;

        public int KingWeaponLevel;

        private readonly BasePlayerData _playerData;

        public event Action OnArtifactAndSuitChanged;
        public event Action OnSuperTreasureChanged;
        public event Action<int> OnSuerperTreasureSkillChanged;
        public event Action OnKingWeaponLevelChanged;

        /// <summary>
        /// roleJson is one entry of the player's role array.
        /// </summary>
        public RoleData(JsonData roleJson, BasePlayerData playerData)
        {
            _playerData = playerData;
            throw new NotImplementedException();
        }

        public BasePlayerData GetBasePlayerData()
        {
            return _playerData;
        }

        public int GetWingId()
        {
            throw new NotImplementedException();
        }

        public void InitTreasureLevel(List<JsonData> treasureData)
        {
            throw new NotImplementedException();
        }

        public void RefreshResonance()
        {
            throw new NotImplementedException();
        }

        public void ResetEvolveSkill()
        {
            throw new NotImplementedException();
        }

        public void EvolveSkill(int index, int value)
        {
            throw new NotImplementedException();
        }

        public void SetPlayerSkillLevel(int index, short level)
        {
            SkillsLevel[index] = level;
        }
    }
}
