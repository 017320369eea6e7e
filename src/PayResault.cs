using System;
using Assets.Scripts.General;

/// <summary>
/// Asks the server for the result of a paid order.
/// </summary>
public class PayResault : MonoBehaviourSingleton<PayResault>
{
    public void CheckPayResault(string orderId)
    {
        throw new NotImplementedException();
    }
}
