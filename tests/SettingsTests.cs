/*
 * Checks settings loading from the shipped data and from folders that lack files. The "settings"
 * job reports row counts, the initial flags, the download source and scene loads. TempFolder makes
 * an empty data/Android tree in a fresh temp folder, so each run has its own layout.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.AssetBundle;
using Assets.Scripts.Core.Manager;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SettingsTests
    {
        private static string TempFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "settings-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "data", "Android"));
            return folder;
        }

        [Fact]
        public void JobLoadsEveryTableFromTheShippedData()
        {
            string output = Jobs.Run("settings", null);

            Assert.Contains("IsInitial True, InitialFailed False", output);
            Assert.Contains("PetConfig: 13 rows", output);
            Assert.Contains("MaxLevel 30", output);
            Assert.DoesNotContain(": 0 rows", output);
        }

        [Fact]
        public void MissingSettingsAssetShowsTheTipAndReloadsSceneZero()
        {
            string folder = TempFolder();
            // Only the manifest is copied, so the settings asset is missing. Loading fails, the
            // download-error tip is shown and scene 0 is reloaded.
            File.Copy(Path.Combine(Settings.Folder, "data", "Android", "AssetBundleManifest.json"), Path.Combine(folder, "data", "Android", "AssetBundleManifest.json"));

            string output = Jobs.Run("settings", folder);

            Assert.True(DataManager.Instance.InitialFailed);
            Assert.False(DataManager.Instance.IsInitial);
            Assert.Contains("tip: " + ErrorCode.TIP_DOWNFILEERROR, output);
            Assert.Contains("scene loads: 0", output);
        }

        [Fact]
        public void MissingManifestFallsBackToTheBackupPath()
        {
            // With the manifest also missing, the download uses the shipped folder's data path,
            // loading succeeds and no scene is loaded.
            string output = Jobs.Run("settings", TempFolder());

            Assert.Contains("IsInitial True", output);
            Assert.Contains("downloaded from " + Settings.Folder + "/data/", output);
            Assert.Contains("scene loads: \n", output.Replace("\r", ""));
        }

        [Fact]
        public void IsInitialWaitsForThePreloadedBundles()
        {
            EngineLoop.Reset();
            Settings.Load();
            // The preloaded bundles are unloaded first, so Start has to load them again.
            string[] paths = PreLoadConfig.GetValues().Select(row => row.Path).ToArray();
            foreach (string path in paths)
            {
                AssetBundleManager.UnloadAssetBundle(path, true);
            }
            string error;
            Func<bool> preloaded = () => paths.All(path => AssetBundleManager.GetLoadedAssetBundle(path, out error) != null);

            EngineLoop.Reset();
            DataManager manager = Settings.Start();
            Assert.False(manager.IsInitial);
            // Runs at most 20 frames. Every frame checks that IsInitial never turns true before
            // all preloaded bundles are loaded again.
            for (int frame = 0; frame < 20 && !manager.IsInitial; frame++)
            {
                EngineLoop.Step();
                Assert.True(!manager.IsInitial || preloaded());
            }

            Assert.True(manager.IsInitial);
            Assert.NotEmpty(paths);
            // The serializable set bundle is not left loaded once initialisation ends.
            Assert.Null(AssetBundleManager.GetLoadedAssetBundle("data/serializableset.data", out error));
        }
    }
}
