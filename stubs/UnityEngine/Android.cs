// Stand-in for the Android activity, its channel SDKs and billing behind AndroidJavaClass/AndroidJavaObject.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class AndroidJavaObject : IDisposable
{
    public AndroidJavaObject(string className, params object[] args) { }

    public void Call(string methodName, params object[] args) => AndroidHost.Answer(methodName, args);

    public ReturnType Call<ReturnType>(string methodName, params object[] args) => AndroidHost.Answer(methodName, args) is ReturnType r ? r : default(ReturnType);

    public FieldType Get<FieldType>(string fieldName) => AndroidHost.Answer(fieldName, new object[0]) is FieldType r ? r : default(FieldType);

    public FieldType GetStatic<FieldType>(string fieldName) => Get<FieldType>(fieldName);

    public void Dispose() { }
}

public class AndroidJavaClass : AndroidJavaObject
{
    public AndroidJavaClass(string className) : base(className) { }
}

/// <summary>
/// Stand-in only: what the device answers. Answers come back as UnitySendMessage does, by method name
/// on the object named in setCallbackClass, on the next EngineLoop.Step. Billing never reports a payment.
/// </summary>
public static class AndroidHost
{
    public static string DeviceId;
    public static string ExternalFilePath;
    public static long SdAvailableSize;
    /// <summary>The channel SDK's login JSON; null makes a login answer CheckLogin(ChannelLoginError).</summary>
    public static string ChannelLoginResult;
    public static string ChannelLoginError;
    public static string ClipboardText;
    public static byte[] SigningCertificate;
    /// <summary>How billing answers a call whose name holds "pay" (order id first): "payFailed" or "payCancel".</summary>
    public static string PayAnswer;
    /// <summary>The object named by setCallbackClass.</summary>
    public static string CallbackClass;
    /// <summary>Every call made, as "method(arg, ...)".</summary>
    public static readonly List<string> Calls = new List<string>();

    private static readonly List<KeyValuePair<string, string>> _pending = new List<KeyValuePair<string, string>>();

    static AndroidHost() => Reset();

    /// <summary>The activity calls the callback object's method with one string, on the next Step.</summary>
    public static void SendMessage(string methodName, string value) => _pending.Add(new KeyValuePair<string, string>(methodName, value));

    /// <summary>A test's own word that the order was paid: billing then answers paySuccess.</summary>
    public static void ReportPaySuccess(string orderId) => SendMessage("paySuccess", orderId);

    internal static object Answer(string method, object[] args)
    {
        Calls.Add(method + "(" + string.Join(", ", args) + ")");
        string first = args.Length > 0 ? Convert.ToString(args[0]) : string.Empty;
        switch (method)
        {
            case "setCallbackClass": CallbackClass = first; break;
            case "GetPhoneDevice": SendMessage("getDeviceID", DeviceId); break;
            case "GetExternalFilePath": SendMessage("GetExternalFilePath", ExternalFilePath); break;
            case "getSdAvailableSize": SendMessage("GetSdAvailableSize", SdAvailableSize.ToString()); break;
            case "copyTextToClipboard": ClipboardText = first; break;
            case "pastTextFromClipboard": SendMessage("GetPastText", ClipboardText); break;
            case "ChannelLogin":
            case "IsLogin":
            case "ChannelPlatLogin":
            case "SamSungBeginLogin":
                if (ChannelLoginResult == null) SendMessage("CheckLogin", ChannelLoginError);
                else SendMessage("ChannelAccountLogin", ChannelLoginResult);
                break;
            case "currentActivity":
            case "getPackageManager":
            case "getPackageInfo":
                return new AndroidJavaObject(method);
            case "GET_SIGNATURES": return 64;
            case "signatures": return SigningCertificate == null || SigningCertificate.Length == 0 ? new AndroidJavaObject[0] : new[] { new AndroidJavaObject(method) };
            case "toByteArray": return SigningCertificate;
            default:
                if (method.IndexOf("pay", StringComparison.OrdinalIgnoreCase) >= 0) SendMessage(PayAnswer == "payCancel" ? "payCancel" : "payFailed", first);
                break;
        }
        return null;
    }

    internal static void Deliver()
    {
        KeyValuePair<string, string>[] pending = _pending.ToArray();
        _pending.Clear();
        foreach (KeyValuePair<string, string> message in pending)
        {
            GameObject target = CallbackClass == null ? null : GameObject.Find(CallbackClass);
            if (target == null)
            {
                Debug.LogWarning("UnitySendMessage: no object named " + CallbackClass + " for " + message.Key);
                continue;
            }
            foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
            {
                System.Reflection.MethodInfo m = EngineLoop.Find(mb.GetType(), message.Key, new[] { typeof(string) });
                if (m != null) EngineLoop.Call(mb, m, new object[] { message.Value });
            }
        }
    }

    internal static void Reset()
    {
        DeviceId = string.Empty;
        ExternalFilePath = "/sdcard/Android/data/app/files";
        SdAvailableSize = 4L * 1024 * 1024 * 1024;
        ChannelLoginResult = "{\"uid\":\"channel_user\",\"token\":\"channel_token\"}";
        ChannelLoginError = string.Empty;
        ClipboardText = string.Empty;
        SigningCertificate = new byte[] { 0x30, 0x82, 0x01, 0x0a };
        PayAnswer = "payFailed";
        CallbackClass = null;
        Calls.Clear();
        _pending.Clear();
    }
}
