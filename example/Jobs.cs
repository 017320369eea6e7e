using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The job list: each job builds what its scene would hold, drives the engine loop and writes
    /// what the screen shows and what the game state became.
    /// </summary>
    public static class Jobs
    {
        public class Job
        {
            public string Description;
            public System.Action<string, TextWriter> Run;
        }

        public static readonly SortedDictionary<string, Job> All = new SortedDictionary<string, Job>
        {
            { "battle-log", new Job { Description = "battle damage log: hits recorded through DamageManager, the per-unit summary", Run = BattleLogJob.Run } },
            { "player-data", new Job { Description = "player data load: level, roles, titles, guild, pets, treasures, month cards, VIP bonuses, max levels", Run = PlayerDataJob.Run } },
            { "server-sync", new Job { Description = "server sync: server day and new day, board, artifact progress, tower, guild, shop gate, error replies", Run = ServerSyncJob.Run } },
            { "settings", new Job { Description = "settings download: config tables and their rows, the download-error tip, the backup source", Run = SettingsJob.Run } },
        };

        /// <summary>
        /// Runs one job on a clean engine; inputPath null means the job's default input.
        /// </summary>
        public static string Run(string name, string inputPath)
        {
            EngineLoop.Reset();
            StringWriter output = new StringWriter();
            All[name].Run(inputPath, output);
            return output.ToString();
        }
    }
}
