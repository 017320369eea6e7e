using Assets.Scripts.General;
using Assets.Scripts.UI.Tips;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// Error tips shown to the player.
    /// </summary>
    public static class ErrorCode
    {
        public const string TIP_DOWNFILEERROR = "资源下载失败，请检查网络后重试";

        public const string TIP_NETWORKERROR = "网络连接失败，请检查网络设置";

        public const string TIP_LOGINFRAIED = "登录失败，请重试";

        /// <summary>
        /// Leaves the game for the first scene after the channel logs the player out.
        /// </summary>
        public static void OutOfGame()
        {
            SceneManager.LoadSceneAsync(0);
        }

        /// <summary>
        /// Shows the server's error code to the player.
        /// </summary>
        public static void ErrorTip(int code)
        {
            MonoBehaviourSingleton<TipControl>.Instance.Tip_One(string.Format("操作失败，错误码：{0}", code), true);
        }
    }
}
