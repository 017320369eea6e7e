/*
 * Tests the decompose form against an in-process game server. The job decomposes pets, then
 * trumps, and direct tests open the pet tab with a chosen inventory. Open resets the engine loop
 * and writes the held items into the server's "d" state before opening, so the form loads exactly
 * that inventory.
 */
using Assets.Scripts.UI.PopUp.Pet;
using Example;
using GameServer;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class DecomposeTests
    {
        private static UIDecomposeForm Open(Server server, string held)
        {
            EngineLoop.Reset();
            server.State["d"] = JsonMapper.ToObject(held);
            DecomposeJob.Open(server);
            return DecomposeJob.Show(DecomposeType.Pet);
        }

        [Fact]
        public void JobDecomposesPetsThenTrumpsAndTipsWhenNothingIsLeft()
        {
            string output = Jobs.Run("decompose", null);

            Assert.Contains("slots: Icon/5101 | Icon/5103 | Icon/5104\n  rewards: 金币×860 火之魂石×16 风之魂石×12 土之魂石×3", output);
            Assert.Contains("tip: 获得 钻石×30 法宝精华·攻×3 法宝精华·敏×1\n  tokens 9001 250860, 9002 1230; held 7001×16 7003×12 7004×3 7101×3 7103×1", output);
            Assert.Contains("slots: empty trump | empty trump | empty trump\n  rewards: \n  tip: 没有可分解的法宝", output);
        }

        [Fact]
        public void OnlyTheFirstThreeConfiguredPetsAreSlottedAndTheRestStays()
        {
            using (Server server = ServerHost.Start(null))
            {
                // 5105 is listed first but is not among the three slotted ids. It takes a slot
                // only after the first three are decomposed.
                UIDecomposeForm form = Open(server, "[[1, 5105, 2], [1, 5101, 3], [1, 5102, 1], [1, 5103, 1]]");
                Assert.Contains("slots: Icon/5101 | Icon/5102 | Icon/5103\n", DecomposeJob.Screen(form));

                DecomposeJob.Decompose(form);
                Assert.Contains("slots: Icon/5105 | empty pet | empty pet\n", DecomposeJob.Screen(form));
            }
        }

        [Fact]
        public void DecomposeErrorTipsTheCodeAndLeavesTheInventoryAndPreview()
        {
            using (Server server = ServerHost.Start(null))
            {
                // The errors entry makes the server answer petDecompose with code 1401. The screen
                // must then equal the one before except for the tip line, and the form's raycaster
                // stays enabled.
                server.State["server"]["errors"] = JsonMapper.ToObject("{\"petDecompose\": [1401]}");
                UIDecomposeForm form = Open(server, "[[1, 5101, 2]]");
                string before = DecomposeJob.Screen(form);

                DecomposeJob.Decompose(form);
                Assert.Equal(before.Replace("tip: \n", "tip: 操作失败，错误码：1401\n"), DecomposeJob.Screen(form));
                Assert.True(form.FormRaycaster.enabled);
            }
        }
    }
}
