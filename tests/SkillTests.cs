/*
 * Checks the skill form: the cost of each upgrade, the cost to raise all skills to the cap, and
 * what the max-level button sends or shows. Open writes the level, coin and captain skill levels
 * into the server state, marks the skill-upgrade tutorial section done, then opens the form. Step
 * picks one "== " section of the job output by its title.
 */
using System.Linq;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;
using Assets.Scripts.Tutorial;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Forms.Skill;
using Assets.Scripts.UI.Tips;
using Example;
using GameServer;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SkillTests
    {
        private static string Step(string output, string title)
        {
            // Throws if no section starts with the title, since First finds no match.
            return output.Split("== ").First(step => step.StartsWith(title));
        }

        /// <summary>
        /// The skill form on the default state with the tutorial done, the captain Crusader's skill
        /// levels, the player's level and coin set.
        /// </summary>
        private static UISkillForm Open(Server server, int level, int coin, params int[] skills)
        {
            EngineLoop.Reset();
            // Only the first skills.Length levels are replaced. The rest keep what the server
            // state holds, including values written by an earlier Open on the same server.
            server.State["u"][0] = level;
            server.State["z"]["9001"] = coin;
            JsonData skillLevels = server.State["r"][2]["y"];
            for (int i = 0; i < skills.Length; i++)
            {
                skillLevels[i] = skills[i];
            }
            TutorialManager.Instance.CompleteSection(TutorialSection.UpgradeSkill, 0f);
            return SkillJob.Open(server);
        }

        [Fact]
        public void JobUpgradesSkillsAndShowsTheServersRefusals()
        {
            string output = Jobs.Run("skill", null);

            Assert.Contains("Icon/408 6级 cost 600\n", Step(output, "open UISkillForm"));
            string tutorial = Step(output, "the tutorial's reply");
            Assert.Contains("Icon/408 20级 cost 2000\n", tutorial);
            Assert.Contains("to max level 0; server coin 206800", tutorial);
            string one = Step(output, "upgrade skill 1");
            Assert.Contains("Icon/104 13级 +1 cost 1300 * | Icon/105 10级 cost 1000 |", one);
            Assert.Contains("coin 20.5万, diamond 1200, combat power 7472, to max level 41900 (red dot)", one);
            Assert.Contains("Icon/106 20级 cost 2000 * | Icon/107 技能未开启 locked", Step(output, "click Button_MaxLevel"));
            Assert.Contains("top popup: UIItemAccessForm 金币 ×163700", Step(output, "server coin set to 100"));
            Assert.Contains("tip: 技能已达本转最高等级; top popup: none", Step(output, "click Role_1, upgrade skill 1"));
            string evolution = Step(output, "show UISkillEvolutionForm: Crusader skill 406");
            Assert.Contains("shown: 1阶", evolution);
            Assert.Contains("hidden: <color=#808080>3阶</color><color=#ff0000>(升至40级激活)</color>", evolution);
            Assert.Contains("list hidden: Icon/5001 28秒 神圣祝福 hidden | Icon/5002 12秒 雷霆一击 hidden", Step(output, "hide UIBuffListForm"));
            Assert.Contains("ShowForm(False): canvas False, raycaster False, active False", output);
        }

        [Fact]
        public void CostToTheCapSumsEachStepAndStopsAtThePlayersLevelBeforeReincarnation()
        {
            using (Server server = ServerHost.Start(null))
            {
                // With the default skills at 20035 the cost to the cap is 43200. The coin exactly
                // covers it, so the red tip shows.
                UISkillForm form = Open(server, 20035, 43200);
                Assert.Equal("43200", form.MaxLevelCoin.text);
                Assert.True(form.MaxLevelRedTip.activeSelf);

                // Level 8, reincarnation 0 (TopSkill 10): only skill 5 is below 8, levels 6 and 7.
                form = Open(server, 8, 1000);
                // The two steps cost 600 and 700, which is 100 times the level. That makes 1300,
                // more than the 1000 coin, so the red tip is off.
                Assert.Equal("1300", form.MaxLevelCoin.text);
                Assert.False(form.MaxLevelRedTip.activeSelf);
            }
        }

        [Fact]
        public void MaxLevelButtonSendsOnlyWhenASkillCanRiseElseTheLastSkillPicksTheTip()
        {
            using (Server server = ServerHost.Start(null))
            {
                // Level 15 is reincarnation 0, and all five skills already stand at its cap of 10.
                // Nothing is sent and the max-skill tip shows.
                UISkillForm form = Open(server, 15, 250000, 10, 10, 10, 10, 10);
                FormScene.Click(form, "Button_MaxLevel");
                Assert.Equal(0, ConnectServer.Instance.Pending);
                Assert.Equal(GameConst.StringMaxSkillLevel, TipControl.Instance.LastTip);

                // Only skill 5 can rise, from 19 to 20, but 100 coin is not enough. Nothing is
                // sent and the item access form opens on top.
                form = Open(server, 20035, 100, 20, 20, 20, 20, 19);
                FormScene.Click(form, "Button_MaxLevel");
                Assert.Equal(0, ConnectServer.Instance.Pending);
                Assert.Equal(UIFormId.UIItemAccessForm, UIManager.Instance.GetTopPopUpForm().FormId);

                // Skill 1 is short of coin, but the capped skill 5 is checked last.
                form = Open(server, 20035, 100, 19, 20, 20, 20, 20);
                FormScene.Click(form, "Button_MaxLevel");
                Assert.Equal(GameConst.StringMaxSkillRebornLevel, TipControl.Instance.LastTip);
                Assert.Null(UIManager.Instance.GetTopPopUpForm());

                // With enough coin one request goes out, and after settling, skill 1's row shows
                // level 20.
                form = Open(server, 20035, 250000, 19, 20, 20, 20, 20);
                FormScene.Click(form, "Button_MaxLevel");
                Assert.Equal(1, ConnectServer.Instance.Pending);
                ServerHost.Settle();
                Assert.StartsWith("Icon/404 20级", SkillJob.Row(form.SkillList.Find("Skill_1")));
            }
        }
    }
}
