namespace Assets.Scripts.Core.Guild
{
    /// <summary>
    /// A guild skill; the values are GuildSkillConfig ids.
    /// </summary>
    public enum GuildSkillType
    {
    }
}
