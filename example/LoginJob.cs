/*
 * Runs the login flow against a server started from the input file and prints the result after
 * each boot: a first start, a second start, callbacks from the device side, an offline start, a
 * wrong saved password and two channel builds. Boot sets the channel, builds the boot scene and
 * runs frames, then Report prints the results. The two fields are shared between them. _state is
 * the login form text from the latest Build, and _calls marks how much of AndroidHost.Calls is
 * already printed. Restart between scenarios gives a clean engine but keeps any saved account.
 */
using System.IO;
using Assets.Scripts.Channel;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Tips;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Login: the boot objects run PayControl's chain against the game server stand-in for
    /// a first start, a second start, an offline start, a wrong password and channel builds; then
    /// the activity's other callbacks.
    /// </summary>
    public static class LoginJob
    {
        /// <summary>
        /// The login form's Text from the latest Build. Report reads it, so it needs a Boot to have
        /// run first.
        /// </summary>
        private static Text _state;
        /// <summary>
        /// Index into AndroidHost.Calls up to which calls are printed. Boot sets it to zero, so the
        /// first report after a boot starts at the list's beginning.
        /// </summary>
        private static int _calls;

        public static void Run(string inputPath, TextWriter output)
        {
            Settings.Load();
            // The using block disposes the server once every scenario has run, and also when one
            // throws.
            using (Server server = ServerHost.Start(inputPath))
            {
                Boot(output, "first start (no saved account)", ChannelType.None, 0.1f);
                // Restart reinitializes account info and the engine, then saves any kept account
                // again, so the next boot finds the account the first start saved.
                LoginScene.Restart();
                Boot(output, "second start (saved account)", ChannelType.None, 0.1f);

                output.WriteLine("== other callbacks");
                PayControl control = PayControl.Instance;
                control.RefreshSdCardSize();
                MonoBehaviourSingleton<UIManager>.Instance.ShowForm(UIFormId.UISetForm);
                control.CopyTextToClipboard("VIP-GIFT-888", "已复制");
                control.GetPastTextFromClpboard();
                AndroidHost.SendMessage("TencentParams", "{\"platform\":\"qq\",\"openid\":\"o1\",\"openkey\":\"k1\",\"pf\":\"pf1\",\"pfkey\":\"pk1\"}");
                AndroidHost.SendMessage("GetSamSungSign", Application.identifier);
                // Runs frames so the messages sent above are handled before the logout message
                // arrives.
                LoginScene.Run(0.1f);
                AndroidHost.SendMessage("LogoutOfGame", string.Empty);
                LoginScene.Run(0.1f);
                output.WriteLine("  external path {0}, sd size {1}", PayControl.ExternalFilePath, PayControl.SdCardSize);
                output.WriteLine("  set form cd key: " + MonoBehaviourSingleton<UIManager>.Instance.GetForm(UIFormId.UISetForm).transform.Find("CdKey").GetComponent<InputField>().text);
                output.WriteLine("  tencent params {0}: {1}", control.ReceiveTencentLoginParams, string.Join(",", control.TencentLoginParams.Values));
                output.WriteLine("  signature md5 " + control.GetSignAtures());
                output.WriteLine("  scene loads [{0}]", string.Join(",", SceneManager.LoadRequests));
                // Prints only the calls made since the second start's report, which are the ones
                // these callbacks caused.
                Report(output);

                LoginScene.Restart();
                Application.internetReachability = NetworkReachability.NotReachable;
                // The boot runs 1 s while unreachable, and the Run below adds 3 s, so the next
                // report is at 1 + 3 = 4 s.
                Boot(output, "offline start, at 1 s", ChannelType.None, 1f);
                LoginScene.Run(3f);
                output.WriteLine("-- at 4 s, still offline");
                Report(output);
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                // Reachability is restored first, so these further 3 s (4 + 3 = 7 s) run online.
                LoginScene.Run(3f);
                output.WriteLine("-- online at 4 s; at 7 s");
                Report(output);

                LoginScene.Restart();
                // Stores the server's known user name with a different password and marks the
                // account as kept, so the boot logs in with saved data that does not match.
                LoginScene.SaveAccount(ServerData.UseName, "000000");
                Boot(output, "wrong password", ChannelType.None, 0.1f);

                // Only the engine is reset, not the account info, so the prefs left by the
                // previous scenario stay.
                EngineLoop.Reset();
                // Runs 3.1 s, just past the 3 s splash hold named in the title.
                Boot(output, "channel build (Mi), splash held 3 s", ChannelType.Mi, 3.1f);
                EngineLoop.Reset();
                // No channel login result, plus an error, makes the channel refuse the login.
                AndroidHost.ChannelLoginResult = null;
                AndroidHost.ChannelLoginError = "cancel";
                Boot(output, "channel build (Baidu), login refused", ChannelType.Baidu, 3.1f);
                // The channel type is static, so it is put back to None after the last channel
                // build.
                ServerData.channelType = ChannelType.None;
            }
        }

        /// <summary>
        /// Builds the boot objects of the channel's build, runs the seconds given and prints the result.
        /// </summary>
        private static void Boot(TextWriter output, string title, ChannelType channel, float seconds)
        {
            output.WriteLine("== " + title);
            // Set before Build, because PayControl's Awake runs inside Build and the channel must
            // already be in place.
            ServerData.channelType = channel;
            _calls = 0;
            _state = LoginScene.Build();
            LoginScene.Run(seconds);
            Report(output);
        }

        /// <summary>
        /// The activity's calls since the last report, the saved device and account, the login form,
        /// the tip and the player loaded.
        /// </summary>
        private static void Report(TextWriter output)
        {
            // Prints the calls after the last report. For example, with _calls 5 and 8 calls
            // recorded, GetRange(5, 3) prints the last three.
            output.WriteLine("  android: " + string.Join(" ", AndroidHost.Calls.GetRange(_calls, AndroidHost.Calls.Count - _calls)));
            _calls = AndroidHost.Calls.Count;
            // AccountHava is stored as an int, and only the value 1 counts as kept.
            output.WriteLine("  device {0}, saved account {1}/{2} kept {3}", PlayerPrefs.GetString("DeviceId"), PlayerPrefs.GetString("UseName"), PlayerPrefs.GetString("UsePassWord"), PlayerPrefs.GetInt("AccountHava") == 1);
            output.WriteLine("  login form: {0}; tip: {1}", _state.text, MonoBehaviourSingleton<TipControl>.Instance.LastTip);
            DataManager manager = DataManager.Instance;
            // Prints "none" while no player data is loaded, such as after a refused login.
            output.WriteLine("  player: {0}, pay type {1}", manager.PlayerData == null ? "none" : manager.PlayerData.PlayerName + " #" + manager.PlayerData.UserId, PayControl.UserType);
        }
    }
}
