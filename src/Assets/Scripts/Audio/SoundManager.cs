using System.Collections.Generic;
using Assets.Scripts.General;
using UnityEngine;

namespace Assets.Scripts.Audio
{
    /// <summary>
    /// Plays the game's sounds. No audio is played here; each sound is recorded by name.
    /// </summary>
    public class SoundManager : MonoBehaviourSingleton<SoundManager>
    {
        /// <summary>
        /// The name of the last sound played, or null before the first.
        /// </summary>
        public string LastSound { get; private set; }

        /// <summary>
        /// Every sound played, in order.
        /// </summary>
        public readonly List<string> PlayedSounds = new List<string>();

        public void PlaySound(SoundList sound)
        {
            Record(sound.ToString());
        }

        public void PlaySkillSound(string name, Vector3 position)
        {
            Record(name);
        }

        private void Record(string name)
        {
            LastSound = name;
            PlayedSounds.Add(name);
        }
    }
}
