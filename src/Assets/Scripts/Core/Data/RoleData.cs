/*
 * Builds one role from its JSON entry and keeps the combat attributes derived from it. The
 * constructor reads ids, skills, wing, king weapon and rings, and sums the god weapon and suit
 * configs into ArtifactAndSuitCombatAttribute. Treasure stars arrive later through
 * InitTreasureLevel, which also reports each to the owning player, and RefreshResonance has to run
 * after that to turn them into SuperTreasureAttribute, ActiveTreasureSkills and InvisableLevel.
 * Skill evolution is kept apart from skill level and is cleared and raised by ResetEvolveSkill and
 * EvolveSkill.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Player;
using Assets.Scripts.Core.Pools;
using Assets.Scripts.General;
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
        /// <summary>
        /// One entry per value in the role JSON's y array; a level of 0 marks a locked skill.
        /// </summary>
        public ObscuredShort[] SkillsLevel;
        /// <summary>
        /// Same length as SkillsLevel, and every entry starts at 0.
        /// </summary>
        public ObscuredByte[] SkillsEvolution;

        public int[] ActiveArtifacts;
        public int[] ActiveSuits;
        public CombatAttribute ArtifactAndSuitCombatAttribute;

        public CombatAttribute SuperTreasureAttribute;
        public Dictionary<int, int> ActiveTreasureSkills;
        /// <summary>
        /// The star of each treasure for every Invincible pair in its skills; empty until
        /// RefreshResonance runs.
        /// </summary>
        public int[] InvisableLevel;

        public int KingWeaponLevel;

        /// <summary>
        /// Equipment ids of the four special rings, 0 = empty.
        /// </summary>
        public int[] SpecialRings = new int[4];

        private readonly BasePlayerData _playerData;
        private readonly int _wingId;
        /// <summary>
        /// Star by trump id; a repeated id in the input keeps the last star.
        /// </summary>
        private readonly Dictionary<int, int> _treasureStars = new Dictionary<int, int>();

        public event Action OnArtifactAndSuitChanged;
        public event Action OnSuperTreasureChanged;
        public event Action<int> OnSuerperTreasureSkillChanged;
        public event Action OnKingWeaponLevelChanged;

        /// <summary>
        /// roleJson is one entry of the player's role array (layout: PlayerServerData).
        /// </summary>
        public RoleData(JsonData roleJson, BasePlayerData playerData)
        {
            _playerData = playerData;
            DataBaseId = (int)roleJson["i"];
            RoleOccupation = (Occupation)(int)roleJson["o"];
            JsonData skills = roleJson["y"];
            SkillsLevel = new ObscuredShort[skills.Count];
            SkillsEvolution = new ObscuredByte[skills.Count];
            for (int i = 0; i < skills.Count; i++)
            {
                // JSON numbers are read as int and narrowed to short before being stored.
                SkillsLevel[i] = (short)(int)skills[i];
            }
            _wingId = (int)roleJson["w"];
            KingWeaponLevel = (int)roleJson["k"];
            // Without a g key the loop never runs and all four rings stay 0; ids fill the slots
            // from the first.
            for (int i = 0; roleJson.Keys.Contains("g") && i < roleJson["g"].Count; i++)
            {
                SpecialRings[i] = (int)roleJson["g"][i];
            }

            CombatAttributePool pool = SingletonObject<CombatAttributePool>.Instance;
            ArtifactAndSuitCombatAttribute = pool.GetCombatAttribute();
            ActiveArtifacts = new int[roleJson["a"].Count];
            for (int i = 0; i < ActiveArtifacts.Length; i++)
            {
                ActiveArtifacts[i] = (int)roleJson["a"][i];
                // Each god weapon adds its config pairs once, so a weapon listed twice is counted
                // twice.
                AddAttribute(ArtifactAndSuitCombatAttribute, GodWeaponConfig.Get(ActiveArtifacts[i]).Attr, 1);
            }
            ActiveSuits = new int[roleJson["s"].Count];
            for (int i = 0; i < ActiveSuits.Length; i++)
            {
                ActiveSuits[i] = (int)roleJson["s"][i];
                AddAttribute(ArtifactAndSuitCombatAttribute, GodSuitConfig.Get(ActiveSuits[i]).Attr, 1);
            }
            SuperTreasureAttribute = pool.GetCombatAttribute();
            ActiveTreasureSkills = new Dictionary<int, int>();
            InvisableLevel = new int[0];
        }

        /// <summary>
        /// Adds the attribute pairs times the number given to the total.
        /// </summary>
        public static void AddAttribute(CombatAttribute total, int[] attr, int times)
        {
            // Takes a pooled attribute for attr, scales it into a second one, adds that to total
            // and recycles both, so only total keeps the values; e.g. attr {1,10} with times 3
            // adds 30 to Atk.
            CombatAttribute attribute = SingletonObject<CombatAttributePool>.Instance.GetCombatAttribute(attr);
            CombatAttribute product = attribute * times;
            total.CombineAttribute(product);
            attribute.Recycle();
            product.Recycle();
        }

        public BasePlayerData GetBasePlayerData()
        {
            return _playerData;
        }

        public int GetWingId()
        {
            return _wingId;
        }

        /// <summary>
        /// Each entry is [trumpId, star]; the player's list of all treasures gets them too.
        /// </summary>
        public void InitTreasureLevel(List<JsonData> treasureData)
        {
            // Clears first so a reload replaces the stars, while AddActiveTreasure runs for every
            // entry, so a second call reports each treasure to the player again.
            _treasureStars.Clear();
            for (int i = 0; i < treasureData.Count; i++)
            {
                _treasureStars[(int)treasureData[i][0]] = (int)treasureData[i][1];
                _playerData.AddActiveTreasure((int)treasureData[i][0], (int)treasureData[i][1]);
            }
        }

        /// <summary>
        /// Rebuilds what the role's treasures give together: the trump attribute times its star,
        /// the sum of each trump skill, and the stars of the trumps that give invincibility.
        /// </summary>
        public void RefreshResonance()
        {
            // Zeroed and rebuilt from all stars each time, so calling it again gives the same
            // result rather than doubling it.
            SuperTreasureAttribute.ResetValue(0, 0, 0, 0, 0, 0, 0);
            ActiveTreasureSkills.Clear();
            List<int> invincible = new List<int>();
            foreach (KeyValuePair<int, int> treasure in _treasureStars)
            {
                TrumpConfig config = TrumpConfig.Get(treasure.Key);
                AddAttribute(SuperTreasureAttribute, config.Attr, treasure.Value);
                // Skill holds pairs of ability id and value, and a trailing odd entry is skipped;
                // values of one ability from different trumps add up, e.g. two trumps each with
                // Revive 1 give ActiveTreasureSkills[8] = 2.
                for (int i = 0; i + 1 < config.Skill.Length; i += 2)
                {
                    ActiveTreasureSkills.TryGetValue(config.Skill[i], out int value);
                    ActiveTreasureSkills[config.Skill[i]] = value + config.Skill[i + 1];
                    if (config.Skill[i] == (int)AttachAbilityType.Invincible)
                    {
                        // Records the trump's star, not the skill's value.
                        invincible.Add(treasure.Value);
                    }
                }
            }
            InvisableLevel = invincible.ToArray();
            if (OnSuperTreasureChanged != null)
            {
                OnSuperTreasureChanged();
            }
        }

        public void ResetEvolveSkill()
        {
            for (int i = 0; i < SkillsEvolution.Length; i++)
            {
                SkillsEvolution[i] = 0;
            }
        }

        public void EvolveSkill(int index, int value)
        {
            // Adds to the current evolution; the byte cast wraps, so 250 plus 10 stores 4.
            SkillsEvolution[index] = (byte)(SkillsEvolution[index] + value);
        }

        public void SetPlayerSkillLevel(int index, short level)
        {
            // The index is the skill's position in the y array, and an index outside SkillsLevel
            // throws.
            SkillsLevel[index] = level;
        }
    }
}
