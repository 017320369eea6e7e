namespace Assets.Scripts.Tutorial
{
    /// <summary>
    /// A tutorial section.
    /// </summary>
    public enum TutorialSection
    {
        MasterLeave,
        UpgradeSkill
    }
}
