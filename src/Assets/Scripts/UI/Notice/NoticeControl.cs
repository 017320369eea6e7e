using System;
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

        public bool IsCanShowList
        {
            get { throw new NotImplementedException(); }
        }
    }
}
