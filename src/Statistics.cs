using UnityEngine;

/// <summary>
/// Reports game events for statistics.
/// </summary>
public static class Statistics
{
    public static void PaySDKEvent()
    {
        Debug.Log("PaySDKEvent");
    }
}
