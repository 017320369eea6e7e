/*
 * Checks rank bars and the PvP end header: rank text and backgrounds, month-card icons and the
 * super-card banner. Prefab resets the engine, loads the default player and builds the prefab from
 * UI/Bars/RankBar. Bar then fills a bar from a fixed JSON row whose last value is the rank. Image
 * finds a named child's Image so the asserts can read its colour and sprite.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.UI.Base;
using Assets.Scripts.UI.PopUp.Recharge;
using static Assets.Scripts.UI.PopUp.Recharge.MonthCardType;
using Example;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class RankTests
    {
        /// <summary>
        /// Card times in seconds: the asserts treat Live as still running and Expired as over.
        /// </summary>
        private const string Live = "2000000000";
        private const string Expired = "1500000000";

        private static BaseRankBar Prefab()
        {
            EngineLoop.Reset();
            PlayerDataJob.Load(PlayerDataJob.ReadPlayer(null));
            return RankJob.BuildBar<BaseRankBar>("UI/Bars/RankBar");
        }

        private static BaseRankBar Bar(BaseRankBar prefab, int rank)
        {
            // Only the eighth value, the rank, varies between bars; every other field is fixed.
            return RankJob.RankBar(prefab, JsonMapper.ToObject("[7,10,\"甲\",0,10001,100,\"\"," + rank + "]"), null);
        }

        private static Image Image(Component bar, string path)
        {
            return bar.transform.Find(path).GetComponent<Image>();
        }

        [Fact]
        public void JobInitsBarsAndThePvPEndHeader()
        {
            string output = Jobs.Run("rank", null);

            Assert.Contains("role 2转35级 星河旅人 | power 18.6万 | VIP 5 | avatar Icon/1112 frame Icon/1203", output);
            Assert.Contains("云中鹤 | power 98000 | no VIP", output);
            Assert.Contains("month MonthCard/3 card RankMonthCard/SuperCard, banner Effects/SuperCardBanner(Clone) | 公会：风云阁", output);
            Assert.Contains("rank \"3\" bg ArenaBg/3 frame RankBg/3 | month MonthCard/1 card RankMonthCard/GodCard | no guild", output);
            Assert.Contains("| rank \"12\" bg clear frame RankBg/12 | month MonthCard/1 card RankMonthCard/GodCard", output);
            string header = "<color=#EAB600FF>2转35级</color>星河旅人 [Icon/1112 Icon/1203] power " + PlayerController.Instance.CombatPower + " vs <color=#EAB600FF>1转40级</color>北境狼王 [Icon/1101 Icon/1202] power 95000";
            Assert.Contains("(Arena): " + header, output);
            Assert.Contains("(GuildBattle): " + header, output);
        }

        [Fact]
        public void LastLiveMonthCardWinsAndOnlyTheSuperCardShowsTheBanner()
        {
            BaseRankBar bar = Bar(Prefab(), 1);
            int children = bar.transform.childCount;
            // Each case lists card times in card order, and the last live card sets the type while
            // zero and expired times are skipped. For example, live,live,expired gives the second
            // card, and live,0,live gives the third. A lone expired time and null both give None.
            foreach ((string cards, MonthCardType type) in new[] { (Live + "," + Live + "," + Expired, PlatinumCard), (Live + ",0," + Live, SuperCard),
                (Live + ",0,0", GodCard), ("0,0," + Live, SuperCard), (Expired + ",0", None), (null, None) })
            {
                bar.CheckMonthCard(cards == null ? null : JsonMapper.ToObject("[" + cards + "]"));
                Assert.Equal(type != None, Image(bar, "Month").gameObject.activeSelf);
                Assert.Same(SpriteManager.Instance.GetRankMonthCardSprite(type), Image(bar, "RankMonthCard").sprite);
                // Only SuperCard adds ", banner" to the bar's description.
                Assert.Equal(type == SuperCard, RankJob.Describe(bar).Contains(", banner"));
            }
            // The banner is made once, then only switched on and off.
            Assert.Equal(children + 1, bar.transform.childCount);
        }

        [Fact]
        public void TopThreeRanksGetTheirBackgroundOthersAClearOneAndNoRankItsMarker()
        {
            BaseRankBar prefab = Prefab();
            SpriteManager sprites = SpriteManager.Instance;
            foreach (int rank in new[] { 1, 2, 3, 4, 9, 0, -1 })
            {
                BaseRankBar bar = Bar(prefab, rank);
                Image bg = Image(bar, "RankBg");
                // Ranks 1 to 3 get a white background with their arena sprite. Ranks 4, 9, 0 and
                // -1 get a clear background and no sprite. The frame always takes GetRankBgSprite
                // of the same rank.
                bool top = rank > 0 && rank < 4;
                Assert.Equal(top ? Color.white : Color.clear, bg.color);
                Assert.Same(top ? sprites.GetArenaBgSprite(rank) : null, bg.sprite);
                Assert.Same(sprites.GetRankBgSprite(rank), Image(bar, "RankFrame").sprite);
                // Rank 0 and below print an empty rank followed by the no-rank marker.
                Assert.Contains(rank > 0 ? "rank \"" + rank + "\" bg" : "rank \"\" no-rank bg", RankJob.Describe(bar));
            }
        }
    }
}
