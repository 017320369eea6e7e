/*
 * Builds the inspect scenario against a local server: a rank list popup holds a role bar, and
 * clicking the bar sends a request whose reply opens the inspect form. Open loads settings, logs
 * in, loads the combat scene from the server state and builds the prefabs. Run then clicks the
 * bar, settles the server and replays a fixed list of clicks. Pick emulates a toggle group before
 * each click. Print dumps the header, role icons, rings, king weapon badge, visible panels,
 * attributes and model stage after each click.
 */
using System.IO;
using System.Linq;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Base;
using Assets.Scripts.UI.Config;
using Assets.Scripts.UI.Forms.Role;
using Assets.Scripts.UI.ModelStage;
using Assets.Scripts.UI.PopUp.PlayerTitle;
using Assets.Scripts.UI.PopUp.UserCheck;
using Assets.Scripts.UI.UserInFo;
using GameServer;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The scene's rank list popup that holds the role bars.
    /// </summary>
    public class UIRankListForm : BaseForm
    {
    }

    /// <summary>
    /// A click on another player's role bar in the rank list opens the inspect form on
    /// the server's answer; switches role and every tab, opens and closes the attributes, closes.
    /// </summary>
    public static class InspectJob
    {
        /// <summary>
        /// The rank list has no id among the game's forms; the scene gives it one of its own.
        /// </summary>
        public const UIFormId RankList = (UIFormId)100;

        /// <summary>
        /// These serve as both child names and tab order. BuildForm creates the panels in this
        /// order and builds UIList from it, so UIList lines up with the Role, Wing, Skill and Trump
        /// toggles. Panel picks out the skill panel by index 2.
        /// </summary>
        private static readonly string[] Panels = { "RoleUI", "WingUI", "SkillUI", "TrumpUI" };

        public static void Run(string inputPath, TextWriter output)
        {
            // The using block disposes the server when the run ends, after the last click.
            using (Server server = ServerHost.Start(inputPath))
            {
                JsonData others = server.State["server"]["others"];
                // The row is the last entry of others, and its second element is what gets printed
                // for the player.
                JsonData user = others[others.Count - 1]["u"];
                BaseRoleBar bar = Open(server, user);
                EngineLoop.Click(bar.gameObject);
                // This is printed before Settle, so the pending count and the touch state show the
                // moment between the request and its reply.
                output.WriteLine("== click the role bar of {0}: {1} request(s) pending, rank list touch {2}", user[1], ConnectServer.Instance.Pending, Touch());
                ServerHost.Settle();
                // The form is fetched only after Settle, once the reply has been handled.
                UIUserCheckForm form = (UIUserCheckForm)UIManager.Instance.GetForm(UIFormId.UIUserCheckForm);
                Print(output, "reply: the form shows", form);
                // The clicks run in this order: the tabs through Trump, Role_2, back to Wing and
                // Role, SA, Role_1, CloseAttribute, then Close. Each click is followed by a full
                // print.
                foreach (string click in new[] { "Tabs/Wing", "Tabs/Skill", "Tabs/Trump", "RoleSelectBar/Role_2", "Tabs/Wing", "Tabs/Role", "SA", "RoleSelectBar/Role_1", "CloseAttribute", "Close" })
                {
                    Pick(form, click);
                    Print(output, "click " + click, form);
                }
            }
        }

        /// <summary>
        /// The state's player in the combat scene, the model stage, the form's prefab, and the rank
        /// list shown with a role bar inited from the row.
        /// </summary>
        public static BaseRoleBar Open(Server server, JsonData row)
        {
            Settings.Load();
            ServerHost.Login(server);
            // The state goes through ToJson and back, giving the scene its own copy rather than
            // the server's JsonData objects.
            CombatScene.Load(JsonMapper.ToObject(server.State.ToJson()));
            // Print reads ModelMaker.Instance, so the stage object must exist before any print.
            new GameObject("ModelStage").AddComponent<ModelMaker>();
            BuildForm();
            UIRankListForm list = FormScene.Build<UIRankListForm>(RankList, UIFormType.PopUp, false);
            // The bar is parented into the prefab before ShowForm, so the shown form carries it.
            RankJob.BuildBar<BaseRoleBar>("UI/Bars/RoleBar").transform.SetParent(list.transform, false);
            UIManager.Instance.ShowForm(RankList);
            // The bar is looked up under the form UIManager reports as top popup, because that is
            // what the click must reach.
            BaseRoleBar bar = UIManager.Instance.GetTopPopUpForm().GetComponentInChildren<BaseRoleBar>();
            bar.Init(row);
            return bar;
        }

        public static string Touch()
        {
            // Reports whether the top popup's raycaster is enabled, which Run and Print label as
            // the rank list's touch.
            return UIManager.Instance.GetTopPopUpForm().FormRaycaster.enabled ? "on" : "off";
        }

        /// <summary>
        /// A click on the form's child; a toggle's siblings go off first, as a ToggleGroup does.
        /// </summary>
        private static void Pick(Component form, string path)
        {
            Transform target = form.transform.Find(path);
            if (target.GetComponent<Toggle>() != null)
            {
                // GetComponentsInChildren on the parent also finds toggles deeper down and on the
                // parent itself. All of them except the target are turned off before the click.
                // Paths without a Toggle, such as SA, are simply clicked.
                foreach (Toggle toggle in target.parent.GetComponentsInChildren<Toggle>().Where(toggle => toggle.transform != target))
                {
                    toggle.isOn = false;
                }
            }
            EngineLoop.Click(target.gameObject);
        }

        private static void Print(TextWriter output, string title, UIUserCheckForm form)
        {
            Transform root = form.transform;
            output.WriteLine("== {0}: canvas {1}, rank list touch {2}", title, form.FormCanvas.enabled ? "on" : "off", Touch());
            output.WriteLine("  {0} | {1} | reborn {2} | title{3} | power {4}", FormScene.Text(root, "NameLevel"), FormScene.Text(root, "Faction"), FormScene.Shown(root, "Reborn") ? FormScene.Text(root, "Reborn/Lv") : "none",
                Names(root.Find("TitleHub")), FormScene.Text(root, "CombatPower"));
            // Icons that are not interactable get a locked suffix, and rings whose Image is
            // disabled print as empty.
            output.WriteLine("  role {0} | icons {1} | king weapon {2} | rings {3}", FormScene.Text(root, "RoleSelectBar/Name"), string.Join(", ", form.GetComponentsInChildren<UseRoleIcon>().Select(icon =>
                icon.RoleImage.sprite.name + (icon.GetComponent<Toggle>().interactable ? string.Empty : " locked"))), FormScene.Shown(root, "GodWeapon") ? FormScene.Text(root, "GodWeapon/Lv") + " " + root.Find("GodWeapon/Icon").GetComponent<Image>().sprite.name : "hidden",
                FormScene.Shown(root, "Rings") ? string.Join(", ", form.GetComponentsInChildren<SpecialRingIcon>().Select(ring => ring.GetComponent<Image>().enabled ? ring.GetComponent<Image>().sprite.name : "empty")) : "hidden");
            // Only panels whose objects are active are printed, so this part of the output follows
            // the current tab.
            foreach (string panel in Panels.Where(panel => FormScene.Shown(root, panel)))
            {
                output.WriteLine("  {0}: {1}", panel, Panel(root.Find(panel)));
            }
            output.WriteLine("  attributes: " + (FormScene.Shown(root, "Attribute") ? FormScene.Text(root, "Attribute/Text") : "closed"));
            Transform stage = ModelMaker.Instance.transform;
            // The first stage child's y angle is read before and after five frames, and a change
            // prints as turning. An empty stage skips the reading and prints empty.
            float angle = stage.childCount > 0 ? stage.GetChild(0).localEulerAngles.y : 0f;
            EngineLoop.Run(5);
            output.WriteLine("  stage: {0}; preview players: {1}", stage.childCount == 0 ? "empty" : string.Format("{0}{1}, {2}", stage.GetChild(0).name, Names(stage.GetChild(0)),
                stage.GetChild(0).localEulerAngles.y != angle ? "turning" : "still"), form._players.Count == 0 ? "none"
                : string.Join(", ", form._players.Select(player => player.RoleOccupation + " at " + player.CacheTransform.position.x)));
        }

        private static string Panel(Transform panel)
        {
            // The skill panel's rows come from SkillJob.Row, one per SkillItem. Other panels join
            // every Text found under them.
            return panel.name == Panels[2] ? string.Join(" | ", panel.GetComponentsInChildren<SkillItem>().Select(item => SkillJob.Row(item.transform)))
                : string.Join(" | ", panel.GetComponentsInChildren<Text>().Select(text => text.text));
        }

        private static string Names(Transform parent)
        {
            // Each child adds a leading space and brackets, with (Clone) removed. No children give
            // an empty string, so the title prints bare.
            return string.Concat(parent.Cast<Transform>().Select(child => " [" + child.name.Replace("(Clone)", string.Empty) + "]"));
        }

        /// <summary>
        /// The prefab: role bar with five icons, tabs, a panel per tab, attributes, header texts,
        /// title hub, rings and king weapon badge.
        /// </summary>
        private static void BuildForm()
        {
            UIUserCheckForm form = FormScene.Build<UIUserCheckForm>(UIFormId.UIUserCheckForm);
            UserSelectBar bar = FormScene.Add<UserSelectBar>(form, "RoleSelectBar");
            FormScene.Set(bar, "_roleOccuptionText", FormScene.Add<Text>(bar, "Name"));
            // Makes five toggles, Role_1 to Role_5, each also carrying a UseRoleIcon with Icon and
            // Bg images. The private fields are set through FormScene.Set.
            FormScene.Set(bar, "_roleIcons", Enumerable.Range(1, 5).Select(i =>
            {
                FormScene.Add<Toggle>(bar, "Role_" + i);
                UseRoleIcon icon = bar.transform.Find("Role_" + i).gameObject.AddComponent<UseRoleIcon>();
                icon.RoleImage = FormScene.Add<Image>(icon, "Icon");
                FormScene.Set(icon, "_toggleBg", FormScene.Add<Image>(icon, "Bg"));
                return icon;
            }).ToList());
            FormScene.Set(form, "_roleSelectBar", bar);
            // Tabs must exist before the tab buttons, because Child resolves the part of the path
            // before the last slash with Find.
            FormScene.Child(form, "Tabs");
            form.ButtongToggles = new[] { "Role", "Wing", "Skill", "Trump" }.Select(tab => FormScene.Button(form, "Tabs/" + tab).gameObject.AddComponent<Toggle>()).ToArray();
            // Only the Role tab starts on; Pick switches the others later.
            form.ButtongToggles[0].isOn = true;

            form.RoleUI = FormScene.Add<UserRole>(form, Panels[0]);
            form.WingUI = FormScene.Add<UserWing>(form, Panels[1]);
            FormScene.Set(form.WingUI, "_wingText", FormScene.Add<Text>(form.WingUI, "Wing"));
            form.SkillUI = FormScene.Add<UserSkill>(form, Panels[2]);
            FormScene.Set(form.SkillUI, "_skillItems", Enumerable.Range(1, 5).Select(i => SkillJob.BuildRow(form.SkillUI, "Skill_" + i)).ToArray());
            form.TrumpUI = FormScene.Add<UserTrump>(form, Panels[3]);
            FormScene.Set(form.TrumpUI, "_trumpItem", FormScene.Add<Text>(form.TrumpUI, "Trump"));
            FormScene.Set(form.TrumpUI, "_summaryText", FormScene.Add<Text>(form.TrumpUI, "Summary"));
            form.UIList = Panels.Select(panel => form.transform.Find(panel).gameObject).ToArray();

            form.AttributeUI = FormScene.Child(form, "Attribute");
            form.AttributeText = FormScene.Add<Text>(form, "Attribute/Text");
            // The attributes start hidden, so Print reports closed until a click shows them.
            form.AttributeUI.SetActive(false);
            FormScene.Button(form, "SA");
            FormScene.Button(form, "CloseAttribute");
            form.CombatPowerText = FormScene.Add<Text>(form, "CombatPower");
            form.NameAndLevelText = FormScene.Add<Text>(form, "NameLevel");
            form.FactionText = FormScene.Add<Text>(form, "Faction");
            FormScene.Set(form, "RebornLvObtain", FormScene.Child(form, "Reborn"));
            FormScene.Set(form, "RebornLv", FormScene.Add<Text>(form, "Reborn/Lv"));
            form.titleHub = FormScene.Add<TitleHub>(form, "TitleHub");
            FormScene.Set(form, "_specialRinGameObject", FormScene.Child(form, "Rings"));
            // Makes four ring slots under Rings, each with an Image on its own object set as the
            // private _icon.
            FormScene.Set(form, "_specialRings", Enumerable.Range(1, 4).Select(i =>
            {
                SpecialRingIcon ring = FormScene.Add<SpecialRingIcon>(form, "Rings/Ring_" + i);
                FormScene.Set(ring, "_icon", ring.gameObject.AddComponent<Image>());
                return ring;
            }).ToArray());
            FormScene.Set(form, "_godWeaponGo", FormScene.Child(form, "GodWeapon"));
            FormScene.Set(form, "_godWeaponLvText", FormScene.Add<Text>(form, "GodWeapon/Lv"));
            FormScene.Set(form, "_godWeaponImage", FormScene.Add<Image>(form, "GodWeapon/Icon"));
        }
    }
}
