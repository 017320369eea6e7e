using Assets.Scripts.Channel;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;
using Assets.Scripts.UI.Tips;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the result of an account or channel login.
/// </summary>
public class UILoginForm : MonoBehaviourSingleton<UILoginForm>
{
    private const string StringAccount = "账号：{0}";
    private const string StringChannelAccount = "请登录渠道账号";

    [SerializeField]
    private Text _stateText;

    /// <summary>
    /// A logged-in account is kept for the next start.
    /// </summary>
    public void CheckAccountLogin(int code, JsonData data)
    {
        if (Login(code, data))
        {
            ServerData.UpdateAccountHave(true);
        }
    }

    public void CheckChannelLogin(int code, JsonData data)
    {
        Login(code, data);
    }

    public void ShowChannelAccountTip()
    {
        _stateText.text = StringChannelAccount;
    }

    /// <summary>
    /// An error shows the login failed tip; otherwise the reply's pay type and player data are
    /// taken and the account is shown.
    /// </summary>
    private bool Login(int code, JsonData data)
    {
        if (code != 0)
        {
            MonoBehaviourSingleton<TipControl>.Instance.Tip_Login(ErrorCode.TIP_LOGINFRAIED);
            return false;
        }
        PayControl.UserType = (UserPayType)(int)data["payType"];
        MonoBehaviourSingleton<DataManager>.Instance.LoadData(data["player"]);
        _stateText.text = string.Format(StringAccount, data["name"]);
        return true;
    }
}
