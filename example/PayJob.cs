using System.Collections.Specialized;
using System.IO;
using System.Linq;
using Assets.Scripts.Channel;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Base;
using Assets.Scripts.UI.PopUp;
using Assets.Scripts.UI.Tips;
using GameServer;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Pay: a plain pay, a whitelisted one (confirmed and cancelled) and a beta one, each
    /// from the shop's pay button through PayControl to the billing stand-in, which never pays.
    /// </summary>
    public static class PayJob
    {
        public static void Run(string inputPath, TextWriter output)
        {
            Settings.Load();
            using (Server server = ServerHost.Start(inputPath))
            {
                string name = ServerHost.Login(server);

                Heading(output, "plain pay");
                Pay(output, server, 1, 3, "月卡", null);

                Relogin(server, name, 0);
                Heading(output, "whitelisted pay, confirmed");
                AndroidHost.PayAnswer = "payCancel";
                Pay(output, server, 2, 1, "钻石礼包", "Confirm");
                Heading(output, "whitelisted pay, cancelled");
                Pay(output, server, 2, 1, "钻石礼包", "Cancel");

                Relogin(server, name, 1);
                Heading(output, "beta pay");
                Pay(output, server, 1, 3, "月卡", "Confirm");
            }
        }

        /// <summary>
        /// The account logs in again; where the input has "relogins", its pay type and the beta pay
        /// amount are first set to "relogins"[step] ([pay type, beta amount]).
        /// </summary>
        private static void Relogin(Server server, string name, int step)
        {
            JsonData account = server.State["server"]["accounts"][name];
            if (server.State.Keys.Contains("relogins"))
            {
                account[1] = server.State["relogins"][step][0];
                server.State["b"] = server.State["relogins"][step][1];
            }
            UseJsonData.Instance.OfficalAccount(name, (string)account[0], MonoBehaviourSingleton<UILoginForm>.Instance.CheckAccountLogin);
            LoginScene.Run(0f);
        }

        private static void Heading(TextWriter output, string title)
        {
            output.WriteLine("== {0}: pay type {1}, beta pay amount {2}", title, PayControl.UserType, DataManager.Instance.PlayerData.CheckBetaPayAmount());
        }

        /// <summary>
        /// Presses the shop's pay button, clicks the confirmation form's button given where one shows,
        /// and prints the order with what the server received, the billing call and its answer,
        /// CANCLICK, the player's diamonds and a new tip.
        /// </summary>
        private static void Pay(TextWriter output, Server server, int type, int level, string name, string click)
        {
            int calls = AndroidHost.Calls.Count;
            int orders = server.State["server"]["orders"].Count;
            ulong diamonds = InventoryManager.Instance.GetTokenAmount(9002);
            string tip = TipControl.Instance.LastTip;
            LoginScene.Pay(type, level, name);
            BaseForm form = MonoBehaviourSingleton<UIManager>.Instance.GetTopPopUpForm();
            output.WriteLine("  pay {0} level {1}: form {2}, CANCLICK {3}", type, level, form == null ? "none" : form.FormId.ToString(), PayControl.CANCLICK);
            if (click != null && form != null)
            {
                output.WriteLine("  form tip \"{0}\", click {1}", form.transform.Find("Tip").GetComponent<Text>().text, click);
                FormScene.Click(form, click);
            }
            LoginScene.Run(0.1f);
            string[] billing = AndroidHost.Calls.Skip(calls).Where(call => call.StartsWith("pay(")).ToArray();
            JsonData made = server.State["server"]["orders"];
            output.WriteLine("  orders made {0}, PayOrderID {1}", made.Count - orders, PayControl.PayOrderID);
            for (int i = orders; i < made.Count; i++)
            {
                NameValueCollection sent = server.Orders[(string)made[i]];
                output.WriteLine("  server received: pay type {0}, level {1}, beta pay amount {2}", sent["type"], sent["level"], sent["beta"]);
            }
            output.WriteLine("  billing: {0}", billing.Length == 0 ? "not asked" : billing[0] + " answered " + AndroidHost.PayAnswer);
            output.WriteLine("  CANCLICK {0}; diamonds {1} -> {2}; tip {3}", PayControl.CANCLICK, diamonds, InventoryManager.Instance.GetTokenAmount(9002), TipControl.Instance.LastTip != tip ? TipControl.Instance.LastTip : "none");
        }
    }
}
