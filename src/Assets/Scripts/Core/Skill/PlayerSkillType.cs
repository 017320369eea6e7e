namespace Assets.Scripts.Core.Skill
{
    /// <summary>
    /// Skill ids; the last two digits are the skill's particle slot.
    /// </summary>
    public enum PlayerSkillType
    {
        CrusaderAttack1 = 401,
        CrusaderAttack2 = 402,
        CrusaderAttack3 = 403,
        CrusaderSheildBash = 404,
        CrusaderThunderClap = 405,
        CrusaderSheildWall = 406,
        CrusaderDivineBlessing = 407,
        CrusaderDivineStorm = 408
    }
}
