using Assets.Scripts.Channel;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Config;
using Assets.Scripts.UI.Others.BetaPlayerConfirm;
using Assets.Scripts.UI.PopUp;
using Assets.Scripts.UI.PopUp.Set;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The boot scene: the tip, the login form, the object "PayControl" (tagged so, the name the
    /// activity calls back) and the prefabs of the forms the bridge opens; and the shop's pay button.
    /// </summary>
    public static class LoginScene
    {
        /// <summary>
        /// Builds the boot objects (PayControl's Awake runs at once) and returns the login form's text.
        /// </summary>
        public static Text Build()
        {
            TipScene.Build();
            UISetForm set = FormScene.Build<UISetForm>(UIFormId.UISetForm, UIFormType.PopUp, false);
            FormScene.Set(set, "_cdKeyInput", FormScene.Child(set, "CdKey").AddComponent<InputField>());
            PayForWhiteAcocunt white = FormScene.Build<PayForWhiteAcocunt>(UIFormId.PayForWhiteAcocunt, UIFormType.PopUp, false);
            white.Tip = FormScene.Child(white, "Tip").AddComponent<Text>();
            FormScene.Button(white, "Confirm");
            FormScene.Button(white, "Cancel");
            UIBetaPlayerConfirm beta = FormScene.Build<UIBetaPlayerConfirm>(UIFormId.UIBetaPlayerConfirm, UIFormType.PopUp, false);
            beta.Tip = FormScene.Child(beta, "Tip").AddComponent<Text>();
            FormScene.Button(beta, "Confirm");
            UILoginForm login = new GameObject("UILoginForm").AddComponent<UILoginForm>();
            Text state = FormScene.Child(login, "State").AddComponent<Text>();
            FormScene.Set(login, "_stateText", state);
            GameObject payControl = new GameObject("PayControl");
            payControl.tag = "PayControl";
            payControl.AddComponent<PayControl>();
            return state;
        }

        /// <summary>
        /// A device that kept the account from an earlier start.
        /// </summary>
        public static void SaveAccount(string name, string password)
        {
            ServerData.UseName = name;
            ServerData.UsePassWord = password;
            ServerData.UpdateAccountHave(true);
        }

        /// <summary>
        /// Starts the app again: a clean engine on a device that keeps its saved account.
        /// </summary>
        public static void Restart()
        {
            ServerData.initAccountInfo();
            EngineLoop.Reset();
            if (ServerData.AccountHava)
            {
                SaveAccount(ServerData.UseName, ServerData.UsePassWord);
            }
        }

        /// <summary>
        /// Runs the seconds given, then frames until the server's replies and the activity's answers are in.
        /// </summary>
        public static void Run(float seconds)
        {
            EngineLoop.RunSeconds(seconds);
            for (int i = 0; i < 3; i++)
            {
                do
                {
                    ServerHost.Settle();
                }
                while (PayResault.Instance.Pending > 0);
            }
        }

        /// <summary>
        /// The shop's pay button: clicks wait until billing answers; the order goes to billing. A
        /// refused order gives clicks back and shows the server's error.
        /// </summary>
        public static void Pay(int type, int level, string name)
        {
            PayControl.CANCLICK = false;
            PayControl.Instance.CheckPayForUseType((PayType)type, level, (code, data) =>
            {
                if (code == 0)
                {
                    PayControl.Instance.GoToPay(data, name);
                }
                else
                {
                    PayControl.CANCLICK = true;
                    ErrorCode.ErrorTip(code);
                }
            }, "确认购买" + name + "？", 30);
        }
    }
}
