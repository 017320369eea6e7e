/*
 * Drives custom UI widgets through a simulated engine loop and checks a number bar's clamping, a
 * layered HP bar's colours, a folding menu's combined red dot, the unlock-table lookup behind
 * folded buttons, and large-number formatting. Widget tests begin with EngineLoop.Reset, and some
 * call EngineLoop.Step between building a widget and initialising it.
 */
using Assets.Scripts.Tools;
using Assets.Scripts.Tutorial;
using Assets.Scripts.UI.Customs;
using Assets.Scripts.UI.RedDotTip;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class WidgetControlsTests
    {
        [Fact]
        public void NumberBarClampsTypedAndClickedAmountsAndTakesNegativeInputAsPositive()
        {
            EngineLoop.Reset();
            NumberBar bar = WidgetControls.BuildNumberBar();
            int changes = 0;
            bar.OnNumberChange += () => changes++;
            // The asserts below show 10 as the ceiling and 2 as the floor: "-5" reads as 5, "25"
            // is clamped to 10, and "-1" becomes 1 and is raised to 2.
            bar.Init(3, 10, 2);

            WidgetControls.Type(bar, "-5");
            Assert.Equal(5, bar.GetAmount());
            WidgetControls.Type(bar, "25");
            Assert.Equal(10, bar.GetAmount());
            WidgetControls.Type(bar, "-1");
            Assert.Equal(2, bar.GetAmount());
            // The counter is cleared so that the empty text and the Minus click at the floor are
            // shown to raise no change event.
            changes = 0;
            WidgetControls.Type(bar, "");
            EngineLoop.Click(bar.transform.Find("Minus").gameObject);
            Assert.Equal(2, bar.GetAmount());
            Assert.Equal(0, changes);
            // With a ceiling of 0 the amount still comes out as 1.
            bar.Init(7, 0);
            Assert.Equal(1, bar.GetAmount());
        }

        [Fact]
        public void MultiHpBarColoursEachLayerOverTheOneBelowAndOnlyFinityWrapsPastZero()
        {
            EngineLoop.Reset();
            MultiHpBar bar = WidgetControls.BuildHpBar();
            EngineLoop.Step();
            // Six layers over 6000 HP give 1000 per layer, so losing 700 leaves 300 of the top
            // layer, read as 0.30.
            bar.Init(HpType.Finity, 6, 6000, 6000, true);
            bar.ReduceHp(700);
            EngineLoop.RunSeconds(1f);
            Assert.Equal("front orange 0.30, back red", WidgetControls.Describe(bar));
            // 2500 lost in all leaves 3500, half a layer, so 0.50 with new colours one layer
            // lower.
            bar.ReduceHp(1800);
            EngineLoop.RunSeconds(1f);
            Assert.Equal("front green 0.50, back yellow", WidgetControls.Describe(bar));
            // 6800 lost passes zero by 800, and a Finity bar wraps to 0.20 instead of stopping.
            bar.ReduceHp(4300);
            EngineLoop.RunSeconds(1f);
            Assert.Equal("front green 0.20, back yellow", WidgetControls.Describe(bar));

            bar.Init(HpType.Infinity, 0, 1000, 1000, true);
            Assert.Equal("front green 1.00, back yellow", WidgetControls.Describe(bar));
            // An Infinity bar losing 1200 of 1000 stops at 0.00 rather than wrapping.
            bar.ReduceHp(1200);
            EngineLoop.RunSeconds(1f);
            Assert.Equal("front red 0.00, back green", WidgetControls.Describe(bar));
            bar.ActiveHpImage(false);
            Assert.Equal("front clear 0.00, back clear", WidgetControls.Describe(bar));
        }

        [Fact]
        public void FoldedMenuShowsTheCombinedRedDotOfTheButtonsStillRegistered()
        {
            EngineLoop.Reset();
            GameObject menu = WidgetControls.BuildFlexMenu();
            EngineLoop.Step();
            GameObject flex = menu.transform.Find("Flex").gameObject;
            // Open, the menu shows no red dot even with the skill dot set; it appears only once
            // the menu is folded.
            RedTipControl.Instance.RefreshLocalRedDot(RedDotType.SkillRed, true);
            Assert.Equal("buttons [Button_Skill, Button_Strength, Button_Pet], red dot off", WidgetControls.DescribeMenu(menu));

            EngineLoop.Click(flex);
            Assert.Equal("buttons [], red dot on", WidgetControls.DescribeMenu(menu));
            // Once Button_Skill leaves the flex group, its red dot no longer counts toward the
            // folded menu's dot.
            menu.transform.Find("Button_Skill").GetComponent<FlexButton>().RemoveFlex();
            RedTipControl.Instance.RefreshLocalRedDot(RedDotType.SkillRed, true);
            RedTipControl.Instance.RefreshLocalRedDot(RedDotType.StrengthRed, false);
            Assert.Equal("buttons [], red dot off", WidgetControls.DescribeMenu(menu));

            EngineLoop.Click(flex);
            Assert.Equal("buttons [Button_Strength, Button_Pet], red dot off", WidgetControls.DescribeMenu(menu));
        }

        [Fact]
        public void FoldedBarKeepsAButtonByTheRowOfItsTypeWhateverThatRowsId()
        {
            EngineLoop.Reset();
            // Each row's CtrlType is the opposite of its Id, so a lookup by Id would give the
            // opposite answers.
            SysOpenLvConfig.Fill(new[] { new SysOpenLvConfig { Id = 1, CtrlType = 2, Pos = 1 }, new SysOpenLvConfig { Id = 2, CtrlType = 1, Pos = 0 } });
            ButtonFlexControl.Instance.FlexOut = false;
            Assert.False(ButtonFlexControl.Instance.BtnIsFlexOut((UnlockCheckType)1));
            Assert.True(ButtonFlexControl.Instance.BtnIsFlexOut((UnlockCheckType)2));
            Settings.Load();
        }

        [Fact]
        public void FormatNumberCutsLargeNumbersToOneDecimalOfTheirUnit()
        {
            // 99999 stays whole; 99999999 is 9999.9999万, cut rather than rounded to 9999.9万.
            Assert.Equal("99999", NumberFormater.FormatNumber(99999L));
            Assert.Equal("10万 9999.9万 12.3亿 -25万", string.Join(" ", NumberFormater.FormatNumber(100000L), NumberFormater.FormatNumber(99999999UL),
                NumberFormater.FormatNumber(1234567890UL), NumberFormater.FormatNumber(-250000L)));
        }
    }
}
