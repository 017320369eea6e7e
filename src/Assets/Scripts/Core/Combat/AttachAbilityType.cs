/*
 * Numbers treasure skill abilities: stat entries share AttributeType's values, 8 and 9 mark revive
 * and invincibility, and skill evolutions put the occupation in the hundreds and the skill number
 * in the ones, with 6 meaning all five skills.
 */
namespace Assets.Scripts.Core.Combat
{
    /// <summary>
    /// What a treasure skill adds: a stat, revive, invincibility or a skill evolution.
    /// </summary>
    public enum AttachAbilityType
    {
        /// <summary>
        /// Cast from AttributeType, so a config id read as either enum names the same stat.
        /// </summary>
        Attack = (int)AttributeType.Attack,
        Defence = (int)AttributeType.Defence,
        Hp = (int)AttributeType.Hp,
        CriticalDefence = (int)AttributeType.CriticalDefence,
        Agi = (int)AttributeType.Agi,
        Dex = (int)AttributeType.Dex,
        Critical = (int)AttributeType.Critical,
        Revive = 8,
        Invincible = 9,
        /// <summary>
        /// E.g. 203 is the wizard's third skill evolution.
        /// </summary>
        WarriorSkillOneEvo = 101,
        WarriorSkillTwoEvo = 102,
        WarriorSkillThreeEvo = 103,
        WarriorSkillFourEvo = 104,
        WarriorSkillFiveEvo = 105,
        WarriorSkillAllEvo = 106,
        WizardSkillOneEvo = 201,
        WizardSkillTwoEvo = 202,
        WizardSkillThreeEvo = 203,
        WizardSkillFourEvo = 204,
        WizardSkillFiveEvo = 205,
        WizardSkillAllEvo = 206,
        WitchHunterSkillOneEvo = 301,
        WitchHunterSkillTwoEvo = 302,
        WitchHunterSkillThreeEvo = 303,
        WitchHunterSkillFourEvo = 304,
        WitchHunterSkillFiveEvo = 305,
        WitchHunterSkillAllEvo = 306
    }
}
