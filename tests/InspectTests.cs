/*
 * Tests inspecting another player. The job opens the view from a role bar, prints each tab and the
 * preview stage, and then closes it. A direct test checks that a server error code is only written
 * to the log. The job must log no message starting with "[Error]".
 */
using System.Linq;
using Assets.Scripts.UI.Base;
using Assets.Scripts.UI.Tips;
using Example;
using GameServer;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class InspectTests
    {
        [Fact]
        public void JobShowsEveryTabOfTheInspectedPlayerAndCleansUpOnClose()
        {
            string output = Jobs.Run("inspect", null);

            Assert.DoesNotContain(Debug.Messages, message => message.StartsWith("[Error]"));
            Assert.Contains("1 request(s) pending, rank list touch off", output);
            Assert.Contains("2转35级    南山剑客 | 公会：铁血盟 | reborn 2 | title [Titles/2]", output);
            Assert.Contains("role 圣骑士 | icons Icon/2004, Icon/2002, Icon/2000 locked", output);
            Assert.Contains("king weapon +4 KingWeaponLv/3 | rings empty, Icon/2005, empty, empty", output);
            Assert.Contains("WingUI: 2阶 生命+1000 攻击+100 防御+50", output);
            Assert.Contains("SkillUI: Icon/404 15级", output);
            Assert.Contains("TrumpUI: 生命+800 攻击+60 防御+40 暴击+8 | 圣光盾 ★★ | 圣光盾·真 ★", output);
            Assert.Contains("TrumpUI: 生命+300 防御+10 | 玄冰杖 ★\n", output.Replace("\r", ""));
            Assert.Contains("stage: Crusader [Models/Wing/2], turning", output);
            Assert.Contains("stage: Wizard, still", output);
            // The last "== " block is the close step, which must turn the canvas off, give touch
            // back to the rank list and empty the stage.
            string closed = output.Split("== ").Last();
            Assert.StartsWith("click Close: canvas off, rank list touch on", closed);
            Assert.Contains("rings hidden", closed);
            Assert.Contains("stage: empty; preview players: none", closed);
        }

        [Fact]
        public void ErrorCodeIsOnlyLogged()
        {
            EngineLoop.Reset();
            using (Server server = ServerHost.Start(null))
            {
                BaseRoleBar bar = InspectJob.Open(server, JsonMapper.ToObject("[30, \"无名\", 0, 100, 10001, 99999]"));
                // Clicking the bar sends the request, and Settle lets the server answer. The 1201
                // code only reaches Debug.Messages: no tip is shown and touch is back on.
                EngineLoop.Click(bar.gameObject);
                ServerHost.Settle();

                Assert.Contains("[Error] 1201", Debug.Messages);
                Assert.Null(TipControl.Instance.LastTip);
                Assert.Equal("on", InspectJob.Touch());
            }
        }
    }
}
