/*
 * Links the game to the Android activity. Awake stores the current activity in the static jaro,
 * and the rest of the class calls it by method name. Public methods that take one string, such as
 * getDeviceID and paySuccess, carry results into ServerData, the login form and the pay flow.
 * Startup runs Start, StartGame, an optional three-second splash and then CheckNetWork, which
 * Update retries every three seconds while offline. When online, it moves on toward device id
 * handling and the channel login. Payment goes through CheckPayForUseType to a server request or a
 * confirmation form, and static flags hold state across scenes.
 */
using LitJson;
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using System.Security.Cryptography;
using System.Text;
using System.Net;
using Assets.Scripts.UI.PopUp.Set;
using Assets.Scripts.Channel;
using Assets.Scripts.UI.Others.BetaPlayerConfirm;

public class PayControl : Assets.Scripts.General.MonoBehaviourSingleton<PayControl>
{
    /// <summary>
    /// Set by GetExternalFilePath after RefreshExternalFilePath calls the activity; null until
    /// then.
    /// </summary>
    public static string ExternalFilePath;
    /// <summary>
    /// Value parsed by GetSdAvailableSize; 0 until a value has been parsed.
    /// </summary>
    public static long SdCardSize;
    public static AndroidJavaObject jaro;

    /// <summary>
    /// Order id of the purchase in progress; paySuccess accepts only a matching id.
    /// </summary>
    public static string PayOrderID = string.Empty;

    /// <summary>
    /// _checkNetwork marks that the last check found no network, and _checkTime holds when that
    /// check ran, in seconds since the level loaded.
    /// </summary>
    private bool _checkNetwork = false;
    private float _checkTime;
    public static bool CONNECTSERVER_CHECK = false;
    public Dictionary<string, string> TencentLoginParams = new Dictionary<string, string>();
    
    /// <summary>
    /// Set back to true by pay failure, cancel, a mismatched order id and the white-list cancel
    /// action.
    /// </summary>
    public static bool CANCLICK = true;
    public static bool SHOWNOTICE = false;
    [HideInInspector]
    public bool SuccessPop;
    [HideInInspector]
    public string Language;
    public bool ReceiveTencentLoginParams;
    public static UserPayType UserType;

