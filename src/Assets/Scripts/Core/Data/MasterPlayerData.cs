using Assets.Scripts.Core.Player;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;

namespace Assets.Scripts.Core.Data
{
    /// <summary>
    /// The mentor's data, built locally for one occupation.
    /// </summary>
    public class MasterPlayerData : BasePlayerData
    {
        private const int MasterLevel = 40;

        private const string MasterName = "导师";

        /// <summary>
        /// The one role, of the occupation given, with every skill at level 1.
        /// </summary>
        private const string RoleJson = "[{{\"i\":0,\"o\":{0},\"y\":[1,1,1,1,1],\"w\":0,\"k\":0,\"a\":[],\"s\":[]}}]";

        /// <summary>
        /// No titles, guild, pets, treasures or month cards.
        /// </summary>
        public void Load(Occupation occupation)
        {
            InitLevel(MasterLevel);
            PlayerName = MasterName;
            Appellation = string.Empty;
            MonthCardTime = new ObscuredInt[3];
            InitShareCombateAttribute();
            InitRoleData(JsonMapper.ToObject(string.Format(RoleJson, (int)occupation)));
            InitTitlesLevel(JsonMapper.ToObject("[]"));
            InitGuildData(null);
            InitPetData(null);
            InitTreasure(null);
            ClearSlotEquipment();
        }
    }
}
