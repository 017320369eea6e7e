using Assets.Scripts.Core.Data;
using Assets.Scripts.General;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// Keeps the current game mode.
    /// </summary>
    public class GameManager : MonoBehaviourSingleton<GameManager>
    {
        private static readonly string[] ModeNames = { "普通关卡", "竞技场", "公会战" };

        public GameMode CurrentMode = GameMode.LevelNormal;

        public bool IsIn5V5Mode
        {
            get { return CurrentMode == GameMode.GuildBattle; }
        }

        public bool IsInGameMode(GameMode mode)
        {
            return CurrentMode == mode;
        }

        public bool IsInPvP()
        {
            return CurrentMode != GameMode.LevelNormal;
        }

        public string GetModeName()
        {
            return ModeNames[(int)CurrentMode];
        }

        /// <summary>
        /// In PvP the rival's level and name (the enemy captain in 5v5); none in a normal level.
        /// </summary>
        public string GetRivalInfo()
        {
            if (!IsInPvP())
            {
                return string.Empty;
            }
            PkManager pkManager = MonoBehaviourSingleton<PkManager>.Instance;
            BasePlayerData rival = IsIn5V5Mode ? pkManager.GetEnemyCaptain() : pkManager.GetEnemyPlayerData();
            return rival == null ? string.Empty : rival.GetLevelString() + " " + rival.PlayerName;
        }
    }
}
