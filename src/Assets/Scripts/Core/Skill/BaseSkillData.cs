using System;

namespace Assets.Scripts.Core.Skill
{
    /// <summary>
    /// One skill of a player in battle.
    /// </summary>
    public class BaseSkillData
    {
        public void UpdateSkillLevel()
        {
            throw new NotImplementedException();
        }
    }
}
