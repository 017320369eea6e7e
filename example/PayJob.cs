using System.IO;
using System.Linq;
using Assets.Scripts.Channel;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Base;
using Assets.Scripts.UI.PopUp;
using GameServer;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Job 19, pay: a plain pay, a whitelisted one (confirmed and cancelled) and a beta one, each
    /// from the shop's pay button through PayControl to the billing stand-in, which never pays.
    /// </summary>
    public static class PayJob
    {
        public static void Run(string inputPath, TextWriter output)
        {
            Settings.Load();
            using (Server server = ServerHost.Start(inputPath))
            {
                JsonData accounts = server.State["server"]["accounts"];
                string name = accounts.Keys.First();
                LoginScene.SaveAccount(name, (string)accounts[name][0]);
                LoginScene.Build();
                LoginScene.Run(0.1f);

                Login(output, "plain pay");
                Pay(output, server, 1, 3, "月卡", null);

                accounts[name][1] = (int)UserPayType.WightList;
                UseJsonData.Instance.OfficalAccount(name, (string)accounts[name][0], MonoBehaviourSingleton<UILoginForm>.Instance.CheckAccountLogin);
                LoginScene.Run(0f);
                Login(output, "whitelisted pay, confirmed");
                AndroidHost.PayAnswer = "payCancel";
                Pay(output, server, 2, 1, "钻石礼包", "Confirm");
                Login(output, "whitelisted pay, cancelled");
                Pay(output, server, 2, 1, "钻石礼包", "Cancel");

                accounts[name][1] = (int)UserPayType.None;
                server.State["b"] = 600;
                UseJsonData.Instance.OfficalAccount(name, (string)accounts[name][0], MonoBehaviourSingleton<UILoginForm>.Instance.CheckAccountLogin);
                LoginScene.Run(0f);
                Login(output, "beta pay");
                Pay(output, server, 1, 3, "月卡", "Confirm");
            }
        }

        private static void Login(TextWriter output, string title)
        {
            output.WriteLine("== {0}: pay type {1}, beta pay amount {2}", title, PayControl.UserType, DataManager.Instance.PlayerData.CheckBetaPayAmount());
        }

        /// <summary>
        /// Presses the shop's pay button, clicks the confirmation form's button given, and prints the
        /// order, the billing call and its answer, CANCLICK and the player's diamonds.
        /// </summary>
        private static void Pay(TextWriter output, Server server, int type, int level, string name, string click)
        {
            int calls = AndroidHost.Calls.Count;
            int orders = server.State["server"]["orders"].Count;
            ulong diamonds = InventoryManager.Instance.GetTokenAmount(9002);
            LoginScene.Pay(type, level, name);
            BaseForm form = MonoBehaviourSingleton<UIManager>.Instance.GetTopPopUpForm();
            output.WriteLine("  pay {0} level {1}: form {2}, CANCLICK {3}", type, level, form == null ? "none" : form.FormId.ToString(), PayControl.CANCLICK);
            if (click != null)
            {
                output.WriteLine("  form tip \"{0}\", click {1}", form.transform.Find("Tip").GetComponent<Text>().text, click);
                FormScene.Click(form, click);
            }
            LoginScene.Run(0.1f);
            string[] billing = AndroidHost.Calls.Skip(calls).Where(call => call.StartsWith("pay(")).ToArray();
            output.WriteLine("  orders made {0}, PayOrderID {1}", server.State["server"]["orders"].Count - orders, PayControl.PayOrderID);
            output.WriteLine("  billing: {0}", billing.Length == 0 ? "not asked" : billing[0] + " answered " + AndroidHost.PayAnswer);
            output.WriteLine("  CANCLICK {0}; diamonds {1} -> {2}", PayControl.CANCLICK, diamonds, InventoryManager.Instance.GetTokenAmount(9002));
        }
    }
}
