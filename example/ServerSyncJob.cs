using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using GameServer;
using LitJson;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// DataManager's server sync against the game server stand-in: server day, board,
    /// artifact progress, tower, guild and shop, across a day change and the errors the state
    /// queues.
    /// </summary>
    public static class ServerSyncJob
    {
        public static void Run(string inputPath, TextWriter output)
        {
            Settings.Load();
            // The using block disposes the server only after every step has settled.
            using (Server server = ServerHost.Start(inputPath))
            {
                ServerHost.Login(server);
                DataManager manager = DataManager.Instance;
                output.WriteLine("login: {0} #{1}, coins {2}, diamonds {3}", manager.PlayerData.PlayerName, manager.PlayerData.UserId,
                    InventoryManager.Instance.GetTokenAmount(9001), InventoryManager.Instance.GetTokenAmount(9002));
                // Hooked after login, so only day changes caused by the steps below print a line.
                manager.OnNewDay += () => output.WriteLine("  OnNewDay");

                Step(output, "CheckServerDay", manager.CheckServerDay);
                output.WriteLine("  server day {0}", manager.ServerDay);
                // One second of frames passes; the Step with a null call then only settles and
                // prints what those frames logged.
                EngineLoop.RunSeconds(1f);
                Step(output, "1 s later", null);
                output.WriteLine("  server day {0}, shop [{1}]", manager.ServerDay, Shop(manager));

                Step(output, "GetServerBoard", manager.GetServerBoard);
                output.WriteLine("  board " + manager.ServerBoardData.ToJson());

                Step(output, "LoadArtifactData", manager.LoadArtifactData);
                Artifacts(manager, output);

                Step(output, "LoadTowerData", manager.LoadTowerData);
                // The tower is printed before and after a second of frames so any change made by
                // those frames shows.
                Tower(manager, output);
                EngineLoop.RunSeconds(1f);
                Step(output, "1 s later", null);
                Tower(manager, output);

                // The two guild ids are checked in turn, each printed after its replies settle.
                Step(output, "CheckGuildChange(1)", () => manager.CheckGuildChange(1));
                Guild(manager, output);
                Step(output, "CheckGuildChange(2)", () => manager.CheckGuildChange(2));
                Guild(manager, output);

                // Called outside Step so the pending count is read before anything settles, giving
                // the requests this call sent itself.
                manager.LoadShopData();
                output.WriteLine("LoadShopData within 30 s: {0} request(s) sent", ConnectServer.Instance.Pending);
                // 31 s of frames carry the clock past the 30 s window the printed line refers to.
                EngineLoop.RunSeconds(31f);

                JsonData keep = server.State["server"];
                // The new day is one after the stored "today", or after the local date when the
                // state has none, written back as yyyy-MM-dd.
                keep["today"] = (keep.Keys.Contains("today") ? DateTime.Parse((string)keep["today"]) : DateTime.Today).AddDays(1).ToString("yyyy-MM-dd");
                output.WriteLine("31 s later the state's day turns to {0}; at local midnight CheckServerDay asks again:", keep["today"]);
                // RefreshServerDay is invoked by name with no delay rather than waiting for local
                // midnight.
                Step(output, "RefreshServerDay", () => manager.Invoke("RefreshServerDay", 0f));
                output.WriteLine("  server day {0}, shop [{1}]", manager.ServerDay, Shop(manager));
                Tower(manager, output);

                // The board is fetched twice on the new day and both results printed, so the
                // second request can be compared with the first.
                Step(output, "GetServerBoard", manager.GetServerBoard);
                output.WriteLine("  board " + manager.ServerBoardData.ToJson());
                Step(output, "GetServerBoard", manager.GetServerBoard);
                output.WriteLine("  board " + manager.ServerBoardData.ToJson());
            }
        }

        /// <summary>
        /// Makes a call, runs frames until its replies are in, and prints what was logged.
        /// </summary>
        private static void Step(TextWriter output, string name, Action call)
        {
            // Counts the messages already logged so only those from this step are printed; a null
            // call just settles.
            int logged = Debug.Messages.Count;
            output.WriteLine(name + ":");
            if (call != null)
            {
                call();
            }
            ServerHost.Settle();
            foreach (string message in Debug.Messages.Skip(logged))
            {
                output.WriteLine("  logged " + message);
            }
        }

        public static string Shop(DataManager manager)
        {
            // Each equipment id in the player's shop with its configured name, comma-joined; an
            // empty shop gives an empty string.
            return string.Join(", ", manager.PlayerShopData.EquipIds.Select(id => id + " " + EquipmentConfig.Get(id).EqpName));
        }

        private static void Artifacts(DataManager manager, TextWriter output)
        {
            ArtifactData artifacts = manager.PlayerArtifactData;
            foreach (GodWeaponConfig weapon in GodWeaponConfig.GetValues())
            {
                output.WriteLine("  weapon {0} {1}: {2}", weapon.Id, weapon.Name, Progress(artifacts.GetWeaponData(weapon.Id)));
            }
            foreach (GodSuitConfig suit in GodSuitConfig.GetValues())
            {
                output.WriteLine("  suit {0} {1}: {2}", suit.Id, suit.Name, Progress(artifacts.GetSuitData(suit.Id)));
            }
            // Skip(1) leaves out the enum's first value.
            foreach (Occupation occupation in Enum.GetValues(typeof(Occupation)).Cast<Occupation>().Skip(1))
            {
                output.WriteLine("  {0}: weapon complete {1} key {2}, suit complete {3} key {4}", occupation, artifacts.IsWeaponProgressComplete(occupation),
                    artifacts.GetWeaponCompleteKey(occupation), artifacts.IsSuitProgressComplete(occupation), artifacts.GetSuitCompeleteKey(occupation));
            }
        }

        private static string Progress(ProgressData progress)
        {
            if (progress == null)
            {
                // A null progress prints as active.
                return "active";
            }
            // Three rows of the array, each as column 0 over column 1, e.g. "2/5 0/3 1/1", with "
            // complete" appended when IsComplete.
            return string.Join(" ", Enumerable.Range(0, 3).Select(i => progress.Progress[i, 0] + "/" + progress.Progress[i, 1])) + (progress.IsComplete ? " complete" : string.Empty);
        }

        private static void Tower(DataManager manager, TextWriter output)
        {
            TowerData tower = manager.PlayerTowerData;
            // Floor and challenges are passed either way; the not-ready format has no
            // placeholders, so they are ignored there.
            output.WriteLine(tower.IsDataReady ? "  tower floor {0}, {1} challenges left" : "  tower not ready", tower.Floor, tower.Challenges);
        }

        private static void Guild(DataManager manager, TextWriter output)
        {
            PlayerServerData player = manager.PlayerData;
            // As with the tower, the name and id are ignored by the no-guild format.
            output.WriteLine(player.IsInGuild ? "  guild {0} #{1}" : "  no guild", player.GuilDName, player.GuilDId);
        }
    }
}
