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
        public SpawnPool GetTitleBarPool()
        {
            throw new NotImplementedException();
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
