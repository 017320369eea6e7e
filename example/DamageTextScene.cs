using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.Scripts.UI.Damage;
using Assets.Scripts.Core.Manager;
using LitJson;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The battle scene's damage texts: main camera at (0, 1, -10), a text root canvas with the UI
    /// camera and DamageTextManager, the "DamageText" pool under it, and the main form prefab.
    /// </summary>
    public static class DamageTextScene
    {
        /// <summary>
        /// The pool's prefabs and their own text, which a miss, invincible or revive keeps.
        /// </summary>
        public static readonly Dictionary<string, string> Prefabs = new Dictionary<string, string>
        {
            { "pd", "" }, { "pdc", "" }, { "pds", "" }, { "pdsc", "" }, { "pdm", "闪避" }, { "ps", "" }, { "pr", "" }, { "md", "" },
            { "mdc", "" }, { "mdm", "闪避" }, { "ppd", "" }, { "pht", "" }, { "pfd", "" }, { "pod", "" }, { "pai", "无敌" }, { "par", "复活" }
        };

        public static SpawnPool Build()
        {
            GameObject main = new GameObject("Main Camera");
            main.tag = "MainCamera";
            main.AddComponent<Camera>();
            main.transform.position = new Vector3(0f, 1f, -10f);
            GameObject root = new GameObject("DamageTextRoot");
            root.AddComponent<RectTransform>();
            root.AddComponent<Canvas>().worldCamera = new GameObject("UI Camera").AddComponent<Camera>();
            SpawnPool pool = SpawnPool.Create("DamageText");
            pool.transform.SetParent(root.transform, false);
            foreach (KeyValuePair<string, string> prefab in Prefabs)
            {
                GameObject text = Asset("DamageText/" + prefab.Key);
                DamageText damageText = text.AddComponent<DamageText>();
                Text label = FormScene.Child(text.transform, "Text").AddComponent<Text>();
                label.text = prefab.Value;
                FormScene.Set(damageText, "_text", label);
                FormScene.Set(damageText, "_skillNameText", FormScene.Child(text.transform, "SkillName").AddComponent<Text>());
                pool.AddPrefab(prefab.Key, text.transform);
            }
            root.AddComponent<DamageTextManager>();
            FormScene.BuildMainForm();
            return pool;
        }

        /// <summary>
        /// What a spawned text shows: prefab, text, skill name and place on the canvas.
        /// </summary>
        public static string Describe(Transform text)
        {
            string skill = text.Find("SkillName").GetComponent<Text>().text;
            return string.Format("{0} \"{1}\"{2} at ({3}, {4})", text.name, text.Find("Text").GetComponent<Text>().text,
                skill.Length > 0 ? " \"" + skill + "\"" : string.Empty, text.localPosition.x, text.localPosition.y);
        }

        /// <summary>
        /// A point given as [x, y, z].
        /// </summary>
        public static Vector3 Point(JsonData at)
        {
            float[] xyz = Data.Items(at).Select(value => float.Parse(value.ToJson(), CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(xyz[0], xyz[1], xyz[2]);
        }

        /// <summary>
        /// A prefab object: registered as an asset before any component is added, so no message runs.
        /// </summary>
        public static GameObject Asset(string path)
        {
            GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            Resources.Register(path, go);
            return go;
        }
    }
}
