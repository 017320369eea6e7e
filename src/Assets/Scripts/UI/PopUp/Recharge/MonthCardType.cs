namespace Assets.Scripts.UI.PopUp.Recharge
{
    /// <summary>
    /// Month cards in the order of BasePlayerData.MonthCardTime; a card's value is its index + 1.
    /// </summary>
    public enum MonthCardType
    {
        None = 0,
        GodCard = 1,
        PlatinumCard = 2,
        SuperCard = 3
    }
}
