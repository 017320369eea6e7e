using System;
using Assets.Scripts.Channel;

/// <summary>
/// The account and device this client logs in with.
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
        throw new NotImplementedException();
    }

    public static void UpdateDeviceData(string deviceId, string deviceId2)
    {
        throw new NotImplementedException();
    }

    public static void UpdateAccountHave(bool have)
    {
        throw new NotImplementedException();
    }
}
