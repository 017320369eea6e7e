using System;
using System.IO;
using Assets.Scripts.Core.Manager;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Loads the settings as the game does: DataManager.DownloadSetting, then frames until it is done.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// The shipped settings data (src/Assets/Data), copied beside the example.
        /// </summary>
        public static readonly string Folder = Path.Combine(AppContext.BaseDirectory, "settings");

        /// <summary>
        /// Points the backup setting at the shipped data and starts the download from the folder
        /// given (the shipped data by default).
        /// </summary>
        public static DataManager Start(string folder = null)
        {
            Environment.SetEnvironmentVariable("GAME_SETTINGS_BACKUP_URL", Folder);
            DataManager manager = DataManager.Instance;
            manager.DownloadSetting(folder ?? Folder);
            return manager;
        }

        /// <summary>
        /// Downloads and runs frames until DataManager is initialised or has failed, at most maxFrames.
        /// </summary>
        public static DataManager Load(string folder = null, int maxFrames = 100)
        {
            DataManager manager = Start(folder);
            for (int i = 0; i < maxFrames && !manager.IsInitial && !manager.InitialFailed; i++)
            {
                EngineLoop.Step();
            }
            return manager;
        }
    }
}
