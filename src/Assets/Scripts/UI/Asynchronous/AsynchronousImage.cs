using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Asynchronous
{
    /// <summary>
    /// Image whose sprite is set from an icon id.
    /// </summary>
    public class AsynchronousImage : Image
    {
        public void SetImage(int iconId)
        {
            sprite = MonoBehaviourSingleton<SpriteManager>.Instance.GetSprite(iconId);
        }
    }
}
