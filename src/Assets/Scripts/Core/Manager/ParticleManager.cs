using System;
using Assets.Scripts.General;
using UnityEngine;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// Shows particle effects in the scene.
    /// </summary>
    public class ParticleManager : MonoBehaviourSingleton<ParticleManager>
    {
        public string GetParticleName(ParticleType type)
        {
            throw new NotImplementedException();
        }

        public void ShowParticle(ParticleType type, Vector3 position, Transform parent = null)
        {
            throw new NotImplementedException();
        }
    }
}
