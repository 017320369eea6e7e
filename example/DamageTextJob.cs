/*
 * Drives DamageTextManager through a scripted sequence and prints each step. It builds the pool
 * and main form, shows every listed text while the form is up, and shows the first two again after
 * hiding it. It then recycles the texts from the first pass and repeats the first show to see
 * whether a recycled text is reused. Show picks a manager method by name and argument count
 * through reflection, and finds the new text by comparing Active's list before and after the call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.UI;
using LitJson;
using PathologicalGames;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Floating damage text. Shows the texts the input lists (DamageTextManager's Show*
    /// methods by name) while the main form is entered, again after it is left, recycles them and
    /// shows the first again once the form is back.
    /// </summary>
    public static class DamageTextJob
    {
        public static void Run(string inputPath, TextWriter output)
        {
            JsonData shows = JsonMapper.ToObject(File.ReadAllText(inputPath ?? Data.Path("damage-text.json")))["shows"];
            SpawnPool pool = DamageTextScene.Build();
            EngineLoop.Step();
            DamageTextManager manager = DamageTextManager.Instance;
            manager.BindingMainFormEvent();
            UIManager.Instance.ShowForm(UIFormId.UIMainForm);
            output.WriteLine("main form entered");
            // Shows that spawned nothing are dropped. ToList forces every show to run here, before
            // the form is hidden.
            List<Transform> spawned = Data.Items(shows).Select(show => Show(manager, pool, show, output)).Where(text => text != null).ToList();
            UIManager.Instance.HideForm(UIFormId.UIMainForm);
            output.WriteLine("main form left");
            foreach (JsonData show in Data.Items(shows).Take(2))
            {
                Show(manager, pool, show, output);
            }
            spawned.ForEach(manager.RecycleDamageText);
            // The count still shown can include texts from the two shows made after the form was
            // left.
            output.WriteLine("recycled {0}, {1} still shown", spawned.Count, Active(pool).Count);
            UIManager.Instance.ShowForm(UIFormId.UIMainForm);
            output.WriteLine("main form entered");
            Transform again = Show(manager, pool, shows[0], output);
            // Contains compares by reference, and a null result prints "a new text is made".
            output.WriteLine(spawned.Contains(again) ? "the recycled text is reused" : "a new text is made");
        }

        /// <summary>
        /// Calls the Show* method named with the point and arguments given; returns the text it
        /// spawned, or null.
        /// </summary>
        public static Transform Show(DamageTextManager manager, SpawnPool pool, JsonData show, TextWriter output)
        {
            // A missing "args" becomes an empty array with Count 0, so only methods taking the
            // point alone match; args [5] would match a two-parameter Show*.
            JsonData args = show.Keys.Contains("args") ? show["args"] : new JsonData();
            args.SetJsonType(JsonType.Array);
            MethodInfo method = typeof(DamageTextManager).GetMethods().First(m => m.Name == (string)show["call"] && m.GetParameters().Length == args.Count + 1);
            List<object> values = new List<object> { DamageTextScene.Point(show["at"]) };
            // Each argument is converted through its string form to the parameter at i + 1,
            // because slot 0 holds the point.
            values.AddRange(Data.Items(args).Select((arg, i) => Convert.ChangeType(arg.ToString(), method.GetParameters()[i + 1].ParameterType)));
            List<Transform> before = Active(pool);
            method.Invoke(manager, values.ToArray());
            Transform text = Active(pool).Except(before).FirstOrDefault();
            output.WriteLine("{0}: {1}", show["call"], text == null ? "nothing shown" : DamageTextScene.Describe(text));
            return text;
        }

        public static List<Transform> Active(SpawnPool pool)
        {
            // Only direct children of the pool's transform are checked.
            return pool.transform.Cast<Transform>().Where(text => text.gameObject.activeSelf).ToList();
        }
    }
}
