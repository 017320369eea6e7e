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
            { "attack", new Job { Description = "Crusader attack cycle: animation events, hits worked out and logged, particles, battle logs", Run = AttackJob.Run } },
            { "battle-log", new Job { Description = "battle damage log: hits recorded through DamageManager, the per-unit summary", Run = BattleLogJob.Run } },
            { "combat", new Job { Description = "combat stats: attribute stack, combat power, hit/crit, damage and heals, PvP invincibility and revive, SetHp, level up, wing", Run = CombatJob.Run } },
            { "damage-text", new Job { Description = "floating damage text: texts spawned from the DamageText pool where the camera puts them, hidden while the main form is left, recycled", Run = DamageTextJob.Run } },
            { "drop", new Job { Description = "drops: drop rolls, items bouncing, settling and flying to the player or the guild battle captain, particles, recycling", Run = DropJob.Run } },
            { "forms", new Job { Description = "form lifecycle: show, cover, discover, hide, popups closed and destroyed, button click and open-form sounds", Run = FormsJob.Run } },
            { "login", new Job { Description = "login chain: boot objects, splash, network check and retry, device id, new, saved, wrong and channel accounts, the activity's other callbacks", Run = LoginJob.Run } },
            { "mentor", new Job { Description = "mentor: created as a neutral Crusader, dialogue cycle, transfer in and out, leaves once the player passes level 29", Run = MentorJob.Run } },
            { "pay", new Job { Description = "pay bridge: plain, whitelisted (confirm, cancel) and beta pays, the order, the billing answer, CANCLICK, nothing paid", Run = PayJob.Run } },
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
