using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Player;
using Assets.Scripts.General;
using UnityEngine;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// Holds the player's characters in battle and their combat power.
    /// </summary>
    public class PlayerController : MonoBehaviourSingleton<PlayerController>
    {
        public event Action OnCombatPowerChanged;

        public long CombatPower;

        public Vector3 GetMainPlayerPos()
        {
            throw new NotImplementedException();
        }

        public void ShowCollectParticle()
        {
            throw new NotImplementedException();
        }

        public List<BasePlayer> GetAlivePlayers()
        {
            throw new NotImplementedException();
        }
    }
}
