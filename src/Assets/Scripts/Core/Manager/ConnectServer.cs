using System;
using Assets.Scripts.General;
using LitJson;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// Sends the game's requests to the server and hands each reply to its callback as (code, data).
    /// </summary>
    public class ConnectServer : MonoBehaviourSingleton<ConnectServer>
    {
        public void GetServerBoard(Action<int, JsonData> callback)
        {
            throw new NotImplementedException();
        }

        public void GetServerDay(Action<int, JsonData> callback)
        {
            throw new NotImplementedException();
        }

        public void GetGodProgress(Action<int, JsonData> callback)
        {
            throw new NotImplementedException();
        }

        public void GetTowerInfo(Action<int, JsonData> callback)
        {
            throw new NotImplementedException();
        }

        public void GetGuildInFo(Action<int, JsonData> callback)
        {
            throw new NotImplementedException();
        }

        public void GetGuildList(Action<int, JsonData> callback)
        {
            throw new NotImplementedException();
        }

        public void GetShopEquip(Action<int, JsonData> callback)
        {
            throw new NotImplementedException();
        }

        public void GetOtherUsetData(int playerId, Action<int, JsonData> callback)
        {
            throw new NotImplementedException();
        }

        public void GetRoleSkillUp(int roleId, int skillId, Action<int, JsonData> callback)
        {
            throw new NotImplementedException();
        }

        public void GetRoleSkillUpAll(int roleId, Action<int, JsonData> callback)
        {
            throw new NotImplementedException();
        }

        public void GetPetDecompose(string ids, Action<int, JsonData> callback)
        {
            throw new NotImplementedException();
        }

        public void GetTrumpDecompose(string ids, Action<int, JsonData> callback)
        {
            throw new NotImplementedException();
        }

        public void GetPayPay(int payType, int payLevel, int betaPay, Action<int, JsonData> callback)
        {
            throw new NotImplementedException();
        }
    }
}
