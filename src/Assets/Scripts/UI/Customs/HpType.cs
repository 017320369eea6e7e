namespace Assets.Scripts.UI.Customs
{
    /// <summary>
    /// Finity: a given number of hp layers; Infinity: one layer per colour.
    /// </summary>
    public enum HpType
    {
        Finity,
        Infinity
    }
}
