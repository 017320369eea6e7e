/*
 * Builds the tip text, loads the settings from the input folder or the shipped data, and prints
 * the outcome with every Debug message logged. When the load succeeds it prints each config
 * table's row count and MaxLevel. The tip's text and the scene load requests are printed last,
 * showing what a failed download left behind.
 */
using System.IO;
using System.Reflection;
using Assets.Scripts.AssetBundle;
using Assets.Scripts.Core.Manager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Downloads the settings through DataManager.DownloadSetting and prints each config
    /// table's rows, or the tip and the scene reload when the download fails.
    /// </summary>
    public static class SettingsJob
    {
        public static void Run(string inputPath, TextWriter output)
        {
            Text tip = TipScene.Build();
            DataManager manager = Settings.Load(inputPath);
            output.WriteLine("source {0}: IsInitial {1}, InitialFailed {2}, frames {3}", inputPath ?? "shipped data", manager.IsInitial, manager.InitialFailed, Time.frameCount);
            output.WriteLine("downloaded from " + AssetBundleManager.BaseDownloadingURL);
            foreach (string message in Debug.Messages)
            {
                output.WriteLine("  " + message);
            }
            if (manager.IsInitial)
            {
                foreach (FieldInfo table in typeof(SerializableSet).GetFields())
                {
                    // Each public field of SerializableSet is an array of a config type; the
                    // element type's static GetKeys, found through FlattenHierarchy when
                    // inherited, returns the row keys as int[], whose length is the row count.
                    object rows = table.FieldType.GetElementType().GetMethod("GetKeys", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy).Invoke(null, null);
                    output.WriteLine("  {0}: {1} rows", table.Name, ((int[])rows).Length);
                }
                output.WriteLine("MaxLevel " + manager.MaxLevel);
            }
            output.WriteLine("tip: " + tip.text);
            output.WriteLine("scene loads: " + string.Join(",", SceneManager.LoadRequests));
        }
    }
}
