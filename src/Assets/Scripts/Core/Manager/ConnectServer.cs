/*
 * Each method posts one named request through the base class's Post, handing on the caller's
 * callback unchanged and any parameters after it as alternating name and value strings. Numeric
 * ids and levels are turned to text with ToString first, so every field goes out as a string, and
 * no method here reads or keeps the reply itself.
 */
using System;
using LitJson;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// Sends the game's requests to the server and hands each reply to its callback as (code, data).
    /// </summary>
    public class ConnectServer : ServerConnection<ConnectServer>
    {
        public void GetServerBoard(Action<int, JsonData> callback)
        {
            Post("board", callback);
        }

        public void GetServerDay(Action<int, JsonData> callback)
        {
            Post("day", callback);
        }

        public void GetGodProgress(Action<int, JsonData> callback)
        {
            Post("progress", callback);
        }

        public void GetTowerInfo(Action<int, JsonData> callback)
        {
            Post("tower", callback);
        }

        public void GetGuildInFo(Action<int, JsonData> callback)
        {
            Post("guild", callback);
        }

        public void GetGuildList(Action<int, JsonData> callback)
        {
            Post("guilds", callback);
        }

        public void GetShopEquip(Action<int, JsonData> callback)
        {
            Post("shop", callback);
        }

        public void GetOtherUsetData(int playerId, Action<int, JsonData> callback)
        {
            Post("user", callback, "id", playerId.ToString());
        }

        public void GetRoleSkillUp(int roleId, int skillId, Action<int, JsonData> callback)
        {
            Post("skillUp", callback, "role", roleId.ToString(), "skill", skillId.ToString());
        }

        public void GetRoleSkillUpAll(int roleId, Action<int, JsonData> callback)
        {
            Post("skillUpAll", callback, "role", roleId.ToString());
        }

        /// <summary>
        /// ids arrives already joined into one string and is sent as is; this method neither builds
        /// nor checks its format.
        /// </summary>
        public void GetPetDecompose(string ids, Action<int, JsonData> callback)
        {
            Post("petDecompose", callback, "ids", ids);
        }

        public void GetTrumpDecompose(string ids, Action<int, JsonData> callback)
        {
            Post("trumpDecompose", callback, "ids", ids);
        }

        /// <summary>
        /// The three numbers go out as the fields type, level and beta, in that order.
        /// </summary>
        public void GetPayPay(int payType, int payLevel, int betaPay, Action<int, JsonData> callback)
        {
            Post("pay", callback, "type", payType.ToString(), "level", payLevel.ToString(), "beta", betaPay.ToString());
        }
    }
}
