namespace Assets.Scripts.Tutorial
{
    /// <summary>
    /// A feature that unlocks by level; each value is a SysOpenLvConfig id.
    /// </summary>
    public enum UnlockCheckType
    {
    }
}
