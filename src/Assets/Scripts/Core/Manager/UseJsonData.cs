using System;
using Assets.Scripts.Channel;
using Assets.Scripts.General;
using LitJson;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// Sends the account and login requests and hands each reply to its callback.
    /// </summary>
    public class UseJsonData : ServerConnection<UseJsonData>
    {
        /// <summary>
        /// Where the settings are downloaded from when the main source fails, read from the
        /// GAME_SETTINGS_BACKUP_URL environment variable.
        /// </summary>
        public static string BackUpResoursePath
        {
            get { return Environment.GetEnvironmentVariable("GAME_SETTINGS_BACKUP_URL"); }
        }

        public void OfficalAccount(string userName, string password, Action<int, JsonData> callback)
        {
            Post("login", callback, "name", userName, "password", password);
        }

        /// <summary>
        /// Asks for a new account; ServerData keeps its name and password, and the reply goes on
        /// to UILoginForm as a login does.
        /// </summary>
        public void StartRequestServer()
        {
            Post("newAccount", OnNewAccountBack);
        }

        private void OnNewAccountBack(int code, JsonData data)
        {
            if (code == 0)
            {
                ServerData.UseName = (string)data["name"];
                ServerData.UsePassWord = (string)data["password"];
            }
            MonoBehaviourSingleton<UILoginForm>.Instance.CheckAccountLogin(code, data);
        }

        public void ChannelAccount(ChannelType channelType, JsonData data, Action<int, JsonData> callback)
        {
            Post("channelAccount", callback, "channel", ((int)channelType).ToString(), "data", data.ToJson());
        }

        /// <summary>
        /// Hands the reply's data as JSON text, or null when the request failed.
        /// </summary>
        public void GetSamSungLoginParams(string packageName, Action<string> callback)
        {
            Post("samsung", (code, data) => callback(code == 0 ? data.ToJson() : null), "package", packageName);
        }
    }
}
