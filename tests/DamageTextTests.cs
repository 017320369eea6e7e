/*
 * Runs the damage-text job and checks its printed log. Each kind of text appears with its prefab
 * key, string and screen position. No text is shown while the main form is left, and a recycled
 * text is reused afterwards.
 */
using Example;
using Xunit;

namespace Tests
{
    public class DamageTextTests
    {
        [Fact]
        public void JobPlacesTextsByTheCamerasAndShowsNoneWhileTheMainFormIsLeft()
        {
            string output = Jobs.Run("damage-text", null);

            Assert.Contains("ShowPlayerDamageText: pd \"1250\" at (100, 100)", output);
            Assert.Contains("ShowSkillDamage: pds \"5200\" \"雷霆一击\" at (-200, 50)", output);
            // No text given: the prefab's own text stays.
            Assert.Contains("ShowEnemyMiss: mdm \"闪避\" at (50, 0)", output);
            Assert.Contains("ShowPlayerOffsetDamage: pod \"-300\"", output);
            Assert.Contains("main form left\nShowPlayerDamageText: nothing shown\nShowPlayerCrtDamageText: nothing shown\nrecycled 9, 0 still shown", output.Replace("\r", ""));
            Assert.EndsWith("pd \"1250\" at (100, 100)\nthe recycled text is reused\n", output.Replace("\r", ""));
        }
    }
}
