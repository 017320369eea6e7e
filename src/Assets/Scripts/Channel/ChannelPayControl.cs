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

        /// <summary>
        /// Keeps the order's id as the current order and asks billing to pay it.
        /// </summary>
        public void CheckChannelPay(JsonData payJsonData, string payName)
        {
            PayControl.PayOrderID = (string)payJsonData["order"];
            PayControl.jaro.Call("pay", PayControl.PayOrderID, payName);
        }
    }
}
