using System;
using Assets.Scripts.Channel;
using Assets.Scripts.General;
using LitJson;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// Sends the account and login requests and hands each reply to its callback.
    /// </summary>
    public class UseJsonData : MonoBehaviourSingleton<UseJsonData>
    {
        /// <summary>
        /// Where the settings are downloaded from when the main source fails.
        /// </summary>
        public static string BackUpResoursePath;

        public void OfficalAccount(string userName, string password, Action<int, JsonData> callback)
        {
            throw new NotImplementedException();
        }

        public void StartRequestServer()
        {
            throw new NotImplementedException();
        }

        public void ChannelAccount(ChannelType channelType, JsonData data, Action<int, JsonData> callback)
        {
            throw new NotImplementedException();
        }

        public void GetSamSungLoginParams(string packageName, Action<string> callback)
        {
            throw new NotImplementedException();
        }
    }
}
