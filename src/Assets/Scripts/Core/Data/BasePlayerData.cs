/*
 * Holds the profile data shared by player data types: packed level and reincarnation, VIP, month
 * cards, titles, roles, guild, pets, treasures and avatar ids. Protected Init methods fill these
 * from JsonData. Title attributes are rebuilt into TitleCombatAttribute, which
 * RefreshShareCombatAttribute copies into ShareCombatAttribute before raising
 * OnShareCombatAttributeChange. InitShareCombateAttribute must run before InitTitlesLevel, because
 * the title refresh writes ShareCombatAttribute. InitRoleData must come before SetCaptain and
 * InitTreasure, which walk RolesData. InitShareCombateAttribute and InitGuildData drop existing
 * event subscribers, so listeners must subscribe after them.
 */
using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Guild;
using Assets.Scripts.Core.Items;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Assets.Scripts.Core.Pools;
using Assets.Scripts.General;
using Assets.Scripts.UI.PopUp.Recharge;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Assets.Scripts.Core.Data
{
    public abstract class BasePlayerData
    {
        /// <summary>
        /// Packed level: the reincarnation count × 10000 plus the level within it, split apart by
        /// InitLevel and RefreshLevel.
        /// </summary>
        public ObscuredInt PlayerLevel;
        /// <summary>
        /// The level within the current reincarnation, PlayerLevel modulo 10000.
        /// </summary>
        public ObscuredInt PlayerLevelMute;

        /// <summary>
        /// One end time per MonthCardType, indexed by the enum value minus one; 0 means no card.
        /// </summary>
        public ObscuredInt[] MonthCardTime;

        private int _uid;
        public int UserId
        {
            get { return _uid; }
            set { _uid = value; }
        }
        public string PlayerName;
        public ObscuredInt PlayerVip;
        public ObscuredLong ServerCombatPower;
        public int PlayerAvatarId;
        public int PlayerFrameId;
        public int PlayerAvatarFrame;
        public string Appellation;

        public ObscuredInt ReincarnationLevel;
        public bool IsReincarnation;

        /// <summary>
        /// The occupation that SetCaptain moves to the front of RolesData.
        /// </summary>
        public Occupation Captain;

        public ObscuredInt MainTitleId;
        public List<int> ActiveTitleKeys;
        public Dictionary<int, ObscuredInt> ActiveTitlesLevel;
        public Dictionary<int, CombatAttribute> ActiveTitlesAttributes;

        public List<RoleData> RolesData;
        public Dictionary<Occupation, RoleData> RoleDatasWithOccuption;

        public string GuilDName;
        public int GuilDId;
        public ObscuredBool IsInGuild;
        public Dictionary<GuildSkillType, ObscuredInt> GuildSkillData;

        public int EquipedPetId;
        public List<int> ActivePetKeys;
        public Dictionary<int, ObscuredInt> PetData;

		/// <summary>
		/// Only ClearSlotEquipment creates this, so it must run before AddSlotEquipment or
		/// GetSlotEquiment.
		/// </summary>
		protected Dictionary<int, Equipment> SlotEquipments;

		public Dictionary<int, ObscuredInt> AllActiveTreasure;

        public ObscuredBool IsOverlord;

        /// <summary>
        /// RefreshShareCombatAttribute rebuilds this pooled attribute from TitleCombatAttribute
        /// alone.
        /// </summary>
        public CombatAttribute ShareCombatAttribute;
        public CombatAttribute TitleCombatAttribute;

        protected BasePlayerData(){ }

        public event Action OnShareCombatAttributeChange;
        public event Action OnReincarnationLevelChanged;
        public event Action<Occupation> OnGuildSkillChanged;
        public event Action OnGuildChanged;
        public event Action OnOverlordStateChanged;

        protected void GuildSkillChange(Occupation occupation)
        {
            if (OnGuildSkillChanged != null)
            {
                OnGuildSkillChanged(occupation);
            }
        }

        protected void GuildChange()
        {
            if (OnGuildChanged != null)
            {
                OnGuildChanged();
            }
        }

        protected void OverlordStateChanged()
        {
            if (OnOverlordStateChanged != null)
            {
                OnOverlordStateChanged();
            }
        }

        /// <summary>
        /// Needs InitPetData to have run, because ActivePetKeys is null before that.
        /// </summary>
        public bool HasAcitvePet
        {
            get { return ActivePetKeys.Count > 0; }
        }
        /// <summary>
        /// 缓存替换的信息
        /// </summary>
		public void AddSlotEquipment(int id, Equipment equipment)
		{
            // Uses Dictionary.Add, so caching a second equipment under the same id throws
            // ArgumentException.
            SlotEquipments.Add(id, equipment);
		}
        /// <summary>
        /// 获取缓存替换的信息 
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
		public Equipment GetSlotEquiment(int id)
		{
            // Take-once lookup: a found entry is removed, so a second call with the same id
            // returns null.
            Equipment result = null;
            if (SlotEquipments.ContainsKey(id))
            {
                result = SlotEquipments[id];
                SlotEquipments.Remove(id);
            }
            return result;
		}
        /// <summary>
        /// 清空
        /// </summary>
		public void ClearSlotEquipment()
		{
            // The first call only creates the dictionary, sized for 8 entries per unlocked
            // occupation. Later calls Recycle every cached Equipment before clearing, so those
            // objects must not be used afterwards.
            if (SlotEquipments == null)
            {
                SlotEquipments =
                    new Dictionary<int, Equipment>(8 *
                                                         GameConfig.UnlockedOccuptionCount);
            }
            else
            {
                foreach (var key in SlotEquipments)
                {
                    key.Value.Recycle();
                }
                SlotEquipments.Clear();
            }
		}

        public bool IsMonthCardActive(MonthCardType type)
        {
            // The index is the enum value minus one, so type 1 reads slot 0. The card is active
            // when the stored time is non-zero and later than
            // GameConst.SwitchUTCTime(DateTime.Now).
            var over = (int)MonthCardTime[(int)type - 1];
            if (over == 0)
            {
                return false;
            }
            return over > GameConst.SwitchUTCTime(DateTime.Now);
        }

        /// <summary>
        /// Creates one RoleData per JSON entry and keeps it both in a list and by occupation. A
        /// second role with the same occupation throws on Dictionary.Add.
        /// </summary>
        protected void InitRoleData(JsonData roleJson)
        {
            RoleDatasWithOccuption = new Dictionary<Occupation, RoleData>(roleJson.Count);
            RolesData = new List<RoleData>(roleJson.Count);

            for (int i = 0; i < roleJson.Count; i++)
            {
                RolesData.Add(new RoleData(roleJson[i], this));
                RoleDatasWithOccuption.Add(RolesData[i].RoleOccupation, RolesData[i]);
            }
        }

        protected void InitShareCombateAttribute()
        {
            // Drops every existing subscriber before taking a new pooled attribute, so listeners
            // must subscribe after this runs.
            OnShareCombatAttributeChange = null;
            ShareCombatAttribute = SingletonObject<CombatAttributePool>.Instance.GetCombatAttribute();
        }

        /// <summary>
        /// Zeroes the shared attribute, adds the title totals back, then notifies listeners.
        /// RefresTitleAttribute calls this at its end.
        /// </summary>
        public void RefreshShareCombatAttribute()
        {
            ShareCombatAttribute.ResetValue(0, 0, 0, 0, 0, 0, 0);
            ShareCombatAttribute.CombineAttribute(TitleCombatAttribute);

            if (OnShareCombatAttributeChange != null)
            {
                OnShareCombatAttributeChange();
            }
        }

        protected void ReincarnationLevelChanged()
        {
            // Derived from ReincarnationLevel, so that field must be set before this is called.
            IsReincarnation = ReincarnationLevel > 0;

            if (OnReincarnationLevelChanged != null)
            {
                OnReincarnationLevelChanged();
            }
        }

        /// <summary>
        /// Each row is [titleId, level]. Ids are recorded in order, and a repeated id throws on
        /// Dictionary.Add. A new TitleCombatAttribute is taken from the pool and filled
        /// immediately.
        /// </summary>
        protected void InitTitlesLevel(JsonData titleData)
        {
            ActiveTitleKeys = new List<int>(titleData.Count);
            ActiveTitlesLevel = new Dictionary<int, ObscuredInt>(titleData.Count);
            ActiveTitlesAttributes = new Dictionary<int, CombatAttribute>(titleData.Count);

            for (int i = 0; i < titleData.Count; i++)
            {
                ActiveTitleKeys.Add((int)titleData[i][0]);
                ActiveTitlesLevel.Add((int)titleData[i][0], (int)titleData[i][1]);
            }

            TitleCombatAttribute = SingletonObject<CombatAttributePool>.Instance.GetCombatAttribute();
            RefresTitleAttribute();
        }

        public virtual void SetMainTitle(int titleId)
        {
            MainTitleId = titleId;
        }

        public bool HasActiveTitle()
        {
            return ActiveTitleKeys.Count > 0;
        }

        /// <summary>
        /// The indexer assigns even for an id missing from ActiveTitleKeys, but
        /// RefresTitleAttribute sums only listed keys, so such a title adds nothing.
        /// </summary>
        public void UpdateTitleLevel(int titleId, int level)
        {
            ActiveTitlesLevel[titleId] = level;
            RefresTitleAttribute();
        }

        /// <summary>
        /// Rebuilds every active title from config and sums them into TitleCombatAttribute, then
        /// passes the result on to ShareCombatAttribute and its listeners.
        /// </summary>
        protected void RefresTitleAttribute()
        {
            TitleCombatAttribute.ResetValue(0, 0, 0, 0, 0, 0, 0);
            for (int i = 0; i < ActiveTitleKeys.Count; i++)
            {
                CombineActiveTitleAttribute(ActiveTitleKeys[i]);
                TitleCombatAttribute.CombineAttribute(ActiveTitlesAttributes[ActiveTitleKeys[i]]);
            }
            RefreshShareCombatAttribute();
        }

        /// <summary>
        /// Starts from the base Attr in ItemTitleConfig and adds AttrAdd multiplied by the level
        /// when the level is above 0, so level 3 adds three times AttrAdd. The temporary
        /// levelAttribute goes back to the pool right away. ActiveTitlesLevel must contain the id.
        /// </summary>
        private void CombineActiveTitleAttribute(int titleId)
        {
            ItemTitleConfig itemTitle = ItemTitleConfig.Get(titleId);
            if (ActiveTitlesAttributes.ContainsKey(titleId))
            {
                ActiveTitlesAttributes[titleId].ResetValue(itemTitle.Attr);
            }
            else
            {
                ActiveTitlesAttributes.Add(titleId, SingletonObject<CombatAttributePool>.Instance.GetCombatAttribute(itemTitle.Attr));
            }

            if (ActiveTitlesLevel[titleId] > 0)
            {
                CombatAttribute levelAttribute = SingletonObject<CombatAttributePool>.Instance.GetCombatAttribute(itemTitle.AttrAdd);
                ActiveTitlesAttributes[titleId].CombineAttribute(levelAttribute * ActiveTitlesLevel[titleId]);
                levelAttribute.Recycle();
            }
        }

        public CombatAttribute GetActiveTitleAttribute(int titleId)
        {
            if (ActiveTitlesAttributes.ContainsKey(titleId))
            {
                return ActiveTitlesAttributes[titleId];
            }

            // An active title whose attributes were never built is built now and added to
            // TitleCombatAttribute. RefreshShareCombatAttribute is not called, so
            // ShareCombatAttribute is not updated here.
            if (ActiveTitleKeys.Contains(titleId))
            {
                Debug.LogError("Title " + titleId + " leave out!");
                CombineActiveTitleAttribute(titleId);
                TitleCombatAttribute.CombineAttribute(ActiveTitlesAttributes[titleId]);

                return ActiveTitlesAttributes[titleId];
            }

            Debug.LogError("Title " + titleId + " is not active!");
            // For an inactive title the caller receives an attribute taken from
            // CombatAttributePool.
            return SingletonObject<CombatAttributePool>.Instance.GetCombatAttribute();
        }

        /// <summary>
        /// Reincarnated players get GameConst.StringReincarnationLevel filled with the
        /// reincarnation count and the level within it. Others get PlayerLevel followed by
        /// GameConst.StringLevel.
        /// </summary>
        public string GetLevelString()
        {
            if (IsReincarnation)
            {
                return string.Format(GameConst.StringReincarnationLevel, ReincarnationLevel, PlayerLevelMute);
            }

            return PlayerLevel + GameConst.StringLevel;
        }

        /// <summary>
        /// For example, 20150 gives ReincarnationLevel 2 and PlayerLevelMute 150. A level of 150
        /// gives 0 and 150, with IsReincarnation false.
        /// </summary>
        protected void InitLevel(int level)
        {
            PlayerLevel = level;
            ReincarnationLevel = (int)PlayerLevel / 10000;
            IsReincarnation = ReincarnationLevel > 0;
            RefreshLevel();
        }

        /// <summary>
        /// Updates only the within-reincarnation part; ReincarnationLevel is not recomputed here.
        /// </summary>
        protected void RefreshLevel()
        {
            PlayerLevelMute = (int) PlayerLevel % 10000;
        }

        public void SetCaptain(Occupation captainOccupation)
        {
            Captain = captainOccupation;

            // Starts at index 1 because a captain already at index 0 needs no move. The captain's
            // role goes to the front and the others keep their order, so [A, B, C] with captain C
            // becomes [C, A, B]. If no role matches, only Captain changes.
            for (int i = 1; i < RolesData.Count; i++)
            {
                if (RolesData[i].RoleOccupation == captainOccupation)
                {
                    RoleData captainRole = RolesData[i];
                    RolesData.RemoveAt(i);
                    RolesData.Insert(0, captainRole);

                    break;
                }
            }
        }

        public virtual void InitTreasure(JsonData treasureData)
        {
            AllActiveTreasure = new Dictionary<int, ObscuredInt>();
            // Groups treasure rows by the occupation that TrumpConfig gives for the id in column
            // 0. Rows for an occupation with no role are dropped. Each list is sized to an even
            // share plus one, so 10 rows and 3 roles give a capacity of 4.
            var allTreasure = new Dictionary<Occupation, List<JsonData>>(RolesData.Count);

            int length = treasureData == null ? 0 :treasureData.Count;
            for (int i = 0; i < RolesData.Count; i++)
            {
                allTreasure.Add(RolesData[i].RoleOccupation, new List<JsonData>(length / RolesData.Count + 1));
            }

            if (treasureData != null)
            {
                for (int i = 0; i < treasureData.Count; i++)
                {
                    var occuption = (Occupation)TrumpConfig.Get((int) treasureData[i][0]).Class;
                    if (allTreasure.ContainsKey(occuption))
                    {
                        allTreasure[occuption].Add(treasureData[i]);
                    }
                }
            }

            // Every role gets its list, which is empty when treasureData is null, and then the
            // resonance refresh runs for all roles.
            for (int i = 0; i < RolesData.Count; i++)
            {
                RolesData[i].InitTreasureLevel(allTreasure[RolesData[i].RoleOccupation]);
            }
            RefresTreasureResonance();
        }

        public void RefresTreasureResonance()
        {
            for (int i = 0; i < RolesData.Count; i++)
            {
                RolesData[i].RefreshResonance();
            }
        }

        /// <summary>
        /// The packed value keeps the frame above 10000 and the avatar below it. 30012 gives avatar
        /// 12 here and frame 3 from GetPlayerFrameId.
        /// </summary>
        public int GetPlayerAvatarId(int AvatarjsonData)
        {
             return AvatarjsonData % 10000;
        }

        public int GetPlayerFrameId(int AvatarjsonData)
        {
            return AvatarjsonData / 10000;
        }

        public int GetPlayerAvatarFrame(int  AvatarFrameData)
        {
            const int FREE_AVATAR_FRAME_VALUE = 110011;

            // Values below 10000 are replaced by FREE_AVATAR_FRAME_VALUE; all others pass through
            // unchanged.
            if (AvatarFrameData < 10000)
            {
                return FREE_AVATAR_FRAME_VALUE;
            }

            return AvatarFrameData;
        }

        /// <summary>
        /// Inserts the star value for a new key, or overwrites it for an existing one.
        /// </summary>
        public void AddActiveTreasure(int key, int star)
        {
            if (!AllActiveTreasure.ContainsKey(key))
            {
                AllActiveTreasure.Add(key, star);
            }
            else
            {
                AllActiveTreasure[key] = star;
            }

        }

        /// <summary>
        /// Clears the guild event subscribers, then reuses or creates GuildSkillData. guildData is
        /// [name, skills, optional id]. Skill keys are numeric strings parsed with int.Parse into
        /// GuildSkillType, so a non-numeric key throws. Null data leaves an empty name and id 0.
        /// IsInGuild is true exactly when the name is non-empty, and no guild event is raised here.
        /// </summary>
        protected void InitGuildData(JsonData guildData)
        {
            OnGuildSkillChanged = null;
            OnGuildChanged = null;

            if (GuildSkillData == null)
            {
                GuildSkillData = new Dictionary<GuildSkillType, ObscuredInt>(GuildSkillConfig.GetDictionary().Count);
            }
            else
            {
                GuildSkillData.Clear();
            }
            

            if (guildData == null)
            {
                GuilDName = string.Empty;
                GuilDId = 0;
            }
            else
            {
                GuilDName = (string) guildData[0];

                if (guildData[1] != null && guildData[1].Count > 0)
                {
                    foreach (var key in guildData[1].Keys)
                    {
                        GuildSkillData.Add((GuildSkillType) int.Parse(key), (int) guildData[1][key]);
                    }
                }

                GuilDId = 0;
                // The id entry is optional; with only two entries GuilDId stays 0.
                if (guildData.Count > 2)
                {
                    GuilDId = (int) guildData[2];
                }
            }

            IsInGuild = !string.IsNullOrEmpty(GuilDName);
        }

        /// <summary>
        /// Null data gives empty collections. Each row is [petId, value], and a repeated petId
        /// throws on Dictionary.Add.
        /// </summary>
        protected virtual void InitPetData(JsonData petJsonData)
        {
            int count = petJsonData == null ?
                        0 :petJsonData.Count;

            ActivePetKeys = new List<int>(count);
            PetData = new Dictionary<int, ObscuredInt>(count);
            for (int i = 0; i < count; i++)
            {
                ActivePetKeys.Add((int)petJsonData[i][0]);
                PetData.Add(ActivePetKeys[i], (int)petJsonData[i][1]);
            }
        }

        public virtual void SetOverlord(bool active)
        {
            IsOverlord = active;
        }

        /// <summary>
        /// Compares UserId only. This overload leaves object.Equals and GetHashCode unchanged, and
        /// a null argument throws NullReferenceException.
        /// </summary>
        public bool Equals(BasePlayerData playerData)
        {
            return UserId == playerData.UserId;
        }
    }
}
