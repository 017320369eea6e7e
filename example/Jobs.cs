/*
 * Registers each named job with a description and a runner, and runs one by name. A runner takes
 * an input path, where null means the job's default input, and a writer that receives every output
 * line. Both Run overloads go through the writer version, which calls EngineLoop.Reset before
 * starting the job.
 */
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
        /// <summary>
        /// One entry of the list: the text shown for the job and the method that runs it.
        /// </summary>
        public class Job
        {
            /// <summary>
            /// This text is for listing the job only; it plays no part in running it.
            /// </summary>
            public string Description;
            /// <summary>
            /// Called with the input path first and the output writer second; every runner listed
            /// matches the Run(string, TextWriter) shape.
            /// </summary>
            public System.Action<string, TextWriter> Run;
        }

        /// <summary>
        /// Keyed by job name and kept sorted by it, so enumerating All yields the jobs in name
        /// order. The initializer adds each pair with Add, so a repeated name would throw when the
        /// class is first used.
        /// </summary>
        public static readonly SortedDictionary<string, Job> All = new SortedDictionary<string, Job>
        {
            { "attack", new Job { Description = "Crusader attack cycle: animation events, hits worked out and logged, particles, battle logs", Run = AttackJob.Run } },
            { "battle-log", new Job { Description = "battle damage log: hits recorded through DamageManager, the per-unit summary", Run = BattleLogJob.Run } },
            { "bubbles", new Job { Description = "bubble tips: spots with orders, rotations and statuses, the highest-order ready bubble shown and placed, clicked, expired, cooldowns", Run = BubbleJob.Run } },
            { "combat", new Job { Description = "combat stats: attribute stack, combat power, hit/crit, damage and heals, PvP invincibility and revive, SetHp, level up, wing", Run = CombatJob.Run } },
            { "damage-text", new Job { Description = "floating damage text: texts spawned from the DamageText pool where the camera puts them, hidden while the main form is left, recycled", Run = DamageTextJob.Run } },
            { "decompose", new Job { Description = "decompose: pets then trumps, the held items in three slots, the merged rewards, the server's reply added and removed, the tip with nothing left", Run = DecomposeJob.Run } },
            { "drop", new Job { Description = "drops: drop rolls, items bouncing, settling and flying to the player or the guild battle captain, particles, recycling", Run = DropJob.Run } },
            { "forms", new Job { Description = "form lifecycle: show, cover, discover, hide, popups closed and destroyed, button click and open-form sounds", Run = FormsJob.Run } },
            { "inspect", new Job { Description = "inspect another player: a role bar's click, the server's answer in the inspect form, roles, the role/wing/skill/trump tabs, rings, king weapon, attributes, model stage, close", Run = InspectJob.Run } },
            { "login", new Job { Description = "login chain: boot objects, splash, network check and retry, device id, new, saved, wrong and channel accounts, the activity's other callbacks", Run = LoginJob.Run } },
            { "mentor", new Job { Description = "mentor: created as a neutral Crusader, dialogue cycle, transfer in and out, leaves once the player passes level 29", Run = MentorJob.Run } },
            { "notices", new Job { Description = "server notices: each notice type's text from its config, scrolled right to left one after another, the banner hidden after the last or in PvP; player messages fading in and out", Run = NoticesJob.Run } },
            { "pay", new Job { Description = "pay bridge: plain, whitelisted (confirm, cancel) and beta pays, the order, the billing answer, CANCLICK, nothing paid", Run = PayJob.Run } },
            { "pet", new Job { Description = "pet list: pages of six with the arrows' red dots, states, counts, stage models, covered by the pet shop; a pet's skill texts", Run = PetJob.Run } },
            { "player-data", new Job { Description = "player data load: level, roles, titles, guild, pets, treasures, month cards, VIP bonuses, max levels", Run = PlayerDataJob.Run } },
            { "rank", new Job { Description = "rank and role bars: rows with order and level, VIP, power, avatar and frame, rank backgrounds, no rank, guild, month cards and the super card banner; the PvP end header with the rival", Run = RankJob.Run } },
            { "server-sync", new Job { Description = "server sync: server day and new day, board, artifact progress, tower, guild, shop gate, error replies", Run = ServerSyncJob.Run } },
            { "settings", new Job { Description = "settings download: config tables and their rows, the download-error tip, the backup source", Run = SettingsJob.Run } },
            { "skill", new Job { Description = "skills: the skill form's upgrades (tutorial, one, all), role changes, 809/820 replies, the evolution form, a buff list, the agreement", Run = SkillJob.Run } },
            { "widgets", new Job { Description = "widgets: reward list of item icons re-inited shorter and longer, icon click to the item form, icon presets, quality override, items collected, an EquipmentBar equip; then the controls", Run = WidgetsJob.Run } },
        };

        /// <summary>
        /// Runs one job on a clean engine; inputPath null means the job's default input.
        /// </summary>
        public static string Run(string name, string inputPath)
        {
            // Collects the job's output in memory and returns it as one string once the job
            // finishes. A job that throws returns nothing here.
            StringWriter output = new StringWriter();
            Run(name, inputPath, output);
            return output.ToString();
        }

        /// <summary>
        /// The same, each line written to output as it is produced.
        /// </summary>
        public static void Run(string name, string inputPath, TextWriter output)
        {
            // The reset comes first, before the job builds its scene.
            EngineLoop.Reset();
            // An unknown name throws KeyNotFoundException from the dictionary indexer after the
            // reset, before any job code runs.
            All[name].Run(inputPath, output);
        }
    }
}
