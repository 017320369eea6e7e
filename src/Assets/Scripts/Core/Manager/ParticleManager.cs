using System.Collections.Generic;
using Assets.Scripts.General;
using UnityEngine;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// Shows particle effects in the scene; each effect is a placeholder object named after it,
    /// kept under its parent and reused.
    /// </summary>
    public class ParticleManager : MonoBehaviourSingleton<ParticleManager>
    {
        /// <summary>
        /// The name of every particle shown, in order.
        /// </summary>
        public readonly List<string> Shown = new List<string>();

        public string GetParticleName(ParticleType type)
        {
            return type.ToString();
        }

        public void ShowParticle(ParticleType type, Vector3 position, Transform parent = null)
        {
            string particleName = GetParticleName(type);
            Transform particle = FindParticle(particleName, parent);
            if (particle == null)
            {
                particle = new GameObject(particleName).transform;
                particle.SetParent(parent != null ? parent : transform, false);
            }
            particle.position = position;
            particle.gameObject.SetActive(true);
            Shown.Add(particleName);
        }

        public void HideParticle(ParticleType type, Transform parent = null)
        {
            Transform particle = FindParticle(GetParticleName(type), parent);
            if (particle != null)
            {
                particle.gameObject.SetActive(false);
            }
        }

        private Transform FindParticle(string particleName, Transform parent)
        {
            return (parent != null ? parent : transform).Find(particleName);
        }
    }
}
