using System;
using Assets.Scripts.General;

namespace Assets.Scripts.UI.PopUp.PlayerTitle
{
    /// <summary>
    /// Holds the title shown on a form.
    /// </summary>
    public class TitleHub : CacheGameObjectMonoBehaviour
    {
        public void SetTitle(int titleId, int level)
        {
            throw new NotImplementedException();
        }

        public void ClearChild()
        {
            throw new NotImplementedException();
        }
    }
}
