/*
 * Covers player combat status. The combat job prints a series of builds, hits, leeches, revives
 * and level-ups, and direct tests check one captain's PlayerStatus built from the default player
 * data. Captain resets the engine loop, reads the player, applies an optional edit to its JSON,
 * builds the combat scene and returns the first alive player's status, so every test gets a fresh
 * captain. Bare cuts the data down so that attribute totals come from the level and the asserted
 * extras only.
 */
using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Example;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CombatTests
    {
        /// <summary>
        /// The captain's status after loading the default player, changed as given.
        /// </summary>
        private static PlayerStatus Captain(Action<JsonData> change = null)
        {
            EngineLoop.Reset();
            JsonData player = PlayerDataJob.ReadPlayer(null);
            if (change != null)
            {
                // The edit runs before CombatJob.Build, so the status is built from the changed
                // data.
                change(player);
            }
            CombatJob.Build(player);
            return PlayerController.Instance.GetAlivePlayers()[0].MainPlayerStatus;
        }

        /// <summary>
        /// A lone Crusader at the packed level, with nothing on top of its level attribute.
        /// </summary>
        private static void Bare(JsonData player, int level)
        {
            // Index 0 of "u" takes the packed level. The tests pass 35 for a plain captain and
            // 20035 for the reborn case.
            player["u"][0] = level;
            // A single role entry is kept, and the other lists are emptied so they add nothing to
            // the totals.
            player["r"] = JsonMapper.ToObject("[{\"i\":1,\"o\":4,\"y\":[1,0,0,0,0],\"w\":0,\"k\":0,\"a\":[],\"s\":[]}]");
            player["p"] = JsonMapper.ToObject("[]");
            player["t"] = JsonMapper.ToObject("[]");
            player["s"] = JsonMapper.ToObject("[]");
            player["g"] = JsonMapper.ToObject("[\"\", {}, 0]");
        }

        [Fact]
        public void JobBuildsEachRoleAndRunsTheHitSeries()
        {
            string text = Jobs.Run("combat", null).Replace("\r", "");

            Assert.StartsWith("Crusader 2转35级 (id 100864, lcc 3.38): power ", text);
            Assert.Contains("\nWarrior 2转35级", text);
            Assert.Contains("\nWizard 2转35级", text);
            Assert.Contains("damage x1 taken x1, bar [|初出茅庐|hp 18413 1]", text);
            Assert.Contains("hit 1000 -> dead False: hp 17413/18413, bar [|初出茅庐|hp 17413 0.946]", text);
            Assert.Contains("reset: hp 18413/18413,", text);
            Assert.Contains("  invincible skill, levels [3]\npvp hit 15651 -> dead False: hp 2762/18413 invincible", text);
            Assert.Contains("leech 300: hp 17713/18413, bar [|初出茅庐|hp 17713 0.962]\n  text pr \"+300\"", text);
            Assert.Contains("pvp hit 18413 -> dead False: hp 5523/18413 invincible, bar [|初出茅庐|hp 5523 0.3]\n  text par \"复活\"", text);
            Assert.Contains("pvp hit 18413 -> dead True: hp 0/18413 dead", text);
            Assert.Contains("level up to 2转40级: hp 9640/19282", text);
            Assert.Contains("particles: PlayerReborn", text);
        }

        [Fact]
        public void HitAndCritRatesAreCappedBeforeAdditions()
        {
            PlayerStatus status = Captain();
            // Both rates start below 0.8. After SetLcc, the asserted values are the caps: 0.8 for
            // hit rate and 0.99 for crit rate.
            Assert.True(status.Dex < 0.8f && status.Crt < 0.8f);

            status.SetLcc(0.01f);

            Assert.Equal(0.8f, status.Dex);
            Assert.Equal(0.99f, status.Crt);
        }

        [Fact]
        public void PvPLastStandLeavesOneHpThenReviveCuresItsShare()
        {
            PlayerStatus status = Captain();
            GameManager.Instance.CurrentMode = GameMode.Arena;
            long maxHp = status.MainAttribute.MaxHp;

            // In the arena, a PvP hit of twice max HP does not kill. It leaves 1 HP and makes the
            // captain invincible, and that state is over within 4 s of frames.
            Assert.False(status.ApplyPvPDamage(maxHp * 2));
            Assert.Equal(1, status.Hp);
            Assert.True(status.IsInvincible());

            EngineLoop.RunSeconds(4f);
            Assert.False(status.IsInvincible());
            // Treasure 208 gives a revive of 30.
            Assert.False(status.ApplyPvPDamage(maxHp));
            // Once invincibility has ended, a full hit triggers the revive and leaves 30% of max
            // HP. With max 18413, (long)(18413 * 0.3f) gives 5523, as in the job output.
            Assert.Equal((long)(maxHp * 0.3f), status.Hp);

            // With the revive used up, the third full hit kills and leaves HP at 0.
            Assert.True(status.ApplyPvPDamage(maxHp));
            Assert.Equal(0, status.Hp);
        }

        [Fact]
        public void PvPHitOfExactlyTheHpLeftKillsWithoutLastStand()
        {
            PlayerStatus status = Captain(player => Bare(player, 35));
            GameManager.Instance.CurrentMode = GameMode.Arena;

            // A hit equal to the HP left kills at once, with no 1 HP last stand.
            Assert.True(status.ApplyPvPDamage(status.Hp));
            Assert.False(status.IsAlive());
        }

        [Fact]
        public void RecycledStatusNoLongerFollowsThePlayerData()
        {
            Captain();
            BasePlayer captain = PlayerController.Instance.GetAlivePlayers()[0];
            // After Recycle, refreshing the shared combat attribute no longer reaches this status,
            // so its base attribute is null.
            captain.Recycle();

            DataManager.Instance.PlayerData.RefreshShareCombatAttribute();
            Assert.Null(captain.MainPlayerStatus.GetBaseAttribute());
        }

        [Fact]
        public void AttributeRebuildKeepsTheHpRatio()
        {
            PlayerStatus status = Captain();
            long oldMax = status.MainAttribute.MaxHp;
            // Taking 2/5 of max HP leaves a ratio of 0.6. After five more levels and LevelUp, the
            // new max is higher and the ratio must match to three decimals.
            status.ApplyDamage(oldMax * 2 / 5);
            double ratio = status.Hp / (double)oldMax;

            DataManager.Instance.PlayerData.UpdatePlayerLevel(DataManager.Instance.PlayerData.PlayerLevel + 5);
            status.LevelUp();

            Assert.True(status.MainAttribute.MaxHp > oldMax);
            Assert.Equal(ratio, status.Hp / (double)status.MainAttribute.MaxHp, 3);
        }

        [Fact]
        public void ActivePetsAddTheirConfigAttributeTimesTheirLevel()
        {
            PlayerStatus status = Captain(player =>
            {
                Bare(player, 35);
                // Pets 101 and 105 are added with the second values 3 and 2; with the per-level
                // gains in the next comment, these give +60 attack and +400 hp.
                player["p"] = JsonMapper.ToObject("[[101, 3], [105, 2]]");
            });
            // Pet 101 gives attack 20 a level, pet 105 hp 200 a level.
            Assert.Equal(5850 + 400, status.GetBaseAttribute().MaxHp);
            Assert.Equal(405 + 60, status.GetBaseAttribute().Atk, 2);
        }

        [Fact]
        public void RebornAddsAShareOfTheStandLevelToTheLevelAttribute()
        {
            PlayerStatus plain = Captain(player => Bare(player, 35));
            // A bare plain captain at level 35 has 5850 max HP and an lcc of 2.25.
            Assert.Equal(5850, plain.GetBaseAttribute().MaxHp);
            Assert.Equal(2.25f, plain.GetLcc(), 3);

            PlayerStatus reborn = Captain(player => Bare(player, 20035));
            // Reborn 2: level 35 times 1.2, half of stand level 35 floored, then hp +2000 and attack +200.
            Assert.Equal(7020 + 2925 + 2000, reborn.GetBaseAttribute().MaxHp);
            Assert.Equal(486 + 202 + 200, reborn.GetBaseAttribute().Atk, 2);
            // Reborn also multiplies lcc by 1.5 over the plain 2.25, giving 3.375.
            Assert.Equal(2.25f * 1.5f, reborn.GetLcc(), 3);
        }

        [Fact]
        public void SuperMonthCardRaisesDamageDealtAndCutsDamageTaken()
        {
            // With only the third entry of "m" set, the status gains 1.1 damage addition and 0.9
            // damage reduction.
            PlayerStatus status = Captain(player => player["m"] = JsonMapper.ToObject("[0, 0, 2000000000]"));

            Assert.Equal(1.1f, status.DamageAddition);
            Assert.Equal(0.9f, status.DamageReduction);
        }
    }
}
