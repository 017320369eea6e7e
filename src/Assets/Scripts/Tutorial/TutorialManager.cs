using System;
using Assets.Scripts.General;

namespace Assets.Scripts.Tutorial
{
    /// <summary>
    /// Runs the tutorial sections and remembers which are done.
    /// </summary>
    public class TutorialManager : MonoBehaviourSingleton<TutorialManager>
    {
        public bool IsTutorialing;

        public bool HasTutorial(TutorialSection section)
        {
            throw new NotImplementedException();
        }

        public void LoadTutorial(TutorialSection section, int step, Action onComplete)
        {
            throw new NotImplementedException();
        }

        public void CompleteSection(TutorialSection section, float delay)
        {
            throw new NotImplementedException();
        }

        public void RefreshMasterState()
        {
            throw new NotImplementedException();
        }
    }
}
