using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;

namespace Assets.Scripts.UI.Notice
{
    /// <summary>
    /// Settings of the server notice list.
    /// </summary>
    public class NoticeControl : MonoBehaviourSingleton<NoticeControl>
    {
        /// <summary>
        /// Scroll speed of a notice, in local units per second.
        /// </summary>
        public float MoveSpeed;

        /// <summary>
        /// The banner shows in a normal level only, as bubble tips do; a PvP fight keeps it hidden.
        /// </summary>
        public bool IsCanShowList
        {
            get { return GameManager.Instance.IsInGameMode(GameMode.LevelNormal); }
        }
    }
}
