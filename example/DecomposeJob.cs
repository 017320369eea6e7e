/*
 * Starts a game server and logs in, loads the server's player into the combat scene, and builds
 * the decompose form's prefab with three slots, a reward list and the button. For pets and then
 * trumps, it shows the form and decomposes twice, so the second click runs with nothing left, then
 * closes the form. After each step it prints the titles, tip, effect, slots, rewards, last tip,
 * two token amounts and held items. The using block disposes the server after both types are done.
 */
using System.IO;
using System.Linq;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Config;
using Assets.Scripts.UI.Customs;
using Assets.Scripts.UI.PopUp.Pet;
using Assets.Scripts.UI.Tips;
using GameServer;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The decompose form against the server stand-in, pets then trumps, each decomposed
    /// and then tried again with nothing left.
    /// </summary>
    public static class DecomposeJob
    {
        public static void Run(string inputPath, TextWriter output)
        {
            // Open and all clicks must run inside this block, while the server is alive.
            using (Server server = ServerHost.Start(inputPath))
            {
                Open(server);
                foreach (DecomposeType type in new[] { DecomposeType.Pet, DecomposeType.Trump })
                {
                    UIDecomposeForm form = Show(type);
                    Print(output, "show " + type, form);
                    Decompose(form);
                    Print(output, "click Btton_Disjointing", form);
                    Decompose(form);
                    Print(output, "click Btton_Disjointing with nothing left", form);
                    FormScene.Click(form, "Close");
                }
            }
        }

        public static void Decompose(UIDecomposeForm form)
        {
            FormScene.Click(form, "Btton_Disjointing");
            // Settle follows every click, so the server's reply is handled before the screen is
            // printed.
            ServerHost.Settle();
        }

        /// <summary>
        /// The state's player in the combat scene, the icon pool and the form's prefab: titles, tip,
        /// effect, three slots (item icon, pet and trump empty marks), the reward list, the button.
        /// </summary>
        public static void Open(Server server)
        {
            Settings.Load();
            ServerHost.Login(server);
            JsonWriter writer = new JsonWriter();
            // The server's state is written to JSON and read back as the player data, so the scene
            // holds the server's player.
            server.State.ToJson(writer);
            CombatScene.Load(JsonMapper.ToObject(writer.ToString()));
            WidgetsJob.BuildIconPool();
            UIDecomposeForm form = FormScene.Build<UIDecomposeForm>(UIFormId.UIDecomposeForm, UIFormType.PopUp, false);
            RewardListBar list = FormScene.Child(form, "Rewards").AddComponent<RewardListBar>();
            // The reward icons show their names and take touches.
            FormScene.Set(list, "_option", ItemIconOption.ShowNameEnableTouch);
            FormScene.Set(form, "_itemListBar", list);
            FormScene.Set(form, "_petTittle", FormScene.Child(form, "PetTitle"));
            FormScene.Set(form, "_trumpTittle", FormScene.Child(form, "TrumpTitle"));
            FormScene.Set(form, "_effectPanel", FormScene.Child(form, "Effect"));
            FormScene.Set(form, "_formTip", FormScene.Child(form, "Tip").AddComponent<Text>());
            FormScene.Button(form, "Btton_Disjointing");
            // The form gets exactly three slots, and Screen reads Slot0 to Slot2 by name.
            DecomposeItem[] slots = new DecomposeItem[3];
            for (int i = 0; i < slots.Length; i++)
            {
                slots[i] = FormScene.Child(form, "Slot" + i).AddComponent<DecomposeItem>();
                FormScene.Set(slots[i], "_itemIcon", FormScene.Child(slots[i], "Icon").AddComponent<PureItemIcon>());
                FormScene.Set(slots[i], "_petEmpty", FormScene.Child(slots[i], "PetEmpty"));
                FormScene.Set(slots[i], "_trumpEmpty", FormScene.Child(slots[i], "TrumpEmpty"));
            }
            FormScene.Set(form, "_decomposeItems", slots);
        }

        public static UIDecomposeForm Show(DecomposeType type)
        {
            UIManager.Instance.ShowForm(UIFormId.UIDecomposeForm, type);
            // The shown form is fetched back from the UI manager, so the form used is the
            // manager's own instance.
            return (UIDecomposeForm)UIManager.Instance.GetForm(UIFormId.UIDecomposeForm);
        }

        /// <summary>
        /// Slots, rewards (name×amount), tip and the inventory.
        /// </summary>
        public static string Screen(UIDecomposeForm form)
        {
            Transform root = form.transform;
            // Token amounts for ids 9001 and 9002 are printed together with every held item,
            // ordered by item key.
            return string.Format("{0}{1}, {2}, effect {3}\n  slots: {4}\n  rewards: {5}\n  tip: {6}\n  tokens 9001 {7}, 9002 {8}; held {9}",
                root.Find("PetTitle").gameObject.activeSelf ? "pet title" : string.Empty, root.Find("TrumpTitle").gameObject.activeSelf ? "trump title" : string.Empty,
                root.Find("Tip").GetComponent<Text>().text, root.Find("Effect").gameObject.activeSelf ? "on" : "off",
                string.Join(" | ", Enumerable.Range(0, 3).Select(i => Slot(root.Find("Slot" + i)))),
                string.Join(" ", root.Find("Rewards").GetComponentsInChildren<DisplayRewardItemIcon>().Select(icon => FormScene.Text(icon, "Name") + "×" + FormScene.Text(icon, "Amount"))),
                TipControl.Instance.LastTip, InventoryManager.Instance.GetTokenAmount(9001), InventoryManager.Instance.GetTokenAmount(9002),
                string.Join(" ", DataManager.Instance.PlayerData.Items.OrderBy(item => item.Key).Select(item => item.Key + "×" + item.Value)));
        }

        private static void Print(TextWriter output, string title, UIDecomposeForm form)
        {
            output.WriteLine("== {0}\n  {1}", title, Screen(form));
        }

        private static string Slot(Transform slot)
        {
            DisplayRewardItemIcon icon = slot.GetComponentInChildren<DisplayRewardItemIcon>();
            // A slot with a reward icon prints the sprite name. Otherwise it prints "empty pet"
            // when the pet mark is active and "empty trump" when it is not.
            return icon != null ? icon.transform.Find("Icon").GetComponent<Image>().sprite.name : slot.Find("PetEmpty").gameObject.activeSelf ? "empty pet" : "empty trump";
        }
    }
}
