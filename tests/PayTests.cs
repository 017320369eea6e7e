/*
 * Covers the pay flow from a purchase request to the billing answer. The "pay" job walks plain,
 * whitelisted and beta payments, and reports orders made, what the server received and the billing
 * reply. The second test logs in first so that LoginScene.Pay creates a real order. It then
 * reports pay successes straight from the Android host to see which ones are acted on.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.UI.Tips;
using Example;
using GameServer;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PayTests
    {
        [Fact]
        public void JobPaysPlainWhitelistedAndBetaAndNothingIsPaid()
        {
            string output = Jobs.Run("pay", null).Replace("\r", string.Empty);

            Assert.Contains("== plain pay: pay type None, beta pay amount 0\n  pay 1 level 3: form none, CANCLICK False\n  orders made 1, PayOrderID 10086-1\n  server received: pay type 1, level 3, beta pay amount 0\n  billing: pay(10086-1, 月卡) answered payFailed\n  CANCLICK True; diamonds 1200 -> 1200", output);
            Assert.Contains("== whitelisted pay, confirmed: pay type WightList, beta pay amount 0\n  pay 2 level 1: form PayForWhiteAcocunt, CANCLICK False\n  form tip \"确认购买钻石礼包？\", click Confirm\n  orders made 1, PayOrderID 10086-2\n  server received: pay type 2, level 1, beta pay amount 0\n  billing: pay(10086-2, 钻石礼包) answered payCancel\n  CANCLICK True", output);
            // Cancelling the whitelist form makes no order and asks billing nothing. PayOrderID
            // keeps the previous order's value, 10086-2.
            Assert.Contains("click Cancel\n  orders made 0, PayOrderID 10086-2\n  billing: not asked\n  CANCLICK True", output);
            Assert.Contains("== beta pay: pay type None, beta pay amount 600\n  pay 1 level 3: form UIBetaPlayerConfirm, CANCLICK False\n  form tip \"内测玩家本次支付30元\", click Confirm\n  orders made 1, PayOrderID 10086-3\n  server received: pay type 1, level 3, beta pay amount 600", output);
        }

        [Fact]
        public void PaySuccessIsHonouredOnlyForTheCurrentOrderAndPaysNothing()
        {
            EngineLoop.Reset();
            Settings.Load();
            using (Server server = ServerHost.Start(null))
            {
                ServerHost.Login(server);
                LoginScene.Pay(1, 3, "月卡");
                LoginScene.Run(0.1f);
                Assert.Equal("10086-1", PayControl.PayOrderID);

                // CANCLICK is cleared by hand so the asserts can see whether the success report
                // sets it back.
                PayControl.CANCLICK = false;
                // 10086-9 is not the current order 10086-1, so the report only re-enables
                // clicking. No PaySDKEvent is logged and nothing is pending in PayResault.
                AndroidHost.ReportPaySuccess("10086-9");
                EngineLoop.Step();
                Assert.True(PayControl.CANCLICK);
                Assert.DoesNotContain("[Log] PaySDKEvent", Debug.Messages);
                Assert.Equal(0, PayResault.Instance.Pending);

                PayControl.CANCLICK = false;
                // The matching id logs PaySDKEvent but leaves CANCLICK false until the scene runs
                // again. After that a tip is shown and the balance of token 9002 is still 1200.
                AndroidHost.ReportPaySuccess("10086-1");
                EngineLoop.Step();
                Assert.Contains("[Log] PaySDKEvent", Debug.Messages);
                Assert.False(PayControl.CANCLICK);
                LoginScene.Run(0f);
                Assert.True(PayControl.CANCLICK);
                Assert.Equal("订单尚未到账", TipControl.Instance.LastTip);
                Assert.Equal(1200ul, InventoryManager.Instance.GetTokenAmount(9002));
            }
        }
    }
}
