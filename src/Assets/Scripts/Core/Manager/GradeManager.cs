using System;
using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Data;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// Works out combat power from attributes and skill levels.
    /// </summary>
    public static class GradeManager
    {
        public static long GradeCombatArritbute(CombatAttribute attribute)
        {
            throw new NotImplementedException();
        }

        public static long GetSkillGrade(RoleData roleData)
        {
            throw new NotImplementedException();
        }
    }
}
