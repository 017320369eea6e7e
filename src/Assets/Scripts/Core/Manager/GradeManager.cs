using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Data;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// Works out combat power from attributes and skill levels.
    /// </summary>
    public static class GradeManager
    {
        private const int SkillLevelGrade = 20;

        /// <summary>
        /// A tenth of hp, twice attack and defence, five times each rating number.
        /// </summary>
        public static long GradeCombatArritbute(CombatAttribute attribute)
        {
            return (long)(attribute.MaxHp * 0.1 + (attribute.Atk + attribute.Def) * 2 + (attribute.DexNum + attribute.AgiNum + attribute.CrtNum + attribute.CrtDefNum) * 5);
        }

        /// <summary>
        /// SkillLevelGrade for each skill level of the role.
        /// </summary>
        public static long GetSkillGrade(RoleData roleData)
        {
            long levels = 0;
            for (int i = 0; i < roleData.SkillsLevel.Length; i++)
            {
                levels += (short)roleData.SkillsLevel[i];
            }
            return levels * SkillLevelGrade;
        }
    }
}
