/*
 * Checks how DataManager and ConnectServer keep client data in step with the fake server. This
 * covers the server day and shop, the board, artifact progress, the tower, the guild and failed
 * connections. Start resets the engine, loads settings, starts a server, seeds server.errors and
 * logs in. Requests then wait until ServerHost.Settle answers them, and
 * ConnectServer.Instance.Pending shows how many are waiting.
 */
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Example;
using GameServer;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ServerSyncTests
    {
        /// <summary>
        /// The default state, logged in; errors holds the codes the server answers first.
        /// </summary>
        private static Server Start(string errors = "{}")
        {
            EngineLoop.Reset();
            Settings.Load();
            Server server = ServerHost.Start(null);
            // Each key names a request kind and lists error codes answered first. For example,
            // {"shop": [500]} makes the first shop load fail with 500.
            server.State["server"]["errors"] = JsonMapper.ToObject(errors);
            ServerHost.Login(server);
            return server;
        }

        [Fact]
        public void JobSyncsAcrossADayChangeAndErrors()
        {
            string output = Jobs.Run("server-sync", null).Replace("\r", string.Empty);

            Assert.Contains("CheckServerDay:\n  logged [Error] 500\n  server day -1\n1 s later:\n  OnNewDay\n  server day 6, shop [1001 新手长剑, 2005 精钢护甲]", output);
            Assert.Contains("  board [1,2,3,5]", output);
            Assert.Contains("  weapon 3 猎魔人神器: 1/5 1/1 3/3 complete", output);
            Assert.Contains("  Wizard: weapon complete True key 2, suit complete True key 2", output);
            Assert.Contains("  logged [Error] 503\n  tower not ready\n1 s later:\n  tower floor 12, 3 challenges left", output);
            Assert.Contains("CheckGuildChange(1):\n  guild 铁血盟 #88\nCheckGuildChange(2):\n  no guild", output);
            Assert.Contains("LoadShopData within 30 s: 0 request(s) sent", output);
            Assert.Contains("RefreshServerDay:\n  OnNewDay\n  server day 7, shop [3005 烈焰战盔, 3010 星辰之刃]", output);
            Assert.Contains("  logged [Error] 502\n  board []\nGetServerBoard:\n  board [2,3,5]", output);
        }

        [Fact]
        public void ShopLoadsAtMostOncePer30SecondsAndRetriesAFailure()
        {
            using (Start("{\"shop\": [500]}"))
            {
                DataManager manager = DataManager.Instance;
                manager.LoadShopData();
                // The first shop load is answered with 500, so no equipment ids arrive.
                ServerHost.Settle();
                Assert.Empty(manager.PlayerShopData.EquipIds);
                // 1.5 s later a retry is waiting, and settling it fills in the two ids.
                EngineLoop.RunSeconds(1.5f);
                Assert.Equal(1, ConnectServer.Instance.Pending);
                ServerHost.Settle();
                Assert.Equal(2, manager.PlayerShopData.EquipIds.Count);

                // A second load right after a success, inside 30 s, sends no request.
                manager.LoadShopData();
                Assert.Equal(0, ConnectServer.Instance.Pending);
            }
        }

        [Fact]
        public void BoardDropsEntryOneOnDaySixWithPet103()
        {
            using (Start())
            {
                DataManager manager = DataManager.Instance;
                // Day 6 with pet 103 owned drops entry 1 from the board, leaving [2,3,5].
                manager.ServerDay = 6;
                manager.PlayerData.PetData[103] = 1;
                manager.GetServerBoard();
                ServerHost.Settle();
                Assert.Equal("[2,3,5]", manager.ServerBoardData.ToJson());
            }
        }

        [Fact]
        public void AFailedConnectionIsNonZero()
        {
            using (Server server = Start())
            {
                // The server is closed before the request, so the callback gets a non-zero code.
                server.Dispose();
                int code = 0;
                ConnectServer.Instance.GetServerDay((c, data) => code = c);
                ServerHost.Settle();
                Assert.NotEqual(0, code);
            }
        }

        [Fact]
        public void TasksFrom791To799AreDoneAtOneOthersAtTheirTarget()
        {
            int[] tasks = { 791, 799, 100 };
            // Tasks 791 and 799 count as done when their first value is 1, whatever the second
            // value. Task 100 needs its first value to reach its second, here 3 of 3. Each of the
            // two false cases breaks one of these rules.
            Assert.True(new ProgressData(JsonMapper.ToObject("[[1,5],[1,9],[3,3]]"), tasks).IsComplete);
            Assert.False(new ProgressData(JsonMapper.ToObject("[[0,0],[1,9],[3,3]]"), tasks).IsComplete);
            Assert.False(new ProgressData(JsonMapper.ToObject("[[1,5],[1,9],[2,3]]"), tasks).IsComplete);
        }

        [Fact]
        public void DirectUnlockBy901Vip902Coins903Diamonds()
        {
            using (Server server = Start())
            {
                // Clearing the tasks leaves only the direct unlocks able to complete the
                // artifacts.
                server.State["server"]["tasks"] = JsonMapper.ToObject("{}");
                DataManager manager = DataManager.Instance;
                manager.LoadArtifactData();
                ServerHost.Settle();
                ArtifactData artifacts = manager.PlayerArtifactData;
                InventoryManager inventory = InventoryManager.Instance;

                // VIP 9 leaves the warrior weapon incomplete, while VIP 10 completes it with key
                // 1.
                manager.PlayerData.PlayerVip = 9;
                Assert.False(artifacts.IsWeaponProgressComplete(Occupation.Warrior));
                manager.PlayerData.PlayerVip = 10;
                Assert.Equal(1, artifacts.GetWeaponCompleteKey(Occupation.Warrior));

                // 19 of token 9001 and 29 of token 9002 fall short. 20 and 30 complete the wizard
                // suit with key 2 and the witch hunter suit with key 3.
                inventory.RefreshServerToken(JsonMapper.ToObject("{\"9001\": 19, \"9002\": 29}"));
                Assert.False(artifacts.IsSuitProgressComplete(Occupation.Wizard));
                Assert.False(artifacts.IsSuitProgressComplete(Occupation.WitchHunter));
                inventory.RefreshServerToken(JsonMapper.ToObject("{\"9001\": 20, \"9002\": 30}"));
                Assert.Equal(2, artifacts.GetSuitCompeleteKey(Occupation.Wizard));
                Assert.Equal(3, artifacts.GetSuitCompeleteKey(Occupation.WitchHunter));
            }
        }
    }
}
