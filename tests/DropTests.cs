/*
 * Tests item drops. It covers the drop job's rolls, quality colours, fly-to targets and pooling,
 * and the range of DropData.GetDropNum. It also checks which particles each quality plays and how
 * long an item waits before it is collected. The theory builds a pool from drop.json, spawns one
 * DropItem and steps the engine until the item deactivates, timing from the first step its trail
 * is active.
 */
using System.IO;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Items;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Example;
using LitJson;
using PathologicalGames;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class DropTests
    {
        [Fact]
        public void JobDropsRolledItemsThatFlyToTheMainPlayerOrTheGuildBattleCaptain()
        {
            string output = Jobs.Run("drop", null);

            Assert.Contains("金币 (White) rolls 3", output);
            Assert.Contains("破旧皮靴 (Green) rolls 0", output);
            Assert.Contains("烈焰战盔 RGBA(1.000, 0.502, 0.000, 1.000) icon Icon/3005", output);
            Assert.Contains("烈焰战盔 recycled at (4.00, 0.00, 2.00)", output);
            Assert.Contains("星辰之刃 recycled at (-3.00, 0.00, -1.00)", output);
            Assert.Contains("particles CollectItem", output);
            Assert.EndsWith("pool: 4 items made, 0 out", output.TrimEnd());
        }

        [Fact]
        public void RollDropsNeverAtRateZeroAndFromMinBelowMaxAtRateOne()
        {
            // Seeding makes the 200 rolls repeat. Rate 0 must always give 0, and rate 1 with min 2
            // and max 4 gives only 2 or 3, never 4.
            Random.InitState(1);
            bool[] seen = new bool[5];
            for (int i = 0; i < 200; i++)
            {
                Assert.Equal(0, new DropData(0f, 2, 4).GetDropNum());
                seen[new DropData(1f, 2, 4).GetDropNum()] = true;
            }
            Assert.Equal(new[] { false, false, true, true, false }, seen);
        }

        [Theory]
        [InlineData(ItemQuality.Epic, null, 0.5f)]
        [InlineData(ItemQuality.Legendary, "DropItem1", 1f)]
        [InlineData(ItemQuality.Artifact, "DropItem2", 1f)]
        public void OnlyLegendaryAndArtifactDropsShowTheirParticleAndWaitLonger(ItemQuality quality, string particle, float wait)
        {
            EngineLoop.Reset();
            SpawnPool pool = DropJob.Build(JsonMapper.ToObject(File.ReadAllText(Data.Path("drop.json"))));
            DropItem item = pool.Spawn("DropItem").GetComponent<DropItem>();
            item.Reset(new BaseItem { ItemName = "x", Quality = quality });
            float settled = 0f;
            while (item.gameObject.activeSelf)
            {
                EngineLoop.Step();
                // Records Time.time once, on the first step where the trail is active; later steps
                // keep that value.
                settled = settled == 0f && item.TrailGameObject.activeSelf ? Time.time : settled;
            }

            Assert.Equal(particle == null ? new[] { "CollectItem" } : new[] { particle, "CollectItem" }, ParticleManager.Instance.Shown);
            // The time from the trail showing to the item deactivating must be the quality's wait
            // plus at most 0.4 s.
            Assert.InRange(Time.time - settled, wait, wait + 0.4f);
        }
    }
}
