using System;
using Assets.Scripts.General;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// Keeps the current game mode.
    /// </summary>
    public class GameManager : MonoBehaviourSingleton<GameManager>
    {
        public GameMode CurrentMode = GameMode.LevelNormal;

        public bool IsIn5V5Mode;

        public bool IsInGameMode(GameMode mode)
        {
            return CurrentMode == mode;
        }

        public bool IsInPvP()
        {
            throw new NotImplementedException();
        }

        public string GetModeName()
        {
            throw new NotImplementedException();
        }

        public string GetRivalInfo()
        {
            throw new NotImplementedException();
        }
    }
}
