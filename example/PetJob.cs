/*
 * Opens the pet form for a player read from the input file, pages it with the arrow buttons,
 * covers it with the pet shop and closes that, closes the form, and then prints one pet's skill
 * texts, open and locked. Open builds a model stage with six pet nodes, a material manager with
 * two stencil materials, the pet form and the other forms, shows the pet form and runs one frame.
 * Click also runs a frame after each click, so Print sees the updated form and models. Print,
 * Model and BuildForm all work by slot index, so bar i, background Bgs/Bg i and stage child i
 * belong together.
 */
using System.IO;
using System.Linq;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Asynchronous;
using Assets.Scripts.UI.ModelStage;
using Assets.Scripts.UI.PopUp.Pet;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The pet form on a player with pets for three pages: paged right and left, covered by
    /// the pet shop and discovered, closed; then one pet's skill texts, open and locked.
    /// </summary>
    public static class PetJob
    {
        public static void Run(string inputPath, TextWriter output)
        {
            // With no input path, the default pet.json data file is read.
            UIPetForm form = Open(PlayerDataJob.ReadPlayer(inputPath ?? Data.Path("pet.json")));
            Print(output, "open", form);
            // Pages right twice, then back left once, printing after each click.
            foreach (string arrow in new[] { "Right", "Right", "Left" })
            {
                Click(form, arrow);
                Print(output, arrow, form);
            }
            Click(form, "Button_Jingpo");
            Print(output, "Button_Jingpo: pet shop shown", form);
            // The pet shop form is taken from UIManager. Its Close click runs no frame, so Print
            // reads the state straight after the click.
            FormScene.Click(UIManager.Instance.GetForm(UIFormId.UIPetShopForm), "Close");
            Print(output, "pet shop closed", form);
            Click(form, "Close");
            // After the form closes, prints all six stage slots to show which models stay and
            // which are hidden. Range(0, 6) matches the six nodes built in Open.
            output.WriteLine("== Close\n  models: " + string.Join(", ", Enumerable.Range(0, 6).Select(Model)));
            PrintSkills(output, PetConfig.Get(102));
        }

        /// <summary>
        /// Loads the settings and the player, builds the model stage, the materials and the forms,
        /// shows the pet form and runs the frame in which its models load.
        /// </summary>
        public static UIPetForm Open(JsonData player)
        {
            // Load also loads the settings, so PetConfig lookups such as the one for the skills
            // work.
            PlayerDataJob.Load(player);
            ModelMaker maker = new GameObject("ModelStage").AddComponent<ModelMaker>();
            // Six nodes, PetNode0 to PetNode5. Model later finds a slot's node by child index of
            // ModelMaker.Instance, so it relies on these being that stage's children in this
            // order.
            FormScene.Set(maker, "_petListNodes", Enumerable.Range(0, 6).Select(i => FormScene.Child(maker, "PetNode" + i).transform).ToArray());
            MaterialManager materials = new GameObject("MaterialManager").AddComponent<MaterialManager>();
            // The background materials come from these two fields, and Print reports each
            // background's material name.
            FormScene.Set(materials, "_stencilMaterial", Resources.Load<Material>("UI/Stencil"));
            FormScene.Set(materials, "_grayStencilMaterial", Resources.Load<Material>("UI/GrayStencil"));
            // The pet form prefab must exist before ShowForm asks UIManager for it.
            BuildForm();
            FormsJob.BuildForms();
            UIManager.Instance.ShowForm(UIFormId.UIPetForm);
            // Exactly one frame, after which the form is fetched back from UIManager.
            EngineLoop.Step();
            return (UIPetForm)UIManager.Instance.GetForm(UIFormId.UIPetForm);
        }

        public static void Click(UIPetForm form, string button)
        {
            FormScene.Click(form, button);
            // One frame after each click, so frame-driven updates are visible to the next Print.
            EngineLoop.Step();
        }

        /// <summary>
        /// The slot's model on the stage: its id, "hidden" when its node or itself is off.
        /// </summary>
        public static string Model(int slot)
        {
            Transform node = ModelMaker.Instance.transform.GetChild(slot);
            // An empty node means no model was loaded in that slot.
            if (node.childCount == 0)
            {
                return "none";
            }
            GameObject pet = node.GetChild(0).gameObject;
            // activeSelf reads only each object's own flag. The model counts as hidden when either
            // the node or the model is switched off; for example, an active node with an inactive
            // model gives "name hidden".
            return pet.name + (node.gameObject.activeSelf && pet.activeSelf ? string.Empty : " hidden");
        }

        /// <summary>
        /// The prefab: counts, the bar list with its template bar (slot 0), arrows and the pet shop
        /// button with their red dots, and six slot backgrounds.
        /// </summary>
        private static void BuildForm()
        {
            UIPetForm form = FormScene.Build<UIPetForm>(UIFormId.UIPetForm);
            FormScene.Set(form, "_openPetNum", FormScene.Child(form, "OpenPetNum").AddComponent<Text>());
            FormScene.Set(form, "_pageNum", FormScene.Child(form, "PageNum").AddComponent<Text>());
            FormScene.Set(form, "_petListParent", FormScene.Child(form, "PetList").transform);
            // The single bar built under PetList is the template. Print treats it as slot 0
            // together with any bars the form adds.
            PetBar bar = FormScene.Child(form, "PetList/PetBar").AddComponent<PetBar>();
            FormScene.Set(bar, "_name", FormScene.Child(bar, "Name").AddComponent<Text>());
            FormScene.Set(bar, "_level", FormScene.Child(bar, "Level").AddComponent<Text>());
            FormScene.Set(bar, "_lock", FormScene.Child(bar, "Lock"));
            FormScene.Set(bar, "_redDot", FormScene.Child(bar, "RedDot"));
            FormScene.Set(form, "_petItem", bar);
            foreach (string button in new[] { "Left", "Right", "Button_Jingpo" })
            {
                // Each of the three buttons gets a RedDot child. The Find paths below and in Print
                // depend on these names.
                FormScene.Child(FormScene.Button(form, button), "RedDot");
            }
            FormScene.Set(form, "_leftBtn", form.transform.Find("Left").gameObject);
            FormScene.Set(form, "_rightBtn", form.transform.Find("Right").gameObject);
            FormScene.Set(form, "_exchangeReddot", form.transform.Find("Button_Jingpo/RedDot").gameObject);
            // Bgs is created before its children, so the Bgs/Bg paths below nest under it.
            FormScene.Child(form, "Bgs");
            // Six backgrounds, the same count as the stage nodes, so Print can pair Bg i with slot
            // i.
            FormScene.Set(form, "_petBgs", Enumerable.Range(0, 6).Select(i => FormScene.Child(form, "Bgs/Bg" + i).AddComponent<Image>()).ToArray());
        }

        private static void Print(TextWriter output, string title, UIPetForm form)
        {
            output.WriteLine("== " + title);
            Transform list = form.transform.Find("PetList");
            output.WriteLine("  page {0}, pets {1}, pet shop dot {2}", FormScene.Text(form.transform, "PageNum"), FormScene.Text(form.transform, "OpenPetNum"), (FormScene.Shown(form.transform, "Button_Jingpo/RedDot") ? "on" : "off"));
            output.WriteLine("  left {0} (dot {1}), right {2} (dot {3})", (FormScene.Shown(form.transform, "Left") ? "on" : "off"), (FormScene.Shown(form.transform, "Left/RedDot") ? "on" : "off"), (FormScene.Shown(form.transform, "Right") ? "on" : "off"), (FormScene.Shown(form.transform, "Right/RedDot") ? "on" : "off"));
            // Walks every bar under PetList but prints only the active ones, with the background
            // and model of the same index.
            for (int i = 0; i < list.childCount; i++)
            {
                Transform bar = list.GetChild(i);
                if (bar.gameObject.activeSelf)
                {
                    // The "locked" marker follows the level text with no space between them, while
                    // the red-dot marker brings its own leading space.
                    output.WriteLine("  slot {0}: {1} {2}{3}{4}, bg {5}, model {6}", i, FormScene.Text(bar, "Name"), FormScene.Text(bar, "Level"), bar.Find("Lock").gameObject.activeSelf ? "locked" : string.Empty,
                        bar.Find("RedDot").gameObject.activeSelf ? " red dot" : string.Empty, form.transform.Find("Bgs/Bg" + i).GetComponent<Image>().material.name, Model(i));
                }
            }
            // Counts active bars against all bars. For example, four active out of six prints "4
            // of 6".
            output.WriteLine("  bars shown {0} of {1}, backgrounds shown {2}", list.Cast<Transform>().Count(bar => bar.gameObject.activeSelf), list.childCount,
                form.transform.Find("Bgs").Cast<Transform>().Count(bg => bg.gameObject.activeSelf));
        }

        private static void PrintSkills(TextWriter output, PetConfig config)
        {
            // A standalone skill item whose name, icon and description children are wired into
            // fields of the same names.
            PetSkillItem item = new GameObject("PetSkillItem").AddComponent<PetSkillItem>();
            Text name = FormScene.Child(item, "SkillName").AddComponent<Text>();
            AsynchronousImage icon = FormScene.Child(item, "SkillIcon").AddComponent<AsynchronousImage>();
            Text describe = FormScene.Child(item, "SkillDes").AddComponent<Text>();
            FormScene.Set(item, "SkillName", name);
            FormScene.Set(item, "SkillIcon", icon);
            FormScene.Set(item, "SkillDes", describe);
            output.WriteLine("== skills of {0} {1}", config.Id, config.Name);
            // Each skill index is printed twice, open and then locked, so three skills give six
            // lines. Init rewrites the same item every time.
            for (int index = 0; index < config.SkillName.Length; index++)
            {
                foreach (bool open in new[] { true, false })
                {
                    item.Init(config, open, index);
                    output.WriteLine("  {0} {1}: {2} | icon {3}, {4} | {5}", index, open ? "open" : "locked", name.text, icon.sprite.name, icon.material.name, describe.text);
                }
            }
        }
    }
}
