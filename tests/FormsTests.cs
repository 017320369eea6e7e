/*
 * Tests UIManager's form stack. It checks how full-screen and pop-up forms cover the forms below,
 * how closing uncovers them, and what a clearing HideOther form does. It also checks the
 * parameters OnFormShow receives. ProbeForm records the array each show passes and lets a test
 * call ShowForm from inside a form. The job test splits its output on "== " into titled steps.
 */
using System.Linq;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Base;
using Assets.Scripts.UI.Config;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class FormsTests
    {
        private class ProbeForm : BaseForm
        {
            public object[] Shown;

            /// <summary>
            /// Calls the base first so normal show handling still runs, then keeps the array it was
            /// given.
            /// </summary>
            public override void OnFormShow(params object[] param)
            {
                base.OnFormShow(param);
                Shown = param;
            }

            public void Open(UIFormId formId)
            {
                ShowForm(formId);
            }
        }

        private static string Step(string output, string title)
        {
            // Returns the first "== " block whose text starts with the title; First throws if no
            // block does.
            return output.Split("== ").First(step => step.StartsWith(title));
        }

        [Fact]
        public void JobCoversAndDiscoversFormsAndPlaysTheirSounds()
        {
            string output = Jobs.Run("forms", null);

            string shown = Step(output, "show UIMainForm");
            Assert.Contains("main form entered", shown);
            Assert.Contains("sounds: OpenForm", shown);
            string popUp = Step(output, "show UIItemAccessForm");
            Assert.Contains("UIPetShopForm: canvas on, touch off, layer 5, x 0, pet model off", popUp);
            Assert.Contains("UIBetaPlayerConfirm: canvas on, touch off, layer 5, x 0, help open", popUp);
            string closed = Step(output, "close UIItemAccessForm");
            Assert.DoesNotContain("UIItemAccessForm:", closed);
            Assert.Contains("UIBetaPlayerConfirm: canvas on, touch on", closed);
            Assert.Contains("sounds: Click", closed);
            Assert.Contains("UIPetShopForm: canvas off, touch off, layer 2, x 10000, pet model off", Step(output, "close UIPetShopForm"));
            Assert.Contains("main form exited", Step(output, "hide UIMainForm"));
        }

        [Fact]
        public void CoverReachesDownToTheFirstFullScreenFormAndClearingHidesTheRest()
        {
            EngineLoop.Reset();
            FormsJob.BuildForms();
            // The role select bar is built as a Normal form with false as its third argument. The
            // main form stays discovered with it shown.
            FormScene.Build<ProbeForm>(UIFormId.UIRoleSelectBar, UIFormType.Normal, false);
            ProbeForm clearing = FormScene.Build<ProbeForm>(UIFormId.UISetForm);
            clearing.ShowMode = UIShowFormMode.HideOther;
            clearing.IsClearStack = true;
            UIManager manager = UIManager.Instance;
            manager.ShowForm(UIFormId.UIMainForm);
            manager.ShowForm(UIFormId.UIRoleSelectBar);
            BaseForm main = manager.GetForm(UIFormId.UIMainForm);
            BaseForm bar = manager.GetForm(UIFormId.UIRoleSelectBar);
            Assert.True(main.IsDiscover);

            // A pop-up covers every form down to the first full-screen one, so both bar and main
            // are covered, and closing it uncovers both.
            manager.ShowForm(UIFormId.UIItemAccessForm);
            Assert.False(bar.IsDiscover);
            Assert.False(main.IsDiscover);
            FormScene.Click(manager.GetTopPopUpForm(), "Close");
            Assert.True(bar.IsDiscover && main.IsDiscover);

            manager.ShowForm(UIFormId.UIPetShopForm);
            Assert.False(bar.IsDiscover || main.IsDiscover);
            // HideForm returns true for the shown pet shop form and uncovers bar and main again.
            Assert.True(manager.HideForm(UIFormId.UIPetShopForm));
            Assert.True(bar.IsDiscover && main.IsDiscover);

            manager.ShowForm(UIFormId.UIItemAccessForm);
            BaseForm popUp = manager.GetTopPopUpForm();
            // Showing the clearing HideOther form empties the pop-up stack and disables both
            // canvases below.
            manager.ShowForm(UIFormId.UISetForm);
            Assert.True(popUp == null);
            Assert.False(main.FormCanvas.enabled || bar.FormCanvas.enabled);
        }

        [Fact]
        public void OnFormShowAlwaysGetsAnArray()
        {
            EngineLoop.Reset();
            FormScene.Build<ProbeForm>(UIFormId.UISetForm);
            FormScene.Build<ProbeForm>(UIFormId.UIItemAccessForm, UIFormType.PopUp);
            UIManager manager = UIManager.Instance;

            // Passing null still gives OnFormShow an empty array, as does ShowForm called from
            // inside a form with no params.
            manager.ShowForm(UIFormId.UISetForm, null);
            ProbeForm form = (ProbeForm)manager.GetForm(UIFormId.UISetForm);
            Assert.Empty(form.Shown);
            form.Open(UIFormId.UIItemAccessForm);
            Assert.Empty(((ProbeForm)manager.GetTopPopUpForm()).Shown);
            manager.ShowForm(UIFormId.UISetForm, "gift");
            Assert.Equal(new object[] { "gift" }, form.Shown);
        }
    }
}
