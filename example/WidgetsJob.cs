/*
 * Drives the item-icon widgets through a scripted run read from a JSON file, printing state after
 * each step, and then hands over to WidgetControls.Run. Build sets up the combat scene, the forms
 * and a change equip form with three equipment bars. Run re-inits one reward list with lists from
 * the input, clicks an icon, applies every ItemIconOption preset, overrides a quality, collects
 * and uses items, opens the change equip form and equips from one of its bars. Step wraps each
 * action and prints the list's icons, the pool size, any item form on top (then closing it), the
 * equip bars, the tip, tokens, held items, combat power and sounds. _seen persists across steps,
 * so an icon keeps the number it first got and reuse shows.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Audio;
using Assets.Scripts.Core.Items;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Asynchronous;
using Assets.Scripts.UI.Base;
using Assets.Scripts.UI.Config;
using Assets.Scripts.UI.Customs;
using Assets.Scripts.UI.PopUp;
using Assets.Scripts.UI.Tips;
using LitJson;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The widgets job's item icons: a reward list re-inited shorter and longer, an icon clicked open, the
    /// presets, a quality override, the items collected and an equipment put on from a bar; then
    /// the controls.
    /// </summary>
    public static class WidgetsJob
    {
        /// <summary>
        /// Numbers icons in first-seen order across all steps; Build clears it, so each run starts
        /// numbering again at 1.
        /// </summary>
        private static readonly List<DisplayRewardItemIcon> _seen = new List<DisplayRewardItemIcon>();

        public static void Run(string inputPath, TextWriter output)
        {
            // A null path falls back to "widgets.json" under Data.Path; the run reads the keys
            // items, shorter, extra, click, equipment and equip.
            JsonData input = JsonMapper.ToObject(File.ReadAllText(inputPath ?? Data.Path("widgets.json")));
            Build();
            RewardListBar list = BuildRewardList();
            List<BaseItem> items = Items(input["items"]);
            Step(output, "reward list", list, () => list.Init(items));
            // The same list is re-inited shorter and then longer. Take returns all items when
            // "shorter" exceeds the count.
            Step(output, "shorter", list, () => list.Init(items.Take((int)input["shorter"]).ToList()));
            Step(output, "longer", list, () => list.Init(items.Concat(Items(input["extra"])).ToList()));
            // RewardIcons is indexed directly, so "click" must be a valid index into the list left
            // by the "longer" step.
            Step(output, "click icon " + input["click"], list, () => EngineLoop.Click(list.RewardIcons[(int)input["click"]].gameObject));
            // A null list makes Step skip printing list icons. The icon comes from the pool, is
            // tried with every public static field of ItemIconOption on items[0], and goes back
            // before Step counts the pool.
            Step(output, "presets", null, () =>
            {
                DisplayRewardItemIcon icon = PoolHandler.Instance.GetDisplayItemIcon(null);
                foreach (FieldInfo preset in typeof(ItemIconOption).GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    icon.Init(items[0], (ItemIconOption)preset.GetValue(null));
                    output.WriteLine("  {0}: {1}", preset.Name, Describe(icon));
                }
                PoolHandler.Instance.RecycleItemIcon(icon);
            });
            Step(output, "override quality", null, () =>
            {
                OverrideQualityItemIcon icon = BuildIcon<OverrideQualityItemIcon>(new GameObject("Override"));
                // The last item is shown with an Artifact quality override, then clicked, so Step
                // can show an item form if one opens on top.
                icon.Init(items[items.Count - 1], ItemIconOption.ShowNameEnableTouch, ItemQuality.Artifact);
                output.WriteLine("  override: " + Describe(icon));
                EngineLoop.Click(icon.gameObject);
            });
            Step(output, "collect the list", null, () => InventoryManager.Instance.AddItemByJson(input["items"], true));
            // The id comes from the second column of the third "items" row, so the input needs at
            // least three rows; -1 is passed as the amount.
            Step(output, "use 1 of item " + input["items"][2][1], null, () => InventoryManager.Instance.AddConsumableItem((int)input["items"][2][1], -1));
            Step(output, "change equip form", null, () => UIManager.Instance.ShowForm(UIFormId.UIChangeEquipForm, Items(input["equipment"]).ToArray<object>()));
            BaseForm form = UIManager.Instance.GetForm(UIFormId.UIChangeEquipForm);
            // Build makes bars 0 to 2, so "equip" must be one of those. The list is passed so its
            // icons print with refreshed red dots.
            Step(output, "equip bar " + input["equip"], list, () => FormScene.Click(form, "Bar" + input["equip"] + "/Equip"));
            Step(output, "hide the form, recycle the list", list, () =>
            {
                UIManager.Instance.HideForm(UIFormId.UIChangeEquipForm);
                list.RecycleItems();
            });
            // The controls run last, on the scene state these steps leave behind.
            WidgetControls.Run(output);
        }

        /// <summary>
        /// The combat scene (current role, tip), the forms with the item form and its icon pool, and
        /// the change equip form with three bars.
        /// </summary>
        public static void Build()
        {
            _seen.Clear();
            // The cast picks the string overload of Load for the null argument.
            CombatScene.Load((string)null);
            FormsJob.BuildForms();
            UIChangeEquipForm form = FormScene.Build<UIChangeEquipForm>(UIFormId.UIChangeEquipForm, UIFormType.Normal, false);
            EquipmentBar[] bars = new EquipmentBar[3];
            for (int i = 0; i < bars.Length; i++)
            {
                EquipmentBar bar = bars[i] = FormScene.Add<EquipmentBar>(form, "Bar" + i);
                FormScene.Set(bar, "EquipIconParent", FormScene.Child(bar, "Icon").transform);
                bar.ArrowImage = FormScene.Add<Image>(bar, "Arrow");
                Button equip = FormScene.Button(bar, "Equip");
                // Each bar's Equip button calls that bar's Equip. Step reads EquipedGameObjects[0]
                // and the arrow colour; green prints "green" and any other colour "white".
                equip.onClick.AddListener(bar.Equip);
                bar.EquipGameObjects = new[] { equip.gameObject };
                bar.EquipedGameObjects = new[] { FormScene.Child(bar, "Equiped") };
                bar.EquipNameText = FormScene.Add<Text>(bar, "Name");
                bar.EquipGradeText = FormScene.Add<Text>(bar, "Grade");
                bar.MainAttributeText = FormScene.Add<Text>(bar, "Main");
                bar.DeputyAttributeText = FormScene.Add<Text>(bar, "Deputy");
            }
            // The three bars reach the form through its "_equipmentBars" field.
            FormScene.Set(form, "_equipmentBars", bars);
        }

        /// <summary>
        /// The scene's "ItemIcon" pool of "DisplayRewardItemIcon" prefabs.
        /// </summary>
        public static void BuildIconPool()
        {
            GameObject prefab = new GameObject("DisplayRewardItemIcon");
            Resources.Register("DisplayRewardItemIcon", prefab);
            BuildIcon<DisplayRewardItemIcon>(prefab);
            // The prefab is registered both under its name in Resources and in the "ItemIcon"
            // pool; Step reads PoolManager.Pools["ItemIcon"], so a pool of that name must exist
            // before any step.
            SpawnPool.Create("ItemIcon").AddPrefab(prefab.name, prefab.transform);
        }

        public static RewardListBar BuildRewardList()
        {
            RewardListBar list = new GameObject("RewardList").AddComponent<RewardListBar>();
            FormScene.Set(list, "_option", ItemIconOption.ShowNameEnableTouch);
            return list;
        }

        public static List<BaseItem> Items(JsonData rows)
        {
            // The first three columns of each row become TransformItem's arguments.
            return Data.Items(rows).Select(row => ItemTransformer.TransformItem((int)row[0], (int)row[1], (int)row[2])).ToList();
        }

        /// <summary>
        /// An icon's children: "Icon", "Occupation", "Quality", "Amount", "Name", "RedDot" (off).
        /// </summary>
        private static T BuildIcon<T>(GameObject root) where T : DisplayRewardItemIcon
        {
            root.AddComponent<RectTransform>();
            T icon = root.AddComponent<T>();
            // The strings are the icon's field names as spelled there, such as "OccuptionImage"
            // and "AmounText", separate from the child names Describe looks up.
            FormScene.Set(icon, "Icon", FormScene.Add<AsynchronousImage>(icon, "Icon"));
            FormScene.Set(icon, "OccuptionImage", FormScene.Add<Image>(icon, "Occupation"));
            FormScene.Set(icon, "Quality", FormScene.Add<Image>(icon, "Quality"));
            FormScene.Set(icon, "AmounText", FormScene.Add<Text>(icon, "Amount"));
            FormScene.Set(icon, "NameText", FormScene.Add<Text>(icon, "Name"));
            FormScene.Set(icon, "RedDotGameObject", FormScene.Child(icon, "RedDot"));
            // Icons start with the red dot hidden; Step refreshes it before printing.
            icon.HideRedDot();
            return icon;
        }

        /// <summary>
        /// Name, amount, icon and quality sprites, class marker, touch and red dot.
        /// </summary>
        public static string Describe(DisplayRewardItemIcon icon)
        {
            Image occupation = icon.transform.Find("Occupation").GetComponent<Image>();
            Image quality = icon.transform.Find("Quality").GetComponent<Image>();
            // A missing sprite prints as empty, a fully transparent class image as "no class", and
            // touch follows the Quality image's raycastTarget.
            return string.Format("[{0}|{1}|{2} {3}|{4}|touch {5}|dot {6}]", icon.transform.Find("Name").GetComponent<Text>().text, icon.transform.Find("Amount").GetComponent<Text>().text,
                icon.transform.Find("Icon").GetComponent<Image>().sprite?.name, quality.sprite?.name, occupation.color.a == 0 ? "no class" : occupation.sprite?.name,
                quality.raycastTarget ? "on" : "off", icon.transform.Find("RedDot").gameObject.activeSelf ? "on" : "off");
        }

        /// <summary>
        /// Runs the step, then prints the list's icons with their red dots refreshed (numbered in
        /// order first seen, so reuse shows), the pool, the item form (then closed), the change
        /// equip form's bars, tip, tokens, held items, combat power and sounds.
        /// </summary>
        private static void Step(TextWriter output, string title, RewardListBar list, System.Action action)
        {
            output.WriteLine("== " + title);
            action();
            // Without a list, Take(0) gives an empty sequence, so no icons print.
            foreach (DisplayRewardItemIcon icon in list == null ? _seen.Take(0) : list.RewardIcons)
            {
                icon.RefreshRedDot();
                if (!_seen.Contains(icon))
                {
                    _seen.Add(icon);
                }
                // Numbers are 1-based positions in _seen.
                output.WriteLine("  icon #{0} {1}", _seen.IndexOf(icon) + 1, Describe(icon));
            }
            output.WriteLine("  icons in the pool: {0}", PoolManager.Pools["ItemIcon"].transform.childCount);
            // Only an item access form on top is printed, and it is closed through its "Close"
            // button so the next step starts without it.
            if (UIManager.Instance.GetTopPopUpForm() is UIItemAccessForm access)
            {
                output.WriteLine("  item form: {0} {1}", access.ItemText.text, Describe(access.GetComponentInChildren<DisplayRewardItemIcon>()));
                FormScene.Click(access, "Close");
            }
            BaseForm form = UIManager.Instance.GetForm(UIFormId.UIChangeEquipForm);
            // Bars print only while the form's canvas is enabled.
            foreach (EquipmentBar bar in form.FormCanvas.enabled ? form.GetComponentsInChildren<EquipmentBar>() : new EquipmentBar[0])
            {
                output.WriteLine("  {0}: {1} grade {2} [{3}] [{4}] {5}, arrow {6}", bar.name, bar.EquipNameText.text, bar.EquipGradeText.text, bar.MainAttributeText.text, bar.DeputyAttributeText.text,
                    bar.EquipedGameObjects[0].activeSelf ? "equiped" : "to equip", bar.ArrowImage.color.Equals(Color.green) ? "green" : "white");
            }
            // Newlines in the tip become " / " to keep the output on one line; a null tip prints
            // as empty.
            output.WriteLine("  tip: {0}", TipControl.Instance.LastTip?.Replace("\n", " / "));
            output.WriteLine("  tokens 9001 {0}, 9002 {1}; held {2}", InventoryManager.Instance.GetTokenAmount(9001), InventoryManager.Instance.GetTokenAmount(9002),
                string.Join(" ", DataManager.Instance.PlayerData.Items.OrderBy(item => item.Key).Select(item => item.Key + "×" + item.Value)));
            output.WriteLine("  combat power {0}; sounds: {1}", PlayerController.Instance.CombatPower, string.Join(", ", SoundManager.Instance.PlayedSounds));
            // Played sounds are cleared, so each step lists only its own.
            SoundManager.Instance.PlayedSounds.Clear();
        }
    }
}
