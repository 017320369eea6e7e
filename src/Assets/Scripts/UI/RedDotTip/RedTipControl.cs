using System;
using Assets.Scripts.General;

namespace Assets.Scripts.UI.RedDotTip
{
    /// <summary>
    /// Keeps the red dots that the client decides on its own.
    /// </summary>
    public class RedTipControl : MonoBehaviourSingleton<RedTipControl>
    {
        public void RefreshLocalRedDot(RedDotType type, bool value)
        {
            throw new NotImplementedException();
        }
    }
}
