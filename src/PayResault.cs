using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;
using Assets.Scripts.UI.Tips;
using LitJson;

/// <summary>
/// Asks the server for the result of a paid order; clicks are enabled again when it answers.
/// </summary>
public class PayResault : ServerConnection<PayResault>
{
    private const string StringUnpaid = "订单尚未到账";

    public void CheckPayResault(string orderId)
    {
        Post("payResult", OnPayResault, "order", orderId);
    }

    private void OnPayResault(int code, JsonData data)
    {
        PayControl.CANCLICK = true;
        if (code != 0)
        {
            ErrorCode.ErrorTip(code);
        }
        else if (!(bool)data["paid"])
        {
            MonoBehaviourSingleton<TipControl>.Instance.Tip_One(StringUnpaid, true);
        }
    }
}
