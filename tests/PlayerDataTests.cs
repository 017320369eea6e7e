/*
 * Checks how PlayerServerData is read from player JSON and how its level, title, guild and
 * month-card state then change. Load resets the engine, reads the default player, swaps one
 * top-level key (u, t, g or m) and loads the result. Each test therefore sees the default player
 * apart from that one key. DataManager.Instance values read afterwards follow the same load.
 */
using System;
using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;
using Assets.Scripts.UI.PopUp.Recharge;
using Example;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PlayerDataTests
    {
        /// <summary>
        /// Loads the default player with one key of its JSON replaced.
        /// </summary>
        private static PlayerServerData Load(string key, string json)
        {
            EngineLoop.Reset();
            JsonData player = PlayerDataJob.ReadPlayer(null);
            // The key's whole value is replaced rather than merged, so only what the given JSON
            // holds is present under it.
            player[key] = JsonMapper.ToObject(json);
            return PlayerDataJob.Load(player).PlayerData;
        }

        [Fact]
        public void JobLoadsThePlayerAndRaisesItsLevel()
        {
            string text = Jobs.Run("player-data", null).Replace("\r", "");

            Assert.Contains("level: 2转35级\nlevel +5: 2转40级 (last 20035)\nroles, captain Crusader:\n  Crusader 圣骑士 #3003", text);
            Assert.True(text.IndexOf("  Warrior 战士") < text.IndexOf("  Wizard 法师"));
            Assert.Contains("  2 level 3: 生命:0 攻击:0 防御:104 命中:0 闪避:26", text);
            Assert.Contains("guild 铁血盟 #88, skills 1:3 2:2", text);
            Assert.Contains("101 小火龙: open level 3, can intensify\n  102 雪狐: open level 1\n  103 青鸟: ready\n  104 石甲龟: locked", text);
            // Trump 203 belongs to a class the player has no role of.
            Assert.Contains("Crusader: 生命:1200 攻击:60 防御:60 命中:0 闪避:0 暴击:8 抗暴:0; skills 9:3 8:30 3:200; invincible [3]", text);
            Assert.Contains("all: 204:3 208:1 201:2 202:1\n", text);
            Assert.Contains("GodCard: active\nmonth card PlatinumCard: never bought\nmonth card SuperCard: expired", text);
            Assert.Contains("max levels: intensity 70 star 30 stone 14 wing 7 skill 20", text);
            Assert.Contains("VIP exp addition 20, coin addition 10", text);
            Assert.Contains("level id 10024 of 30 stages, max level: False", text);
        }

        [Fact]
        public void PackedLevelHoldsTheReincarnationAndALevelChangeCanCrossIt()
        {
            // The asserts read 20035 as reincarnation 2, level 35, and later read 30001 as
            // reincarnation 3, level 1. This fits the ten-thousands place holding the
            // reincarnation.
            PlayerServerData player = Load("u", "[20035, \"甲\", 0, 1, 12, 7, \"\"]");
            Assert.Equal(2, (int)player.ReincarnationLevel);
            Assert.Equal(35, (int)player.PlayerLevelMute);
            Assert.Equal("35级", player.GetPlayerLevelText(35));
            // An avatar without a frame takes the free avatar frame 110011.
            Assert.Equal(11, player.PlayerAvatarId);
            Assert.Equal(11, player.PlayerFrameId);

            int reincarnations = 0;
            int levels = 0;
            player.OnReincarnationLevelChanged += () => reincarnations++;
            player.OnPlayerLevelChanged += () => levels++;
            // 20036 stays in reincarnation 2, so only the level event fires. 30001 crosses into 3
            // and fires both events, giving 2 level events and 1 reincarnation event.
            // PlayerLastLevel keeps the packed value from just before, 20036.
            player.UpdatePlayerLevel(20036);
            Assert.Equal(0, reincarnations);
            player.UpdatePlayerLevel(30001);
            Assert.Equal(1, reincarnations);
            Assert.Equal(2, levels);
            Assert.Equal(20036, (int)player.PlayerLastLevel);
            Assert.Equal("3转1级", player.GetLevelString());
            // The intensity cap now follows the TopStreng of reincarnation 3's row.
            Assert.Equal(RebornConfig.Get(3).TopStreng, DataManager.Instance.IntensityMaxLevel);
        }

        [Fact]
        public void TitleAttributeIsItsBasePlusLevelTimesItsAddition()
        {
            // ItemTitleConfig 2: defence 80 and agility 20, plus 8 and 2 a level.
            PlayerServerData player = Load("t", "[[2, 4]]");
            // [[2, 4]] gives title 2 at level 4. Defence is 80 + 4 * 8 = 112 and agility is 20 + 4
            // * 2 = 28.
            CombatAttribute title = player.GetActiveTitleAttribute(2);
            Assert.Equal(112f, title.Def);
            Assert.Equal(28f, title.AgiNum);

            // After level 0 the same title object reads the base 80, and the shared combat
            // attribute shows 80 as well.
            player.UpdateTitleLevel(2, 0);
            Assert.Equal(80f, title.Def);
            Assert.Equal(80f, player.ShareCombatAttribute.Def);
        }

        [Fact]
        public void GuildNeedsANameAndLeavingDropsItsSkills()
        {
            // An empty name leaves the player outside a guild, though the id 7 is still kept.
            PlayerServerData player = Load("g", "[\"\", {\"1\": 3}, 7]");
            Assert.False(player.IsInGuild);
            Assert.Equal(7, player.GuilDId);

            int changes = 0;
            player.OnGuildChanged += () => changes++;
            player.JoinInGuild("新盟", 9);
            Assert.True(player.IsInGuild);
            player.QuitGuild();
            Assert.False(player.IsInGuild);
            Assert.Empty(player.GuildSkillData);
            // Joining and quitting each raise OnGuildChanged once, and quitting empties the guild
            // skills.
            Assert.Equal(2, changes);
        }

        [Fact]
        public void MonthCardTimeZeroMeansNeverBought()
        {
            int now = GameConst.SwitchUTCTime(DateTime.Now);
            // The three card times are 0, a minute ago and a day ahead, in the order GodCard,
            // PlatinumCard, SuperCard. Only the future time counts as active.
            PlayerServerData player = Load("m", "[0, " + (now - 60) + ", " + (now + 86400) + "]");
            Assert.False(player.IsMonthCardActive(MonthCardType.GodCard));
            Assert.False(player.IsMonthCardActive(MonthCardType.PlatinumCard));
            Assert.True(player.IsMonthCardActive(MonthCardType.SuperCard));
            // Only VIP 5 at 2 a level is left of the bonuses.
            Assert.Equal(10, DataManager.Instance.GetVipExpAddition());
            Assert.Equal(0, DataManager.Instance.GetVipCoinAddition());
        }
    }
}
