using Assets.Scripts.General;
using Assets.Scripts.UI.Customs;
using PathologicalGames;
using UnityEngine;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// Gives access to the shared pools of title bars and item icons.
    /// </summary>
    public class PoolHandler : MonoBehaviourSingleton<PoolHandler>
    {
        /// <summary>
        /// The scene's "TitleBar" pool, holding the player title bar "PTB".
        /// </summary>
        public SpawnPool GetTitleBarPool()
        {
            return PoolManager.Pools["TitleBar"];
        }

        /// <summary>
        /// An icon from the scene's "ItemIcon" pool of "DisplayRewardItemIcon" prefabs, put under
        /// the parent.
        /// </summary>
        public DisplayRewardItemIcon GetDisplayItemIcon(Transform parent)
        {
            Transform icon = PoolManager.Pools["ItemIcon"].Spawn("DisplayRewardItemIcon");
            icon.SetParent(parent, false);
            return icon.GetComponent<DisplayRewardItemIcon>();
        }

        /// <summary>
        /// Hides the icon's red dot and gives it back to the pool.
        /// </summary>
        public void RecycleItemIcon(DisplayRewardItemIcon icon)
        {
            icon.HideRedDot();
            PoolManager.Pools["ItemIcon"].Despawn(icon.CacheTransform);
        }
    }
}
