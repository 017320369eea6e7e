using Assets.Scripts.General;
using UnityEngine;

namespace Assets.Scripts.UI.PopUp.PlayerTitle
{
    /// <summary>
    /// Holds the title shown on a form: the title's art from Resources "Titles/&lt;id&gt;" as its
    /// child.
    /// </summary>
    public class TitleHub : CacheGameObjectMonoBehaviour
    {
        private const string TitlePath = "Titles/";

        /// <summary>
        /// Replaces the shown title; title 0 shows none.
        /// </summary>
        public void SetTitle(int titleId, int level)
        {
            ClearChild();
            if (titleId > 0)
            {
                Instantiate(Resources.Load<GameObject>(TitlePath + titleId), CacheTransform);
            }
        }

        public void ClearChild()
        {
            for (int i = CacheTransform.childCount - 1; i >= 0; i--)
            {
                Destroy(CacheTransform.GetChild(i).gameObject);
            }
        }
    }
}
