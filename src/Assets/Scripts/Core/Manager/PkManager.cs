using System.Collections.Generic;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Player;
using Assets.Scripts.General;
using UnityEngine;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// Keeps the two sides of a PvP battle.
    /// </summary>
    public class PkManager : MonoBehaviourSingleton<PkManager>
    {
        /// <summary>
        /// The main player of the player's own side.
        /// </summary>
        public BasePlayer JusticeMainPlayer;

        /// <summary>
        /// The enemy side's players, captain first.
        /// </summary>
        public readonly List<BasePlayerData> EnemyPlayers = new List<BasePlayerData>();

        public Vector3 GetGuildBattleMainPlayerPos()
        {
            return JusticeMainPlayer.CacheTransform.position;
        }

        public BasePlayerData GetEnemyCaptain()
        {
            return GetEnemyPlayerData();
        }

        /// <summary>
        /// The enemy player, or null when there is none.
        /// </summary>
        public BasePlayerData GetEnemyPlayerData()
        {
            return EnemyPlayers.Count > 0 ? EnemyPlayers[0] : null;
        }
    }
}
