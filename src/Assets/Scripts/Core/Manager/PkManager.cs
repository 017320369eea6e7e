using System;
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

        public Vector3 GetGuildBattleMainPlayerPos()
        {
            throw new NotImplementedException();
        }

        public BasePlayerData GetEnemyCaptain()
        {
            throw new NotImplementedException();
        }

        public BasePlayerData GetEnemyPlayerData()
        {
            throw new NotImplementedException();
        }
    }
}
