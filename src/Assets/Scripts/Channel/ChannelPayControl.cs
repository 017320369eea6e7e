using System;
using Assets.Scripts.General;
using LitJson;

namespace Assets.Scripts.Channel
{
    /// <summary>
    /// Hands a pay order to the channel's billing.
    /// </summary>
    public class ChannelPayControl : MonoBehaviourSingleton<ChannelPayControl>
    {
        /// <summary>
        /// True when the player pays with a beta pay amount.
        /// </summary>
        public static bool IsBetaPay;

        public void CheckChannelPay(JsonData payJsonData, string payName)
        {
            throw new NotImplementedException();
        }
    }
}
