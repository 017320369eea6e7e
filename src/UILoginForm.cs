using System;
using Assets.Scripts.General;
using LitJson;

/// <summary>
/// Shows the result of an account or channel login.
/// </summary>
public class UILoginForm : MonoBehaviourSingleton<UILoginForm>
{
    public void CheckAccountLogin(int code, JsonData data)
    {
        throw new NotImplementedException();
    }

    public void CheckChannelLogin(int code, JsonData data)
    {
        throw new NotImplementedException();
    }

    public void ShowChannelAccountTip()
    {
        throw new NotImplementedException();
    }
}
