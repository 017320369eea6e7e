using Assets.Scripts.Core.Player;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;

namespace Assets.Scripts.Core.Data
{
    /// <summary>
    /// Another player's data, read from the server's answer when inspecting that player.
    /// </summary>
    public class EnemyPlayerData : BasePlayerData
    {
        /// <summary>
        /// The answer has the keys of another player (PlayerServerData's layout); no month card
        /// of theirs is known, so none counts as bought.
        /// </summary>
        public void Load(int index, JsonData data)
        {
            JsonData user = data["u"];
            InitLevel((int)user[0]);
            PlayerName = (string)user[1];
            PlayerVip = (int)user[2];
            ServerCombatPower = long.Parse(user[3].ToJson());
            PlayerAvatarFrame = GetPlayerAvatarFrame((int)user[4]);
            PlayerAvatarId = GetPlayerAvatarId(PlayerAvatarFrame);
            PlayerFrameId = GetPlayerFrameId(PlayerAvatarFrame);
            UserId = (int)user[5];
            Appellation = (string)user[6];
            MonthCardTime = new ObscuredInt[3];

            InitShareCombateAttribute();
            InitRoleData(data["r"]);
            SetCaptain((Occupation)(int)data["c"]);
            InitTitlesLevel(data["t"]);
            SetMainTitle((int)data["h"]);
            InitGuildData(data.Keys.Contains("g") ? data["g"] : null);
            InitPetData(data["p"]);
            EquipedPetId = (int)data["e"];
            InitTreasure(data["s"]);
            SetOverlord((bool)data["o"]);
            ClearSlotEquipment();
        }
    }
}
