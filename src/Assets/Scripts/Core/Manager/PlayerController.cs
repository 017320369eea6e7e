using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Pet;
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

        private readonly List<BasePlayer> _players = new List<BasePlayer>();

        /// <summary>
        /// Where the first player still alive stands, or the first player when none is.
        /// </summary>
        public Vector3 GetMainPlayerPos()
        {
            List<BasePlayer> alive = GetAlivePlayers();
            return (alive.Count > 0 ? alive[0] : _players[0]).CacheTransform.position;
        }

        /// <summary>
        /// The effect of a collected drop, where the main player stands.
        /// </summary>
        public void ShowCollectParticle()
        {
            MonoBehaviourSingleton<ParticleManager>.Instance.ShowParticle(ParticleType.CollectItem, GetMainPlayerPos());
        }

        /// <summary>
        /// The player's characters that are alive, captain first; made on first need.
        /// </summary>
        public List<BasePlayer> GetAlivePlayers()
        {
            CreatePlayers();
            return _players.FindAll(player => player.IsAlive());
        }

        /// <summary>
        /// All of the player's characters, captain first; made on first need.
        /// </summary>
        public List<BasePlayer> GetPlayers()
        {
            CreatePlayers();
            return _players;
        }

        /// <summary>
        /// One character per role of the player data, on the player's side, sharing the pets.
        /// </summary>
        private void CreatePlayers()
        {
            if (_players.Count > 0)
            {
                return;
            }
            PlayerServerData playerData = MonoBehaviourSingleton<DataManager>.Instance.PlayerData;
            PetContainer pets = new PetContainer();
            pets.Init(playerData);
            foreach (RoleData roleData in playerData.RolesData)
            {
                BasePlayer player = PlayerFactory.CreatePlayer(roleData.RoleOccupation);
                player.Init(playerData, roleData, FightingCamp.Justice, pets);
                player.MainPlayerStatus.OnCombatPowerChanged += UpdateCombatPower;
                _players.Add(player);
            }
            UpdateCombatPower();
        }

        private void UpdateCombatPower()
        {
            CombatPower = 0;
            foreach (BasePlayer player in _players)
            {
                CombatPower += player.MainPlayerStatus.CombatPower;
            }
            if (OnCombatPowerChanged != null)
            {
                OnCombatPowerChanged();
            }
        }
    }
}
