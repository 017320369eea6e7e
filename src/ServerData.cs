using Assets.Scripts.Channel;
using UnityEngine;

/// <summary>
/// The account and device this client logs in with, kept in PlayerPrefs.
/// </summary>
public static class ServerData
{
    public static ChannelType channelType;
    public static bool isSwiticAccount;

    public static string UseName;
    public static string UsePassWord;
    public static bool AccountHava;
    public static bool FIRST_LOGIN;

    public static void initAccountInfo()
    {
        UseName = PlayerPrefs.GetString("UseName");
        UsePassWord = PlayerPrefs.GetString("UsePassWord");
        AccountHava = PlayerPrefs.GetInt("AccountHava") == 1;
    }

    public static void UpdateDeviceData(string deviceId, string deviceId2)
    {
        PlayerPrefs.SetString("DeviceId", deviceId);
        PlayerPrefs.SetString("DeviceId2", deviceId2);
    }

    /// <summary>
    /// Saves the account's name and password and whether it is kept.
    /// </summary>
    public static void UpdateAccountHave(bool have)
    {
        AccountHava = have;
        PlayerPrefs.SetInt("AccountHava", have ? 1 : 0);
        PlayerPrefs.SetString("UseName", UseName);
        PlayerPrefs.SetString("UsePassWord", UsePassWord);
    }
}
