namespace Assets.Scripts.UI.RedDotTip
{
    /// <summary>
    /// Kinds of red dot; None marks a button without one.
    /// </summary>
    public enum RedDotType
    {
        None,
        SkillRed,
        StrengthRed
    }
}
