/*
 * Drives the notice list form, which scrolls server notices across the banner and fades player
 * messages in and out. It is reached three ways: through the "notices" job, through
 * NoticesJob.Play on a hand-built JSON setup, or by calling ShowNoticePlayer on a built form. Each
 * path starts from EngineLoop.Reset, so the times in the output begin at zero, and output is
 * compared with carriage returns removed.
 */
using System.IO;
using System.Text.RegularExpressions;
using Assets.Scripts.UI.Notice;
using Example;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class NoticeTests
    {
        /// <summary>
        /// Plays one JSON setup with the keys mode, notices and messages into a StringWriter. It
        /// returns the log with "\r" stripped, so the asserts can match on "\n" alone.
        /// </summary>
        private static string Play(string json)
        {
            EngineLoop.Reset();
            StringWriter output = new StringWriter();
            NoticesJob.Play(JsonMapper.ToObject(json), output);
            return output.ToString().Replace("\r", "");
        }

        [Fact]
        public void JobScrollsEveryNoticeTypeThenFadesThePlayerMessages()
        {
            string output = Jobs.Run("notices", null).Replace("\r", "");

            Assert.StartsWith("notices, canvas on\n0.00 s  x 500 to -540: 服务器将于今晚十点维护\n2.60 s  x 500 to -580: 欢迎来到游戏，祝您玩得开心\n", output);
            // The null entry and the unknown chapter add nothing.
            Assert.Equal(20, Regex.Matches(output, " s  x 500 to ").Count);
            // Below the level of setting 3103 the level shows; above it each ten levels are one order.
            Assert.Contains(": 恭喜勇者获得了80级的烈焰战盔\n", output);
            Assert.Contains(": 恭喜勇者锻造出了2阶的星辰之刃\n", output);
            Assert.Contains(": 刺客拦截了勇者的<color=#c000ff>金马车</color>\n", output);
            // "type,id" at ActvSite names the activity (type 7 has none), elsewhere a coloured item.
            Assert.Contains(": 勇者在黄金转盘中获得了<color=#00ff00>小火龙碎片</color>\n", output);
            Assert.Contains(": 勇者在7中获得了<color=#ff0000>星辰之刃</color>\n", output);
            Assert.Contains(": 勇者完成了七日目标战力比拼\n", output);
            Assert.Contains("list done, canvas off\nplayer messages\n0.05 s  canvas on, alpha 1: 你的好友勇者上线了\n3.00 s  canvas on, alpha 0: 你的好友勇者上线了\n"
                + "4.50 s  canvas on, alpha 1: 勇者的战力达到了9999\n7.50 s  canvas on, alpha 0: 勇者的战力达到了9999\n9.00 s  canvas off", output);
        }

        [Fact]
        public void MissingOrUnknownChapterAddsNothingAndExcaliburPartsCountFromOne()
        {
            // Entries are [text, type, args]. Type 301 appears with chapter 99, with no args and
            // with chapter 1, and only chapter 1 yields a line. Types 291 and 292 pass parts 1 and
            // 3, which the asserts expect as the first and third named parts.
            string output = Play("{\"notices\": [[\"开服活动开始\", 0], [\"\", 301, [\"勇者\", 0, 99]], [\"\", 301], [\"\", 301, [\"勇者\", 0, 1]],"
                + " [\"\", 291, [\"勇者\", 1]], [\"\", 292, [\"勇者\", 3, 3]]], \"messages\": []}");

            Assert.Single(Regex.Matches(output, ": 开服活动开始\n"));
            Assert.Contains(": 勇者通关了第1章青石村\n", output);
            Assert.Contains(": 勇者找到了圣剑的剑柄\n", output);
            Assert.Contains(": 勇者找到了圣剑的剑刃，共3次\n", output);
        }

        [Fact]
        public void BannerStaysHiddenInPvPWhileTheListStillScrolls()
        {
            // In Arena mode the log reports the canvas off from the start, yet the notice still
            // scrolls and the list still ends.
            string output = Play("{\"mode\": \"Arena\", \"notices\": [[\"竞技场开启\", 0]], \"messages\": []}");

            Assert.StartsWith("notices, canvas off\n0.00 s  x 500 to -500: 竞技场开启\n", output);
            Assert.Contains(" s  list done, canvas off\n", output);
        }

        [Fact]
        public void NewMessagesCutOffTheShownOnesAndHoldTheirFullTime()
        {
            EngineLoop.Reset();
            UINoticeListForm form = NoticesJob.Build(400f);
            form.ShowNoticePlayer(JsonMapper.ToObject("[[\"甲\", 0], [\"乙\", 0]]"));
            EngineLoop.RunSeconds(2f);
            // The second batch arrives 2 s into the first message. Two seconds later the form
            // shows 丙 at alpha 1, so the new batch replaced 甲 and 乙 instead of queuing behind
            // them.
            form.ShowNoticePlayer(JsonMapper.ToObject("[[\"丙\", 0], [\"丁\", 0]]"));
            EngineLoop.RunSeconds(2f);
            Assert.Equal("丙 1", form.Text_Notice.text + " " + form.BgImage.color.a);
            // 丙 has been shown for 2 s and is still up, so it kept its own full time. Three
            // seconds later 丁 has replaced it at alpha 1.
            EngineLoop.RunSeconds(3f);
            Assert.Equal("丁 1", form.Text_Notice.text + " " + form.BgImage.color.a);
        }
    }
}
