using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;
using Assets.Scripts.UI.Tips;

namespace Assets.Scripts.Channel
{
    /// <summary>
    /// Channel login helpers.
    /// </summary>
    public static class ChannelControl
    {
        /// <summary>
        /// Shows the login failed tip with the channel's error state.
        /// </summary>
        public static void CheckLoginErrorTip(string state)
        {
            MonoBehaviourSingleton<TipControl>.Instance.Tip_Login(ErrorCode.TIP_LOGINFRAIED + "(" + state + ")");
        }
    }
}