    protected override void Awake()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jaro = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jaro.Call("setCallbackClass", "PayControl");
        // -1 is SleepTimeout.NeverSleep, which keeps the screen on.
        Screen.sleepTimeout = -1;
        // Raises to 100 the number of concurrent HTTP connections .NET allows per host.
        ServicePointManager.DefaultConnectionLimit = 100;
        RefreshExternalFilePath();
    }

    private void Start()
    {
        // Static fields survive scene reloads, so each new instance resets them before starting
        // the login flow.
        SHOWNOTICE = false;
        _checkNetwork = false;
        CONNECTSERVER_CHECK = false;
        CANCLICK = true;
        CheckUrlRoot();
        ServerData.initAccountInfo();
        StartGame();
        // The newest instance survives scene reloads: after rerunning the login start it destroys
        // the other tagged objects (the one kept from before) and is kept alive.
        GameObject[] payControls = GameObject.FindGameObjectsWithTag("PayControl");
        if (payControls.Length > 0)
        {
            foreach (GameObject c in payControls)
            {
                if (c != gameObject)
                {
                    DestroyObject(c);
                }
            }
        }
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        // While offline, CheckNetWork runs again three seconds after the last attempt. Each failed
        // attempt resets _checkTime and shows the network tip again.
        if (_checkNetwork )
        {
            if( Time.timeSinceLevelLoad-_checkTime>=3)
            CheckNetWork();
        }
    }

    private void CheckUrlRoot()
    {
        UrlData.urlRoot = UrlData.UrlWarrior;
    }

    private void StartGame()
    {
        // An account switch skips the splash and goes straight to the network check.
        if (!ServerData.isSwiticAccount)
        {
            switch(ServerData.channelType)
            {
                case ChannelType.Samsung:
                case ChannelType.UC:
                case ChannelType.Qihu360:
                case ChannelType.TencentYybao:
                case ChannelType.TT:
                case ChannelType.QK:
                case ChannelType.Huawei:
                case ChannelType.Oppo:
                case ChannelType.Dangle:
                case ChannelType.Mi:
                case ChannelType.Baidu:
                case ChannelType.Nubiya:
                case ChannelType.Vivo:
                case ChannelType.Meizu:
                    // These channel types keep the splash for three seconds before hiding it;
                    // every other type hides it at once.
                    Invoke("HideSplash", 3f);
                    break;
                default:
                    HideSplash();
                    break;
            }
        }
        else
        {
            CheckNetWork();
        }
    }

    private void HideSplash()
    {
        // The network check starts only after the activity has been told to hide the splash.
        jaro.Call("onHideSplash");
        CheckNetWork();
    }

    /// <summary>
    /// A saved language wins. Otherwise any Chinese system language gives CN and every other gives
    /// EN, and the choice is saved so later runs reuse it.
    /// </summary>
    private void SetLanguage()
    {
        Language = PlayerPrefs.GetString("Language");
        if (!string.IsNullOrEmpty(Language))
        {
            return;
        }
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.Chinese:
                Language = "CN";
                break;
            case SystemLanguage.English:
                Language = "EN";
                break;
            default:
                Language = "EN";
                break;
        }
        PlayerPrefs.SetString("Language", Language);
    }

    private void CheckNetWork()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            _checkNetwork = true;
            _checkTime = Time.timeSinceLevelLoad;
            Assets.Scripts.General.MonoBehaviourSingleton<Assets.Scripts.UI.Tips.TipControl>.Instance.Tip_Login(ErrorCode.TIP_NETWORKERROR);
        }
        else
        {
            _checkNetwork = false;
            // When online, the activity's GetPhoneDevice is called, and clearing _checkNetwork
            // stops the retries from Update.
            jaro.Call("GetPhoneDevice");
        }
    }

    public void RestartApplication()
    {
        jaro.Call("RestartApplication");
    }

    /// <summary>
    /// An empty id is replaced by the last 15 characters of deviceUniqueIdentifier, or by the whole
    /// identifier padded with random digits to 15, so a 10-character identifier gets 5 digits
    /// appended. Random.Range with int bounds excludes the upper one, so each digit is 0 to 8. If
    /// reading the identifier throws, the id becomes 15 random digits. The result is passed as both
    /// device values.
    /// </summary>
    public void getDeviceID(string id)
    {
        string phoneId = id;
        if (string.IsNullOrEmpty(phoneId))
        {
            try
            {
                string uid = SystemInfo.deviceUniqueIdentifier;
                if (uid.Length >= 15)
                {
                    phoneId = uid.Substring(uid.Length - 15, 15);
                }
                else
                {
                    phoneId = uid;
                    for (int i = 0; i < 15 - uid.Length; i++)
                    {
                        phoneId += UnityEngine.Random.Range(0, 9).ToString();
                    }
                }
            }
            catch (Exception)
            {
                for (int i = 0; i < 15; i++)
                {
                    phoneId += UnityEngine.Random.Range(0, 9).ToString();
                }
            }
        }
        ServerData.UpdateDeviceData(phoneId, phoneId);
        StartAccountLogin();
    }

    /// <summary>
    /// The listed SDK channel types call ChannelLogin, and two call IsLogin instead. The
    /// account-based types log in with the saved name and password when a name is saved and
    /// AccountHava is true; otherwise they record that there is no account and call
    /// StartRequestServer. Unlisted types do nothing.
    /// </summary>
    private void StartAccountLogin()
    {
        switch (ServerData.channelType)
        {
            case ChannelType.Samsung:
            case ChannelType.UC:
            case ChannelType.Qihu360:
            case ChannelType.TencentYybao:
            case ChannelType.TT:
            case ChannelType.Huawei:
            case ChannelType.Oppo:
            case ChannelType.Dangle:
            case ChannelType.Mi:
            case ChannelType.Nubiya:
            case ChannelType.Vivo:
            case ChannelType.Meizu:
                jaro.Call("ChannelLogin");
                break;
            case ChannelType.QK:
            case ChannelType.Baidu:
                jaro.Call("IsLogin");
                break;
            case ChannelType.None:
            case ChannelType.Other1:
            case ChannelType.ChannelCt:
            case ChannelType.Ztezx:
                if (!string.IsNullOrEmpty(ServerData.UseName) && ServerData.AccountHava)
                {
                    ServerData.UpdateAccountHave(true);
                    ServerData.FIRST_LOGIN = false;
                    CONNECTSERVER_CHECK = true;
                    UseJsonData.Instance.OfficalAccount(ServerData.UseName, ServerData.UsePassWord, Assets.Scripts.General.MonoBehaviourSingleton<UILoginForm>.Instance.CheckAccountLogin);
                }
                else
                {
                    ServerData.UpdateAccountHave(false);
                    UseJsonData.Instance.StartRequestServer();
                }
                break;
        }
    }

    /// <summary>
    /// FIRST_LOGIN is set first. The channel's JSON login data is then parsed and passed with the
    /// channel type to ChannelAccount, with UILoginForm.CheckChannelLogin as the callback. Invalid
    /// JSON makes JsonMapper.ToObject throw before anything is sent.
    /// </summary>
    public void ChannelAccountLogin(string channelData)
    {
        ServerData.FIRST_LOGIN = true;
        JsonData data = JsonMapper.ToObject(channelData);
        UseJsonData.Instance.ChannelAccount(ServerData.channelType, data, Assets.Scripts.General.MonoBehaviourSingleton<UILoginForm>.Instance.CheckChannelLogin);
    }

    /// <summary>
    /// 检测渠道登录
    /// </summary>
    public void CheckLogin(string state)
    {
        // The channel account tip shows on every call; an error tip is added only for a non-empty
        // state.
        Assets.Scripts.General.MonoBehaviourSingleton<UILoginForm>.Instance.ShowChannelAccountTip();
        if (!string.IsNullOrEmpty(state)) ChannelControl.CheckLoginErrorTip(state);
    }

    /// <summary>
    /// The listed channel types restart the SDK login; the one case with an empty body, and any
    /// unlisted type, do nothing.
    /// </summary>
    public void RefreshChannelLogin()
    {
        switch (ServerData.channelType)
        {
            case ChannelType.Samsung:
            case ChannelType.UC:
            case ChannelType.Qihu360:
            case ChannelType.TT:
            case ChannelType.QK:
            case ChannelType.Huawei:
            case ChannelType.Oppo:
            case ChannelType.Dangle:
            case ChannelType.Mi:
            case ChannelType.Baidu:
            case ChannelType.Nubiya:
            case ChannelType.Vivo:
            case ChannelType.Meizu:
                jaro.Call("ChannelLogin");
                break;
            case ChannelType.TencentYybao:
                break;
        }
    }
    
    /// <summary>
    /// Only one channel type passes the platform string to ChannelPlatLogin; for the others this
    /// does nothing.
    /// </summary>
    public void ReChannelLogin(string plat)
    {
        switch (ServerData.channelType)
        {
            case ChannelType.TencentYybao:
                jaro.Call("ChannelPlatLogin", plat);
                break;
        }
    }

    /// <summary>
    /// Throws if any of the five keys is missing, leaving the previous params and the flag
    /// unchanged.
    /// </summary>
    public void TencentParams(string loginData)
    {
        JsonData loginParams = JsonMapper.ToObject(loginData);
        string platform = loginParams["platform"].ToString();
        string openid = loginParams["openid"].ToString();
        string openkey = loginParams["openkey"].ToString();
        string pf = loginParams["pf"].ToString();
        string pfkey = loginParams["pfkey"].ToString();
        // Clear runs before the adds, so a repeated call replaces the entries instead of throwing
        // on duplicate keys.
        TencentLoginParams.Clear();
        TencentLoginParams.Add("platform", platform);
        TencentLoginParams.Add("openid", openid);
        TencentLoginParams.Add("openkey", openkey);
        TencentLoginParams.Add("pf", pf);
        TencentLoginParams.Add("pfkey", pfkey);
        ReceiveTencentLoginParams = true;
    }

    public void RefreshSdCardSize()
    {
        jaro.Call("getSdAvailableSize");
    }

    public void GetSdAvailableSize(string size)
    {
        // long.Parse throws on text that is not a whole number, which leaves the previous size in
        // place.
        SdCardSize = long.Parse(size);
    }

    public void RefreshExternalFilePath()
    {
        jaro.Call("GetExternalFilePath");
    }

    public void GetExternalFilePath(string path)
    {
        ExternalFilePath = path;
    }

    public void LogoutOfGame(string value)
    {
        // The argument is not read.
        ErrorCode.OutOfGame();
    }

    public void TencentLogout()
    {
        jaro.Call("letUserLogout");
    }

    public void GetSamSungSign(string packageName)
    {
        // The server's response goes to the callback below.
        UseJsonData.Instance.GetSamSungLoginParams(packageName, OnSamSungLoginBack);
    }

    /// <summary>
    /// The ret value is sent to the activity before err is checked, so an error code is only
    /// logged. Invalid JSON or a missing ret shows the login-failed tip instead.
    /// </summary>
    public void OnSamSungLoginBack(string str)
    {
        try
        {
            JsonData response = JsonMapper.ToObject(str);
            string login_params = response["ret"].ToString();
            jaro.Call("SamSungBeginLogin", login_params);
            if (response.Keys.Contains("err"))
            {
                int err = (int)response["err"];
                Debug.LogError(" OnSamSungLoginBack Error: " + err);
            }
        }
        catch (Exception)
        {
            Assets.Scripts.General.MonoBehaviourSingleton<Assets.Scripts.UI.Tips.TipControl>.Instance.Tip_Login(ErrorCode.TIP_LOGINFRAIED);
        }
    }

    public void CopyTextToClipboard(string text, string tipString)
    {
        jaro.Call("copyTextToClipboard", text, tipString);
    }

    public void GetPastTextFromClpboard()
    {
        jaro.Call("pastTextFromClipboard");
    }

    /// <summary>
    /// Pasted text is passed on as a code only when GetForm returns a UISetForm; otherwise it is
    /// dropped.
    /// </summary>
    public void GetPastText(string text)
    {
        UISetForm setForm = Assets.Scripts.General.MonoBehaviourSingleton<Assets.Scripts.UI.UIManager>.Instance.GetForm(Assets.Scripts.UI.UIFormId.UISetForm) as UISetForm;
        if (setForm != null)
        {
            setForm.InputCdKey(text);
        }
    }

    /// <summary>
    /// Only an order id that matches PayOrderID counts as success and goes on to the statistics and
    /// the result check. Any other id is logged and clicks are allowed again.
    /// </summary>
    public void paySuccess(string orderId)
    {
        if (orderId.Equals(PayOrderID))
        {
            Statistics.PaySDKEvent();
            Assets.Scripts.General.MonoBehaviourSingleton<PayResault>.Instance.CheckPayResault(orderId);
        }
        else
        {
            Debug.LogError(" OrderID : " + orderId + " PayOrderId : " + PayOrderID);
            CANCLICK = true;
        }
    }

    public void payFailed(string orderId)
    {
        CANCLICK = true;
    }

    public void payCancel(string orderId)
    {
        CANCLICK = true;
    }

    public void GoToPay(JsonData payJsonData, string payName)
    {
        Assets.Scripts.General.MonoBehaviourSingleton<Assets.Scripts.Channel.ChannelPayControl>.Instance.CheckChannelPay(payJsonData, payName);
    }

    /// <summary>
    /// betaPay is read once, sets ChannelPayControl.IsBetaPay, and is used in both branches.
    /// White-list users confirm through a form: confirming requests the payment, and cancelling
    /// re-enables clicks. Other users request directly, unless a positive betaPay first sends them
    /// to the beta confirmation form with the type, level, price and callback.
    /// </summary>
    public void CheckPayForUseType(PayType type, int payLevel, System.Action<int, JsonData> back, string tipString, int priceAmount = 0)
    {
        int betaPay = Assets.Scripts.General.MonoBehaviourSingleton<DataManager>.Instance.PlayerData.CheckBetaPayAmount();
        ChannelPayControl.IsBetaPay = betaPay > 0;
        switch (UserType)
        {
            case UserPayType.WightList:
                Assets.Scripts.General.MonoBehaviourSingleton<Assets.Scripts.UI.UIManager>.Instance.ShowForm(Assets.Scripts.UI.UIFormId.PayForWhiteAcocunt, new object[]{
                tipString,
                    (System.Action)(() =>
                    {
                        ConnectServer.Instance.GetPayPay((int)type, payLevel, betaPay, back);
                    }),
                    (System.Action)(() =>
                    {
                        PayControl.CANCLICK = true;
                    }),

                });
                break;
            default:
                if (ChannelPayControl.IsBetaPay)
                {
                    Assets.Scripts.General.MonoBehaviourSingleton<Assets.Scripts.UI.UIManager>.Instance.ShowForm(Assets.Scripts.UI.UIFormId.UIBetaPlayerConfirm,
                        new object[] { type, payLevel, priceAmount, back });
                }
                else
                    ConnectServer.Instance.GetPayPay((int)type, payLevel, betaPay, back);
                break;
        }
    }

    #region APP签名获取
    private AndroidJavaObject packageManager;

    /// <summary>
    /// jaro and packageManager are fetched when missing, so this does not depend on Awake having
    /// set jaro.
    /// </summary>
    public string GetSignAtures()
    {
        if (jaro == null)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jaro = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }

        if (packageManager == null)
        {
            packageManager = jaro.Call<AndroidJavaObject>("getPackageManager");
        }

        // The GET_SIGNATURES flag is read from the PackageManager object at run time.
        int GET_SIGNATURES = packageManager.GetStatic<int>("GET_SIGNATURES"); 
        string packageName = Application.identifier;
        AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, GET_SIGNATURES);

        AndroidJavaObject[] signatures = packageInfo.Get<AndroidJavaObject[]>("signatures");
        // Only the first signature is hashed; with no signature bytes the result is an empty
        // string.
        byte[] sign = (signatures != null && signatures.Length > 0) ? signatures[0].Call<byte[]>("toByteArray") : null;
        if (sign != null && sign.Length > 0)
        {
            return Md5Sum(sign);
        }
        return string.Empty;
    }
    /// <summary>
    /// 返回16进制小写的MD5
    /// </summary>
    private string Md5Sum(byte[] input)
    {
        MD5 md5 = MD5.Create();
        byte[] hash = md5.ComputeHash(input);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            // "x2" gives two lowercase hex digits per byte, so the 16-byte hash becomes 32
            // characters.
            sb.Append(hash[i].ToString("x2"));
        }
        return sb.ToString();
    }
    #endregion

}
