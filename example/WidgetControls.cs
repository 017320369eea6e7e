/*
 * Builds stand-alone UI controls in code, drives each through scripted inputs and writes one line
 * of state per step to the given writer. Run loads settings when data is not yet initialised,
 * steps the engine once, then runs four sections in a fixed order: the amount picker, the layered
 * HP bar, the flex menu with its red dots, and a mixed section for the boss info bar, scroll items
 * and particle clipping. Each section builds its objects with Root or FormScene helpers and reads
 * results back by child name, such as "Input", "Front" or "Flex/RedDot", so builders and
 * describers must agree on those names. The sections share global managers and singletons, so
 * state one section leaves behind can change what a later one prints.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Audio;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Assets.Scripts.Tutorial;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Customs;
using Assets.Scripts.UI.Customs.EnhanceScrollView;
using Assets.Scripts.UI.Forms.Main;
using Assets.Scripts.UI.RedDotTip;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The widgets job's controls: the amount picker, the layered HP bar, the flex menu and its red dots,
    /// boss info, scroll items and a clipped particle.
    /// </summary>
    public static class WidgetControls
    {
        /// <summary>
        /// The HP bar prefab's layer colours, bottom layer first.
        /// </summary>
        public static readonly Color[] HpColors = { new Color(1f, 0f, 0f), new Color(1f, 0.5f, 0f), new Color(1f, 1f, 0f), new Color(0f, 1f, 0f) };

        /// <summary>
        /// Kept parallel to HpColors index by index: ColorName finds a colour in HpColors and
        /// returns the name at the same index, so both arrays need the same length and order.
        /// </summary>
        private static readonly string[] HpColorNames = { "red", "orange", "yellow", "green" };

        public static void Run(TextWriter output)
        {
            // Settings.Load is skipped when the data manager is already initialised, so a run
            // after another job in the same process does not load settings a second time.
            if (!DataManager.Instance.IsInitial)
            {
                Settings.Load();
            }
            EngineLoop.Step();
            // Sections run in this order and touch shared singletons such as UIManager,
            // GameManager and RedTipControl, so reordering them can change their printed output.
            RunNumberBar(output);
            RunHpBar(output);
            RunFlexMenu(output);
            RunOthers(output);
        }

        /// <summary>
        /// The amount picker: an "Input" field and Min, Minus, Plus and Max buttons wired to it.
        /// </summary>
        public static NumberBar BuildNumberBar()
        {
            NumberBar bar = Root("NumberBar").AddComponent<NumberBar>();
            FormScene.Set(bar, "_inputField", FormScene.Child(bar, "Input").AddComponent<InputField>());
            // Each key is the child name of a button and is paired with the bar method of the same
            // name; RunNumberBar clicks the buttons by these child names, so renaming a key breaks
            // both the wiring and the clicks.
            Dictionary<string, UnityAction> buttons = new Dictionary<string, UnityAction> { { "Min", bar.Min }, { "Minus", bar.Minus }, { "Plus", bar.Plus }, { "Max", bar.Max } };
            foreach (KeyValuePair<string, UnityAction> button in buttons)
            {
                FormScene.Button(bar, button.Key).onClick.AddListener(button.Value);
            }
            return bar;
        }

        /// <summary>
        /// Typing into the field and leaving it (the field's end-edit event).
        /// </summary>
        public static void Type(NumberBar bar, string text)
        {
            // Type finds the first InputField under the bar rather than the "Input" child by name.
            // Setting text does not raise the field's end-edit event, so OnInputEnd is called by
            // hand right after.
            bar.GetComponentInChildren<InputField>().text = text;
            bar.OnInputEnd();
        }

        public static MultiHpBar BuildHpBar()
        {
            MultiHpBar bar = Root("MultiHpBar").AddComponent<MultiHpBar>();
            FormScene.Set(bar, "_backImage", FormScene.Child(bar, "Back").AddComponent<Image>());
            FormScene.Set(bar, "_frontImage", FormScene.Child(bar, "Front").AddComponent<Image>());
            // The bar gets the same HpColors array that ColorName searches, so any layer colour
            // the bar shows prints by name.
            FormScene.Set(bar, "_colors", HpColors);
            return bar;
        }

        /// <summary>
        /// The front layer's colour and fill over the back layer's colour.
        /// </summary>
        public static string Describe(MultiHpBar bar)
        {
            Image front = bar.transform.Find("Front").GetComponent<Image>();
            // A colour found in HpColors prints by name, a fully transparent one as "clear" and
            // any other as its raw value; fill prints with two decimals, so 0.3 shows as "0.30".
            return string.Format("front {0} {1:0.00}, back {2}", ColorName(front.color), front.fillAmount, ColorName(bar.transform.Find("Back").GetComponent<Image>().color));
        }

        /// <summary>
        /// The main form with its menu: flex buttons for skills, strength and pets beside the "Flex"
        /// toggle; returns the form shown.
        /// </summary>
        public static GameObject BuildFlexMenu()
        {
            UIMainForm main = FormScene.BuildMainForm();
            // Button_Pet gets RedDotType.None, so only the skill and strength buttons are tied to
            // a red dot type.
            foreach ((string name, RedDotType type) in new[] { ("Button_Skill", RedDotType.SkillRed), ("Button_Strength", RedDotType.StrengthRed), ("Button_Pet", RedDotType.None) })
            {
                FormScene.Button(main, name).gameObject.AddComponent<FlexButton>().Type = type;
            }
            UIManager.Instance.ShowForm(UIFormId.UIMainForm);
            return UIManager.Instance.GetForm(UIFormId.UIMainForm).gameObject;
        }

        public static string DescribeMenu(GameObject menu)
        {
            // The search includes inactive objects, then keeps buttons whose own activeSelf is
            // set, so a button under a hidden parent still counts as shown.
            IEnumerable<string> shown = menu.GetComponentsInChildren<FlexButton>(true).Where(b => b.gameObject.activeSelf).Select(b => b.name);
            return string.Format("buttons [{0}], red dot {1}", string.Join(", ", shown), menu.transform.Find("Flex/RedDot").gameObject.activeSelf ? "on" : "off");
        }

        private static void RunNumberBar(TextWriter output)
        {
            output.WriteLine("== number bar");
            NumberBar bar = BuildNumberBar();
            bool changed = false;
            bar.OnNumberChange += () => changed = true;
            Action<string, Action> step = (title, action) =>
            {
                // The flag is cleared before each action, so ", changed" appears only when
                // OnNumberChange fired during that step.
                changed = false;
                action();
                output.WriteLine("  {0}: amount {1}, field \"{2}\"{3}", title, bar.GetAmount(), bar.GetComponentInChildren<InputField>().text, changed ? ", changed" : string.Empty);
            };
            // The title is only a label; the call passes 3 and 10.
            step("init 3 in 1..10", () => bar.Init(3, 10));
            // Clicks go through EngineLoop.Click on the named children, so they travel the onClick
            // wiring from BuildNumberBar. The sequence goes past both ends, Plus after Max and
            // Minus after Min.
            foreach (string button in new[] { "Plus", "Max", "Plus", "Minus", "Min", "Minus" })
            {
                step("click " + button, () => EngineLoop.Click(bar.transform.Find(button).gameObject));
            }
            // Negative, empty, too-large (25 against the 10 passed to Init) and non-numeric text,
            // each followed by the end-edit call.
            foreach (string text in new[] { "-5", "", "25", "abc" })
            {
                step("type \"" + text + "\"", () => Type(bar, text));
            }
            step("init 0 in 1..0", () => bar.Init(0, 0));
        }

        private static void RunHpBar(TextWriter output)
        {
            output.WriteLine("== multi hp bar");
            MultiHpBar bar = BuildHpBar();
            // hp is tracked here beside the bar, because the bar's own value is never read back.
            // 6000 over 6 layers gives the 1000 per layer named in the output.
            long hp = 6000;
            bar.Init(HpType.Finity, 6, hp, hp, true);
            output.WriteLine("  finity, 6 layers of 1000: " + Describe(bar));
            // The hits add up to 6000, so hp runs 5300, 3500, 1500, 0. Each hit prints once after
            // a single step and again after a second of run time.
            foreach (long hit in new long[] { 700, 1800, 2000, 1500 })
            {
                hp -= hit;
                bar.ReduceHp(hit);
                EngineLoop.Step();
                output.WriteLine("  hit {0}, hp {1}: next frame {2}", hit, hp, Describe(bar));
                EngineLoop.RunSeconds(1f);
                output.WriteLine("    1 s later " + Describe(bar));
            }
            // After ActiveHpImage(false), a further hit of 100 lands on a bar this run has already
            // taken to 0.
            bar.ActiveHpImage(false);
            bar.ReduceHp(100);
            EngineLoop.RunSeconds(1f);
            output.WriteLine("  hidden, hit 100: " + Describe(bar));
            // The bar is re-inited in place as Infinity with 0 layers and 1000 hp, then takes a
            // 300 hit.
            bar.Init(HpType.Infinity, 0, 1000, 1000, true);
            output.WriteLine("  infinity, hp 1000: " + Describe(bar));
            bar.ReduceHp(300);
            EngineLoop.RunSeconds(1f);
            output.WriteLine("  hit 300, 1 s later " + Describe(bar));
        }

        private static void RunFlexMenu(TextWriter output)
        {
            output.WriteLine("== flex buttons");
            GameObject menu = BuildFlexMenu();
            EngineLoop.Step();
            ButtonFlexControl control = ButtonFlexControl.Instance;
            GameObject flex = menu.transform.Find("Flex").gameObject;
            Action<string, Action> step = (title, action) =>
            {
                action();
                output.WriteLine("  {0}: {1}", title, DescribeMenu(menu));
            };
            // The empty action prints the starting state.
            step("open", () => { });
            step("skill red dot pending", () => RedTipControl.Instance.RefreshLocalRedDot(RedDotType.SkillRed, true));
            // Clicking "Flex" folds the menu here and unfolds it at "unfold"; the red dot changes
            // in between happen while folded.
            step("fold", () => EngineLoop.Click(flex));
            // Every config key is cast straight to UnlockCheckType; the line prints the numeric id
            // with yes or no, not the enum name.
            output.WriteLine("  unlock types shown while folded: " + string.Join(", ", SysOpenLvConfig.GetKeys().Select(id => id + (control.BtnIsFlexOut((UnlockCheckType)id) ? " yes" : " no"))));
            step("skill red dot cleared", () => RedTipControl.Instance.RefreshLocalRedDot(RedDotType.SkillRed, false));
            step("strength red dot pending", () => RedTipControl.Instance.RefreshLocalRedDot(RedDotType.StrengthRed, true));
            step("unfold", () => EngineLoop.Click(flex));
        }

        private static void RunOthers(TextWriter output)
        {
            output.WriteLine("== boss info bar");
            BossInfoBar boss = Root("BossInfoBar").AddComponent<BossInfoBar>();
            FormScene.Set(boss, "_modeText", FormScene.Child(boss, "Mode").AddComponent<Text>());
            FormScene.Set(boss, "_rivalText", FormScene.Child(boss, "Rival").AddComponent<Text>());
            MasterPlayerData rival = new MasterPlayerData();
            rival.Load(Occupation.Wizard);
            // The Wizard rival stays in EnemyPlayers after this section.
            PkManager.Instance.EnemyPlayers.Add(rival);
            foreach (GameMode mode in Enum.GetValues(typeof(GameMode)))
            {
                GameManager.Instance.CurrentMode = mode;
                // OnGameModeChange is called by hand after each mode change, so the texts reflect
                // the mode just set.
                boss.OnGameModeChange();
                output.WriteLine("  {0}: \"{1}\" \"{2}\"", mode, boss.transform.Find("Mode").GetComponent<Text>().text, boss.transform.Find("Rival").GetComponent<Text>().text);
            }
            // The mode is put back to LevelNormal so that later code runs in that mode.
            GameManager.Instance.CurrentMode = GameMode.LevelNormal;

            output.WriteLine("== enhance scroll items");
            GameObject view = Root("EnhanceScrollView");
            EnhanceItem[] items = Enumerable.Range(0, 5).Select(i => EnhanceItem(view, "Item" + i)).ToArray();
            for (int i = 0; i < items.Length; i++)
            {
                // Items sit around index 2, so offset runs 2, 1, 0, 1, 2. Item0 gets -300, 0.4, 0
                // and 0.6 as its scroll values; Item2 gets 0, 1, 40 and 1.
                float offset = Math.Abs(i - 2);
                items[i].UpdateScrollViewItems((i - 2) * 150f, 1f - offset * 0.3f, 0, items.Length, (2f - offset) * 20f, 1f - offset * 0.2f);
                output.WriteLine("  {0}: position {1}, scale {2:0.0}", items[i].name, items[i].transform.localPosition, items[i].transform.localScale.x);
            }
            // Children print in sibling order after the updates; in Unity UI later siblings are
            // drawn on top.
            output.WriteLine("  drawn in order: " + string.Join(", ", view.transform.Cast<Transform>().Select(t => t.name)));
            items[2].SetColor(new Color(1f, 0.8f, 0f), Color.white);
            // Item2's gradient and the last sound print after its colours are set and it is
            // clicked.
            EngineLoop.Click(items[2].gameObject);
            Gradient gradient = items[2].GetComponent<Gradient>();
            output.WriteLine("  Item2 gradient {0} to {1}, click sound {2}", gradient.TopColor, gradient.BottomColor, SoundManager.Instance.LastSound);

            output.WriteLine("== particle mask");
            RectTransform scroll = Root("ScrollView").GetComponent<RectTransform>();
            // The view is 400 by 300 at (100, 50); one effect sits under the ScrollRect and one
            // under a root without one, for comparison.
            scroll.sizeDelta = new Vector2(400f, 300f);
            scroll.position = new Vector3(100f, 50f, 0f);
            ScrollRect scrollRect = scroll.gameObject.AddComponent<ScrollRect>();
            Renderer inside = ParticleEffect(FormScene.Child(scrollRect, "Effect"));
            Renderer loose = ParticleEffect(Root("LooseEffect"));
            EngineLoop.Step();
            output.WriteLine("  in the scroll view: {0}; outside: {1}", Clip(inside), Clip(loose));
            scroll.position = new Vector3(100f, 150f, 0f);
            // The view is moved up 100 and onValueChanged is invoked by hand, since nothing
            // scrolls here on its own.
            scrollRect.onValueChanged.Invoke(new Vector2(0f, 0.5f));
            output.WriteLine("  view moved up 100 and scrolled: " + Clip(inside));

        }

        private static GameObject Root(string name)
        {
            GameObject go = new GameObject(name);
            // Adding a RectTransform replaces the plain Transform, so every object built by Root
            // is a UI object.
            go.AddComponent<RectTransform>();
            return go;
        }

        private static EnhanceItem EnhanceItem(GameObject view, string name)
        {
            GameObject item = FormScene.Button(view.transform, name).gameObject;
            // The item is a named button under the view, with its Gradient added before the
            // EnhanceItem component.
            item.AddComponent<Gradient>();
            return item.AddComponent<EnhanceItem>();
        }

        private static Renderer ParticleEffect(GameObject go)
        {
            Renderer renderer = go.AddComponent<Renderer>();
            go.AddComponent<ParticleMask>();
            return renderer;
        }

        private static string Clip(Renderer renderer)
        {
            // Clipping counts as on only when the material's "_UseClipRect" equals 1; the rect
            // then prints from "_ClipRect".
            return renderer.material.GetFloat("_UseClipRect") == 1f ? "clip " + renderer.material.GetVector("_ClipRect") : "no clip";
        }

        private static string ColorName(Color color)
        {
            // For example, the second colour in HpColors gives index 1 and prints "orange"; a
            // colour not in the list gives -1.
            int index = Array.IndexOf(HpColors, color);
            return index < 0 ? (color.a == 0f ? "clear" : color.ToString()) : HpColorNames[index];
        }
    }
}
