/*
 * Drives a sequence of form operations through UIManager and prints, after each one, the state of
 * every form and the sounds played. BuildForms must run first so that each id has a prefab
 * registered before it is shown. Step wraps each operation, and Extra adds the pet model or help
 * panel state for forms that carry one. The order of steps matters because the closing clicks go
 * to whichever popup is on top at that moment.
 */
using System.IO;
using System.Linq;
using Assets.Scripts.Audio;
using Assets.Scripts.Channel;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Base;
using Assets.Scripts.UI.Config;
using Assets.Scripts.UI.Forms.Main;
using Assets.Scripts.UI.Others.BetaPlayerConfirm;
using Assets.Scripts.UI.PopUp;
using Assets.Scripts.UI.PopUp.Pet;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Forms through UIManager: the main form, a full-screen shop over it, two popups
    /// over that, a button click, each closed again; after each step every form's state and the
    /// sounds played.
    /// </summary>
    public static class FormsJob
    {
        public static void Run(string inputPath, TextWriter output)
        {
            BuildForms();
            UIManager manager = UIManager.Instance;
            UIMainForm main = (UIMainForm)manager.GetForm(UIFormId.UIMainForm);
            // These handlers write into the output of whichever step triggers them, so enter and
            // exit lines appear under that step's title.
            main.OnEnterMainForm += () => output.WriteLine("  main form entered");
            main.OnExitMainForm += () => output.WriteLine("  main form exited");
            Step(output, "show UIMainForm", () => manager.ShowForm(UIFormId.UIMainForm));
            Step(output, "show UIPetShopForm (full-screen)", () => manager.ShowForm(UIFormId.UIPetShopForm));
            Step(output, "show UIBetaPlayerConfirm (popup)", () => manager.ShowForm(UIFormId.UIBetaPlayerConfirm, (PayType)1, 1, 30, null));
            // At this point the top popup is UIBetaPlayerConfirm, so the click lands on its Help
            // button.
            Step(output, "click Help", () => FormScene.Click(manager.GetTopPopUpForm(), "Help"));
            Step(output, "show UIItemAccessForm (popup)", () => manager.ShowForm(UIFormId.UIItemAccessForm));
            // UIItemAccessForm was shown last, so it is the top popup here. The next step's close
            // then reaches UIBetaPlayerConfirm.
            Step(output, "close UIItemAccessForm", () => FormScene.Click(manager.GetTopPopUpForm(), "Close"));
            Step(output, "close UIBetaPlayerConfirm", () => FormScene.Click(manager.GetTopPopUpForm(), "Close"));
            // The shop is a normal form, not a popup, so it is looked up by id instead of as the
            // top popup.
            Step(output, "close UIPetShopForm", () => FormScene.Click(manager.GetForm(UIFormId.UIPetShopForm), "Close"));
            Step(output, "hide UIMainForm", () => output.WriteLine("  held: " + manager.HideForm(UIFormId.UIMainForm)));
        }

        /// <summary>
        /// The prefabs: the main form, the shop with its pet model, the item access popup with its
        /// item icon and the icon pool, and the confirmation popup with its help panel (open in the
        /// prefab).
        /// </summary>
        public static void BuildForms()
        {
            // The main form gets an extra Button_Pet child on top of what BuildMainForm makes.
            FormScene.Button(FormScene.BuildMainForm(), "Button_Pet");
            UIPetShopForm shop = FormScene.Build<UIPetShopForm>(UIFormId.UIPetShopForm);
            shop.DynamicGameObjects = new[] { FormScene.Child(shop, "PetModel") };
            UIItemAccessForm access = FormScene.Build<UIItemAccessForm>(UIFormId.UIItemAccessForm, UIFormType.PopUp, false);
            // _itemIcon is set through FormScene.Set, which also reaches private fields.
            FormScene.Set(access, "_itemIcon", FormScene.Child(access, "ItemIcon").AddComponent<Assets.Scripts.UI.Customs.PureItemIcon>());
            access.ItemText = FormScene.Child(access, "ItemText").AddComponent<UnityEngine.UI.Text>();
            WidgetsJob.BuildIconPool();
            UIBetaPlayerConfirm confirm = FormScene.Build<UIBetaPlayerConfirm>(UIFormId.UIBetaPlayerConfirm, UIFormType.PopUp, false);
            confirm.Tip = FormScene.Child(confirm, "Tip").AddComponent<Text>();
            FormScene.Button(confirm, "Help");
            confirm.HelpGameObject = FormScene.Child(confirm, "HelpPanel");
        }

        private static void Step(TextWriter output, string title, System.Action action)
        {
            output.WriteLine("== " + title);
            action();
            // Passing true includes inactive forms, so hidden and covered forms are listed too.
            foreach (BaseForm form in UIManager.Instance.GetComponentsInChildren<BaseForm>(true))
            {
                output.WriteLine("  {0}: {1}{2}", form.FormId, FormScene.Describe(form), Extra(form));
            }
            BaseForm top = UIManager.Instance.GetTopPopUpForm();
            output.WriteLine("  top popup: " + (top == null ? "none" : top.FormId.ToString()));
            SoundManager sounds = SoundManager.Instance;
            output.WriteLine("  sounds: " + (sounds.PlayedSounds.Count == 0 ? "none" : string.Join(", ", sounds.PlayedSounds)));
            // Clearing after printing makes each step list only the sounds its own action played.
            sounds.PlayedSounds.Clear();
        }

        private static string Extra(BaseForm form)
        {
            if (form is BaseFormWithDynamicObjects dynamic)
            {
                // All returns true for an empty array, so a form with no dynamic objects prints
                // on. The dynamic objects check comes first, so a form that also had help would
                // report only the pet model.
                return ", pet model " + (dynamic.DynamicGameObjects.All(go => go.activeSelf) ? "on" : "off");
            }
            if (form is BaseFormWithHelp help)
            {
                return ", help " + (help.HelpGameObject.activeSelf ? "open" : "closed");
            }
            return string.Empty;
        }
    }
}
