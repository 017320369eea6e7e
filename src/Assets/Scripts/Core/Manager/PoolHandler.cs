using System;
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

        public DisplayRewardItemIcon GetDisplayItemIcon(Transform parent)
        {
            throw new NotImplementedException();
        }

        public void RecycleItemIcon(DisplayRewardItemIcon icon)
        {
            throw new NotImplementedException();
        }
    }
}
