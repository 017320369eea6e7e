using System;
using System.IO;
using System.Reflection;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;
using Assets.Scripts.UI.Notice;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Server notices scroll right to left one after another on the notice banner, then
    /// player messages fade in, hold and fade out on it.
    /// </summary>
    public static class NoticesJob
    {
        private const float Frame = 0.05f;

        public static void Run(string inputPath, TextWriter output)
        {
            Play(JsonMapper.ToObject(File.ReadAllText(inputPath ?? Data.Path("notices.json"))), output);
        }

        /// <summary>
        /// Input: "notices" and "messages" as the server sends them, optional "mode" (GameMode) and "speed".
        /// </summary>
        public static void Play(JsonData input, TextWriter output)
        {
            Settings.Load();
            if (input.Keys.Contains("mode"))
            {
                GameManager.Instance.CurrentMode = (GameMode)Enum.Parse(typeof(GameMode), (string)input["mode"]);
            }
            UINoticeListForm form = Build(Data.Float(input, "speed", 400f));
            double start = Time.time;
            form.ShowNoticeList(input["notices"]);
            output.WriteLine("notices, canvas {0}", On(form.TransForCanvas));
            float x = float.MinValue;
            while (form.Move)
            {
                if (form.TextNoticeTrans.GetLocalX() > x)
                {
                    float endX = (float)typeof(UINoticeListForm).GetField("_endX", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    output.WriteLine("{0:0.00} s  x {1:0} to {2:0}: {3}", Time.time - start, form.TextNoticeTrans.GetLocalX(), endX, form.Text_Notice.text);
                }
                x = form.TextNoticeTrans.GetLocalX();
                EngineLoop.Step(Frame);
            }
            output.WriteLine("{0:0.00} s  list done, canvas {1}", Time.time - start, On(form.TransForCanvas));
            output.WriteLine("player messages");
            start = Time.time;
            form.ShowNoticePlayer(input["messages"]);
            string shown = null;
            do
            {
                EngineLoop.Step(Frame);
                string now = string.Format("canvas {0}, alpha {1}: {2}", On(form.TransForCanvas), form.BgImage.color.a, form.Text_Notice.text);
                if (now != shown)
                {
                    output.WriteLine("{0:0.00} s  {1}", Time.time - start, now);
                }
                shown = now;
            }
            while (form.IsInvoking());
        }

        /// <summary>
        /// The banner as the scene holds it: a hidden canvas, the background with the notice text,
        /// and the start and end points of a scroll; NoticeControl with the scroll speed.
        /// </summary>
        public static UINoticeListForm Build(float speed)
        {
            NoticeControl.Instance.MoveSpeed = speed;
            GameObject banner = new GameObject("UINoticeList");
            banner.AddComponent<RectTransform>();
            UINoticeListForm form = banner.AddComponent<UINoticeListForm>();
            form.TransForCanvas = banner.AddComponent<Canvas>();
            form.TransForCanvas.enabled = false;
            form.BgImage = FormScene.Child(form, "BgImage").AddComponent<Image>();
            form.Text_Notice = FormScene.Child(form, "BgImage/Text_Notice").AddComponent<Text>();
            form.Text_Notice.fontSize = 20;
            form.TextNoticeTrans = form.Text_Notice.transform;
            form.StarTransform = FormScene.Child(form, "Start").transform;
            form.StarTransform.SetLocalX(500);
            form.EndTransform = FormScene.Child(form, "End").transform;
            form.EndTransform.SetLocalX(-500);
            return form;
        }

        private static string On(Behaviour behaviour)
        {
            return behaviour.enabled ? "on" : "off";
        }
    }
}
