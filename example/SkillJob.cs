using System.IO;
using System.Linq;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Base;
using Assets.Scripts.UI.Config;
using Assets.Scripts.UI.Customs.RoleBar;
using Assets.Scripts.UI.Forms.Skill;
using Assets.Scripts.UI.PopUp;
using Assets.Scripts.UI.Tips;
using Assets.Scripts.UI.UIControl;
using Assets.Scripts.UI.UserInFo;
using Assets.Scripts.UI.UserInFo.Skill;
using GameServer;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The skill form against the server stand-in, then the evolution form, a buff list and
    /// the agreement panel.
    /// </summary>
    public static class SkillJob
    {
        public static void Run(string inputPath, TextWriter output)
        {
            using (Server server = ServerHost.Start(inputPath))
            {
                // The coin the server holds before the tutorial's request, which may reach it while the
                // form opens.
                string coin = server.State["z"]["9001"].ToJson();
                UISkillForm form = Open(server);
                // The pending count is read before Settle, so it counts the requests the action
                // itself sent; the print follows the replies.
                System.Action<string, System.Action> step = (title, action) =>
                {
                    action();
                    output.WriteLine("== {0}: {1} request(s) pending", title, ConnectServer.Instance.Pending);
                    ServerHost.Settle();
                    Print(output, form, server.State["z"]["9001"].ToJson());
                    EngineLoop.RunSeconds(1.1f);
                };
                // Clicks the upgrade button on Skill_1, the template row BuildRow made in the
                // skill list.
                System.Action upgrade = () => EngineLoop.Click(form.SkillList.Find("Skill_1/Button_Upgrade").gameObject);
                output.WriteLine("== open UISkillForm: the UpgradeSkill tutorial upgrades all");
                // Printed before any settling, against the coin read before the form opened, so it
                // shows the form as first drawn.
                Print(output, form, coin);
                // An empty action: this step only settles the tutorial's request.
                step("the tutorial's reply", () => { });
                step("click Role_2", () => FormScene.Click(Bar(), "Bar/Role_2"));
                step("upgrade skill 1", upgrade);
                step("click Button_MaxLevel", () => FormScene.Click(form, "Button_MaxLevel"));
                step("click Role_3", () => FormScene.Click(Bar(), "Bar/Role_3"));
                // The server's coin is cut to 100 in its state before the next upgrade; the step
                // after closes the top popup.
                server.State["z"]["9001"] = 100;
                step("server coin set to 100, upgrade skill 1", upgrade);
                step("close UIItemAccessForm", () => FormScene.Click(UIManager.Instance.GetTopPopUpForm(), "Close"));
                // Clicked outside step, so its replies settle together with the upgrade in the
                // next step.
                FormScene.Click(Bar(), "Bar/Role_1");
                step("click Role_1, upgrade skill 1", upgrade);
                step("click Button_MaxLevel", () => FormScene.Click(form, "Button_MaxLevel"));

                int level = DataManager.Instance.PlayerData.PlayerLevelMute;
                // Both forms are shown for the Crusader occupation at the player's current level;
                // each is closed before the next opens.
                foreach (int skillId in new[] { 408, 406 })
                {
                    output.WriteLine("== show UISkillEvolutionForm: Crusader skill {0} at level {1}", skillId, level);
                    UIManager.Instance.ShowForm(UIFormId.UISkillEvolutionForm, (int)Occupation.Crusader, level, SkillConfig.Get(skillId));
                    BaseForm evolution = UIManager.Instance.GetForm(UIFormId.UISkillEvolutionForm);
                    output.WriteLine("  skill: " + Row(evolution.transform.Find("Skill")));
                    // Passing true also returns inactive bars, so hidden stages are listed.
                    foreach (SkillEvolutionBar bar in evolution.GetComponentsInChildren<SkillEvolutionBar>(true))
                    {
                        output.WriteLine("  {0}: {1} {2}", bar.gameObject.activeSelf ? "shown" : "hidden", FormScene.Text(bar, "Stage"), FormScene.Text(bar, "Desc"));
                    }
                    FormScene.Click(evolution, "Close");
                }

                UIManager.Instance.ShowForm(UIFormId.UIBuffListForm, 5001, 30, "神圣祝福");
                UIBuffListForm buffs = (UIBuffListForm)UIManager.Instance.GetForm(UIFormId.UIBuffListForm);
                Transform list = buffs.transform.Find("BuffInfo");
                // Skips the list's first child, the template Buff bar, and prints each other bar's
                // icon, time, name and whether it is shown.
                System.Action<string> buffList = title => output.WriteLine("== {0}\n  list {1}: {2}", title, list.gameObject.activeSelf ? "shown" : "hidden", string.Join(" | ",
                    list.Cast<Transform>().Skip(1).Select(bar => bar.Find("Icon").GetComponent<Image>().sprite.name + " " + FormScene.Text(bar, "Time") + " " + FormScene.Text(bar, "Name") + (bar.gameObject.activeSelf ? " shown" : " hidden"))));
                // One new buff and one refresh of the buff given on show; the list is printed only
                // after both.
                buffs.PlayerBuffUpdate(5002, 12, "雷霆一击");
                buffs.PlayerBuffUpdate(5001, 28, "神圣祝福");
                buffList("show UIBuffListForm (5001, 30, 神圣祝福), add 5002, refresh 5001");
                UIManager.Instance.HideForm(UIFormId.UIBuffListForm);
                // The same list is printed again after hiding to show what HideForm left.
                buffList("hide UIBuffListForm");

                // The panel is built by hand on a new object; its canvas and raycaster are stored
                // in private fields, and the print reads the same components back after each
                // ShowForm.
                GameObject panel = new GameObject("Agreement");
                UIAgreementForm agreement = panel.AddComponent<UIAgreementForm>();
                FormScene.Set(agreement, "_canvas", panel.AddComponent<Canvas>());
                FormScene.Set(agreement, "_raycaster", panel.AddComponent<GraphicRaycaster>());
                foreach (bool value in new[] { true, false })
                {
                    agreement.ShowForm(value);
                    output.WriteLine("== agreement ShowForm({0}): canvas {1}, raycaster {2}, active {3}", value, panel.GetComponent<Canvas>().enabled,
                        panel.GetComponent<GraphicRaycaster>().enabled, panel.activeSelf);
                }
            }
        }

        /// <summary>
        /// The state's player in the combat scene, the forms' prefabs, the skill form shown. The
        /// state is written afresh, as ToJson() keeps its first text.
        /// </summary>
        public static UISkillForm Open(Server server)
        {
            Settings.Load();
            ServerHost.Login(server);
            JsonWriter writer = new JsonWriter();
            server.State.ToJson(writer);
            // The combat scene gets a fresh parse of the written text, not the server's own
            // JsonData object.
            CombatScene.Load(JsonMapper.ToObject(writer.ToString()));
            // The icon pool and the other job's forms are built before this job's forms, all
            // before ShowForm.
            WidgetsJob.BuildIconPool();
            FormsJob.BuildForms();
            BuildForms();
            UIManager.Instance.ShowForm(UIFormId.UISkillForm);
            return (UISkillForm)UIManager.Instance.GetForm(UIFormId.UISkillForm);
        }

        public static string Row(Transform row)
        {
            // One skill row: icon sprite name and level, then " locked" or the cost, and " *"
            // while the upgrade effect is active.
            return row.Find("Icon").GetComponent<Image>().sprite.name + " " + FormScene.Text(row, "Level") + (row.Find("Lock").gameObject.activeSelf ? " locked" : " cost " + FormScene.Text(row, "Cost"))
                + (row.Find("UpgradeEffect").gameObject.activeSelf ? " *" : string.Empty);
        }

        private static UIRoleSelectBar Bar()
        {
            return (UIRoleSelectBar)UIManager.Instance.GetForm(UIFormId.UIRoleSelectBar);
        }

        private static void Print(TextWriter output, UISkillForm form, string serverCoin)
        {
            RoleSelectBar bar = Bar().SelectBar;
            BaseForm top = UIManager.Instance.GetTopPopUpForm();
            // Prints the selected role, whether the form's raycaster takes touches, and every
            // skill row.
            output.WriteLine("  role {0}, touch {1}\n  skills: {2}", bar.CurrentPlayer.RoleOccupation, form.FormRaycaster.enabled ? "on" : "off",
                string.Join(" | ", form.SkillList.Cast<Transform>().Select(Row)));
            output.WriteLine("  coin {0}, diamond {1}, combat power {2}, to max level {3}{4}; server coin {5}", form.Coin.text, form.Diamond.text, form.AttackNum.text,
                form.MaxLevelCoin.text, form.MaxLevelRedTip.activeSelf ? " (red dot)" : string.Empty, serverCoin);
            // Red dots match players by position: the i-th player reads Role_(i+1)/RedDot. A top
            // popup, when present, is read as a UIItemAccessForm for its item text.
            output.WriteLine("  role dots: {0}\n  tip: {1}; top popup: {2}", string.Join(", ", PlayerController.Instance.GetPlayers().Select((player, i) =>
                player.RoleOccupation + (bar.transform.Find("Role_" + (i + 1) + "/RedDot").gameObject.activeSelf ? " on" : " off"))),
                (TipControl.Instance.LastTip ?? "none").TrimEnd(), top == null ? "none" : top.FormId + " " + ((UIItemAccessForm)top).ItemText.text);
        }

        /// <summary>
        /// The prefabs: the role bar (a button per occupation with its red dot), the skill form
        /// with its template row, the evolution form with its template bar, the buff list.
        /// </summary>
        private static void BuildForms()
        {
            UIRoleSelectBar roles = FormScene.Build<UIRoleSelectBar>(UIFormId.UIRoleSelectBar, UIFormType.Normal, false);
            roles.SelectBar = FormScene.Child(roles, "Bar").AddComponent<RoleSelectBar>();
            // Five buttons, Role_1 to Role_5, the names the steps click and Print reads.
            Button[] buttons = new Button[5];
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i] = FormScene.Button(roles, "Bar/Role_" + (i + 1));
                FormScene.Child(buttons[i], "RedDot");
            }
            FormScene.Set(roles.SelectBar, "_roleButtons", buttons);

            UISkillForm skill = FormScene.Build<UISkillForm>(UIFormId.UISkillForm);
            skill.SkillList = FormScene.Child(skill, "SkillList").transform;
            // Skill_1 is the template row and the one the upgrade action clicks.
            skill.skillItem = BuildRow(skill, "SkillList/Skill_1");
            // The template's Button_Upgrade click calls the template item's UpgradeOnClick.
            FormScene.Button(skill.skillItem, "Button_Upgrade").onClick.AddListener(skill.skillItem.UpgradeOnClick);
            skill.Coin = FormScene.Add<Text>(skill, "Coin");
            skill.Diamond = FormScene.Add<Text>(skill, "Diamond");
            skill.AttackNum = FormScene.Add<Text>(skill, "AttackNum");
            skill.MaxLevelCoin = FormScene.Add<Text>(skill, "MaxLevelCoin");
            // MaxLevelRedTip is the RedDot child under Button_MaxLevel, the button the steps
            // click.
            skill.MaxLevelRedTip = FormScene.Child(FormScene.Button(skill, "Button_MaxLevel"), "RedDot");

            UISkillEvolutionForm evolution = FormScene.Build<UISkillEvolutionForm>(UIFormId.UISkillEvolutionForm);
            FormScene.Set(evolution, "_skillItem", BuildRow(evolution, "Skill"));
            FormScene.Child(evolution, "Bars");
            // Bars/Bar is the single template stage bar, stored as _evolutionBar.
            SkillEvolutionBar stage = FormScene.Child(evolution, "Bars/Bar").AddComponent<SkillEvolutionBar>();
            FormScene.Set(stage, "_stageText", FormScene.Add<Text>(stage, "Stage"));
            FormScene.Set(stage, "_descText", FormScene.Add<Text>(stage, "Desc"));
            FormScene.Set(evolution, "_evolutionBar", stage);

            UIBuffListForm buffs = FormScene.Build<UIBuffListForm>(UIFormId.UIBuffListForm, UIFormType.Normal, false);
            PlayerBuffInfo info = FormScene.Child(buffs, "BuffInfo").AddComponent<PlayerBuffInfo>();
            GameObject buff = FormScene.Child(info, "Buff");
            FormScene.Child(buff.transform, "Icon").AddComponent<Image>();
            FormScene.Add<Text>(buff.transform, "Time");
            FormScene.Add<Text>(buff.transform, "Name");
            // The template Buff bar starts inactive; the buff list print skips it as the first
            // child.
            buff.SetActive(false);
            FormScene.Set(info, "_buffBar", buff.transform);
            FormScene.Set(buffs, "_playerBuffInfo", info);
        }

        public static SkillItem BuildRow(Component form, string path)
        {
            // Builds the icon, level, cost, lock and upgrade effect children Row reads back; the
            // effect starts hidden, so Row's " *" shows only once something activates it.
            SkillItem item = FormScene.Child(form, path).AddComponent<SkillItem>();
            FormScene.Set(item, "_icon", FormScene.Child(item, "Icon").AddComponent<Image>());
            FormScene.Set(item, "_levelText", FormScene.Add<Text>(item, "Level"));
            FormScene.Set(item, "_costText", FormScene.Add<Text>(item, "Cost"));
            FormScene.Set(item, "_lock", FormScene.Child(item, "Lock"));
            item.skillAnimation = FormScene.Child(item, "UpgradeEffect");
            item.skillAnimation.SetActive(false);
            return item;
        }
    }
}
