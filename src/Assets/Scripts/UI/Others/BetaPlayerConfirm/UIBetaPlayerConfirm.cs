using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;
using Assets.Scripts.UI.Base;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Others.BetaPlayerConfirm
{
    /// <summary>
    /// The beta player's pay confirmation, given {pay type, pay level, price, callback}: "Confirm"
    /// asks for the order with the beta amount, "Close" gives clicks back; "Help" opens the help.
    /// </summary>
    public class UIBetaPlayerConfirm : BaseFormWithHelp
    {
        public Text Tip;

        private object[] _param;

        public override void OnFormShow(params object[] param)
        {
            base.OnFormShow(param);
            _param = param;
            Tip.text = string.Format(GameConst.StringBetaPay, param[2]);
        }

        public override void OnClick(GameObject button)
        {
            base.OnClick(button);
            if (button.name == "Confirm")
            {
                ConnectServer.Instance.GetPayPay(Convert.ToInt32(_param[0]), (int)_param[1],
                    MonoBehaviourSingleton<DataManager>.Instance.PlayerData.CheckBetaPayAmount(), (Action<int, JsonData>)_param[3]);
                CloseForm();
            }
            else if (button.name == "Close")
            {
                PayControl.CANCLICK = true;
                CloseForm();
            }
            else if (button.name == "Help")
            {
                HelpGameObject.SetActive(true);
            }
        }
    }
}
