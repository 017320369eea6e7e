using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Assets.Scripts.Tutorial;
using GameServer;
using LitJson;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The mentor. Creates it for a player below level 30, transfers it in, lets its
    /// dialogue cycle run, transfers it out, shows, starts over and hides it, then raises the
    /// player's level as the input lists until the mentor leaves.
    /// </summary>
    public static class MentorJob
    {
        /// <summary>
        /// The combat scene with the player at the level given, and the mentor created.
        /// </summary>
        public static BasePlayer Build(JsonData input)
        {
            JsonData player = PlayerDataJob.ReadPlayer(null);
            player["u"][0] = (int)input["level"];
            CombatScene.Load(player);
            Random.InitState((int)input["seed"]);
            MasterPlayer.Instance.CreateMasterPlayer();
            return (BasePlayer)MasterPlayer.Instance.GetPlayer();
        }

        public static void Run(string inputPath, TextWriter output)
        {
            JsonData input = JsonMapper.ToObject(File.ReadAllText(inputPath ?? Data.Path("mentor.json")));
            using (Server server = ServerHost.Start(null))
            {
                Settings.Load();
                ServerHost.Login(server);
                BasePlayer mentor = Build(input);
                MasterPlayer master = MasterPlayer.Instance;
                PlayerServerData data = DataManager.Instance.PlayerData;
                output.WriteLine("player level {0}; mentor: {1} {2}, camp {3}", data.PlayerLevel, mentor.RoleOccupation, Describe(mentor), mentor.FightingCamp);
                Watch(mentor, output, "transfer in", 1.5f, master.TransferIn);
                Watch(mentor, output, "dialogues", Data.Float(input, "dialogueSeconds"), () => { });
                Watch(mentor, output, "transfer out", 1.5f, master.TransferOut);
                CombatScene.EnemyWarrior(data);
                master.Show();
                master.StartAttack();
                output.WriteLine("show, attack an enemy: " + Describe(mentor));
                master.StartOver();
                master.Hide();
                output.WriteLine("start over, hide: " + Describe(mentor));
                foreach (JsonData level in Data.Items(input["raise"]))
                {
                    data.UpdatePlayerLevel((int)level);
                    ServerHost.Settle();
                    output.WriteLine("player level {0}: {1}", level, master.GetPlayer() == null ? "the mentor has left, tutorial " + (TutorialManager.Instance.IsTutorialing ? "running" : "over") : "the mentor stays");
                }
                EngineLoop.Step();
                output.WriteLine("then: mentor {0}, tutorial {1}", mentor.gameObject.activeSelf ? "shown" : "back in its pool", TutorialManager.Instance.IsTutorialing ? "running" : "over");
            }
        }

        /// <summary>
        /// Runs frames for the seconds given and prints each change of what the mentor shows,
        /// with the particles played.
        /// </summary>
        public static void Watch(BasePlayer mentor, TextWriter output, string title, float seconds, System.Action action)
        {
            output.WriteLine(title + ":");
            List<string> particles = ParticleManager.Instance.Shown;
            int before = particles.Count;
            action();
            string last = Describe(mentor);
            if (particles.Count > before)
            {
                output.WriteLine("  {0:0.0}s particle {1}", Time.time, string.Join(", ", particles.Skip(before)));
            }
            float end = Time.time + seconds;
            while (Time.time < end - 0.001f)
            {
                int shown = particles.Count;
                EngineLoop.Step(0.1f);
                string now = Describe(mentor);
                if (now != last || particles.Count > shown)
                {
                    output.WriteLine("  {0:0.0}s {1}{2}", Time.time, now, string.Concat(particles.Skip(shown).Select(particle => " particle " + particle)));
                    last = now;
                }
            }
        }

        /// <summary>
        /// Where the mentor stands, whether it shows, its title bar and its animation.
        /// </summary>
        public static string Describe(BasePlayer mentor)
        {
            PlayerModel model = mentor.GetComponentInChildren<PlayerModel>(true);
            return string.Format("{0} at {1} {2} {3}{4}", mentor.gameObject.activeSelf ? "shown" : "hidden", mentor.CacheTransform.position, CombatScene.TitleBar(mentor),
                model.AnimState, model.IsPlaying ? string.Empty : " stopped");
        }
    }
}
