using Assets.Scripts.General;
using PathologicalGames;
using UnityEngine;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// Takes back the dropped items shown in a level into the scene's "DropItem" pool.
    /// </summary>
    public class DropManager : MonoBehaviourSingleton<DropManager>
    {
        public const string PoolName = "DropItem";

        public void RecycleDropItem(Transform item)
        {
            PoolManager.Pools[PoolName].Despawn(item);
        }
    }
}
