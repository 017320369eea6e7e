/*
 * Returns the mentor's lines by a one-based id.
 */
namespace Assets.Scripts.General
{
    /// <summary>
    /// The mentor's dialogue lines, numbered from 1.
    /// </summary>
    public static class GameConstInFo
    {
        private static readonly string[] _infos =
        {
            "勇士，继续前进吧！",
            "多打怪物，等级会提升得更快。",
            "别忘了升级你的技能。",
            "好的装备让战斗更轻松。",
            "等你到了30级，我就该离开了。"
        };

        public static string GetInFo(int id)
        {
            // Id 1 gives the first line; 0, a negative id or one above 5 throws
            // IndexOutOfRangeException.
            return _infos[id - 1];
        }
    }
}
