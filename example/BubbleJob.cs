/*
 * Builds a bubble tip control with its item prefab, plus a panel of bubble spots read from JSON,
 * then advances the engine in half-second frames and prints the state. Private fields are filled
 * by name through FormScene.Set. Run waits until a bubble shows, lets two seconds pass, and clicks
 * the current bubble and every spot in Lock status. It then waits for the next bubble and for that
 * one to hide, and finally runs through the longest cooldown. Shown and Describe read the
 * control's first child and its ready list, and Until polls Shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Bubble tips. The first check shows the highest-order ready bubble, which is
    /// clicked; the next check shows another, which expires; cooldowns end in Lock.
    /// </summary>
    public static class BubbleJob
    {
        /// <summary>
        /// Seconds per frame for every step in this class. Until's cap of 200 / Frame comes to 400
        /// steps.
        /// </summary>
        public const float Frame = 0.5f;

        /// <summary>
        /// BubbleTipControl with its BubbleItem prefab (placed root, "Bubble" 200x80 with "Text",
        /// arrows "Arrow0".."Arrow3" 20x20) and the input's spots (100x100) on a panel; runs the
        /// first frame.
        /// </summary>
        public static List<BubbleCheck> Build(JsonData input)
        {
            // Settings are loaded before any asset is created.
            Settings.Load();
            GameObject prefab = DamageTextScene.Asset("UI/BubbleItem");
            BubbleItem item = prefab.AddComponent<BubbleItem>();
            // Each field name passed to Set must match the component's private field, so names
            // such as "bubbleIamge" stay as they are.
            FormScene.Set(item, "rectTransform", prefab.AddComponent<RectTransform>());
            RectTransform bubble = FormScene.Child(item, "Bubble").GetComponent<RectTransform>();
            bubble.sizeDelta = new Vector2(200f, 80f);
            FormScene.Set(item, "bubbleIamge", bubble);
            FormScene.Set(item, "bubbleText", FormScene.Child(bubble, "Text").AddComponent<Text>());
            // Four arrow children are made and all four go into rotationGameObject, but only
            // Arrow0 is sized and set as arrowImage.
            GameObject[] arrows = Enumerable.Range(0, 4).Select(i => FormScene.Child(item, "Arrow" + i)).ToArray();
            RectTransform arrow = arrows[0].GetComponent<RectTransform>();
            arrow.sizeDelta = new Vector2(20f, 20f);
            FormScene.Set(item, "arrowImage", arrow);
            FormScene.Set(item, "rotationGameObject", arrows);
            GameObject control = new GameObject("BubbleTipControl");
            control.AddComponent<RectTransform>();
            FormScene.Set(control.AddComponent<BubbleTipControl>(), "_bubbleItem", item);
            GameObject panel = new GameObject("Buttons");
            panel.AddComponent<RectTransform>().localPosition = DamageTextScene.Point(input["panel"]);
            List<BubbleCheck> spots = Data.Items(input["spots"]).Select(json =>
            {
                GameObject go = FormScene.Child(panel.transform, (string)json["name"]);
                go.transform.localPosition = DamageTextScene.Point(json["at"]);
                BubbleCheck spot = go.AddComponent<BubbleCheck>();
                // The type comes as an integer in the JSON. The rotation and status come as enum
                // names, and Enum.Parse throws on a name it does not know.
                spot.bubbleType = (BubbleTipType)(int)json["type"];
                spot.rotation = (BubbleRotation)Enum.Parse(typeof(BubbleRotation), (string)json["rotation"]);
                spot.bubbleStatus = (BubbleStatus)Enum.Parse(typeof(BubbleStatus), (string)json["status"]);
                return spot;
            }).ToList();
            // One frame runs before the spots are returned.
            EngineLoop.Step(Frame);
            return spots;
        }

        /// <summary>
        /// The bubble shown: its text, its arrow and where it is placed.
        /// </summary>
        public static string Shown()
        {
            Transform control = BubbleTipControl.Instance.transform;
            // No child, or an inactive first child, counts as no bubble. Until compares against
            // this exact string.
            if (control.childCount == 0 || !control.GetChild(0).gameObject.activeSelf)
            {
                return "no bubble";
            }
            Transform item = control.GetChild(0);
            Vector2 at = item.GetComponent<RectTransform>().anchoredPosition;
            // The active arrows are joined with "+", so two active arrows print as
            // "Arrow0+Arrow2".
            string arrow = string.Join("+", item.Cast<Transform>().Where(t => t.name.StartsWith("Arrow") && t.gameObject.activeSelf).Select(t => t.name));
            return string.Format("\"{0}\" {1} at ({2}, {3})", item.Find("Bubble/Text").GetComponent<Text>().text, arrow, at.x, at.y);
        }

        public static string Describe(List<BubbleCheck> spots)
        {
            // Each spot's status, the names in the control's ready list, and the shown bubble, in
            // that order.
            return string.Format("{0}; ready {1}; {2}", string.Join(", ", spots.Select(s => s.name + " " + s.bubbleStatus)),
                string.Join(", ", BubbleTipControl.Instance.beReadyBubble.Select(s => s.name)), Shown());
        }

        /// <summary>
        /// Runs frames until a bubble is shown (or hidden), for at most 200 seconds.
        /// </summary>
        public static void Until(bool shown)
        {
            // The loop continues while the displayed state is not yet the one asked for. With
            // shown true it steps while no bubble shows, and with shown false it steps while one
            // does.
            for (int i = 0; i < 200 / Frame && (Shown() == "no bubble") == shown; i++)
            {
                EngineLoop.Step(Frame);
            }
        }

        public static void Run(string inputPath, TextWriter output)
        {
            List<BubbleCheck> spots = Build(JsonMapper.ToObject(File.ReadAllText(inputPath ?? Data.Path("bubbles.json"))));
            BubbleTipControl control = BubbleTipControl.Instance;
            foreach (BubbleCheck spot in spots)
            {
                output.WriteLine("{0}: order {1}, {2}, {3}", spot.name, spot.bubbleConfig.Order, spot.rotation, spot.bubbleStatus);
            }
            // Printed times are relative to this moment and rounded to one decimal, for example
            // "2.5 s".
            float start = Time.time;
            Action<string> print = step => output.WriteLine("{0} s {1}: {2}", Math.Round(Time.time - start, 1), step, Describe(spots));
            print("started");
            Until(true);
            print("first check");
            EngineLoop.RunSeconds(2f, Frame);
            // The current bubble is clicked first, then each spot whose status is Lock.
            foreach (BubbleCheck spot in new[] { control.CurrenBubbleCheck }.Concat(spots.Where(s => s.bubbleStatus == BubbleStatus.Lock)))
            {
                control.OnClickBubble(spot.bubbleType);
                print(spot.name + " clicked");
            }
            Until(true);
            // The current bubble is captured before Until(false), so that the expiry line names
            // the bubble that was shown.
            BubbleCheck next = control.CurrenBubbleCheck;
            print("next check");
            Until(false);
            print(next == null ? "nothing shown" : next.name + " expired");
            // Runs for the longest configured cooldown, so the shortest cooldowns have all passed
            // by the last print.
            EngineLoop.RunSeconds(spots.Max(s => s.bubbleConfig.Cooldown), Frame);
            print("cooldowns over");
        }
    }
}
