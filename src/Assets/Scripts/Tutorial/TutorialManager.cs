using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Player;
using Assets.Scripts.General;

namespace Assets.Scripts.Tutorial
{
    /// <summary>
    /// Runs the tutorial sections and remembers which are done.
    /// </summary>
    public class TutorialManager : MonoBehaviourSingleton<TutorialManager>
    {
        public bool IsTutorialing;

        private readonly List<TutorialSection> _completedSections = new List<TutorialSection>();

        /// <summary>
        /// A section is still to do until it is completed.
        /// </summary>
        public bool HasTutorial(TutorialSection section)
        {
            return !_completedSections.Contains(section);
        }

        /// <summary>
        /// Starts the section at the step given; the game has no guide to show for a step, so its
        /// action runs at once.
        /// </summary>
        public void LoadTutorial(TutorialSection section, int step, Action onComplete)
        {
            IsTutorialing = true;
            onComplete();
        }

        /// <summary>
        /// Marks the section done; the tutorial ends after the delay.
        /// </summary>
        public void CompleteSection(TutorialSection section, float delay)
        {
            _completedSections.Add(section);
            Invoke("EndTutorial", delay);
        }

        private void EndTutorial()
        {
            IsTutorialing = false;
        }

        /// <summary>
        /// Once the mentor's leave is done, the mentor stops and hides.
        /// </summary>
        public void RefreshMasterState()
        {
            if (_completedSections.Contains(TutorialSection.MasterLeave))
            {
                MonoBehaviourSingleton<MasterPlayer>.Instance.Hide();
            }
        }
    }
}
