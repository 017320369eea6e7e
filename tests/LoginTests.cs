/*
 * Tests the login flow. The job starts the login scene in several cases: no saved account, a saved
 * one, offline then online, a wrong password and channel logins. For each it prints the Android
 * calls, device id, saved account, form text and player. Direct tests check the device id written
 * to PlayerPrefs and PayControl's Tencent parameter parsing.
 */
using System.Collections.Generic;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LoginTests
    {
        [Fact]
        public void JobLogsInNewSavedOfflineWrongAndChannelAccounts()
        {
            // Carriage returns are removed so the expected blocks, joined with \n, match on any
            // platform.
            string output = Jobs.Run("login", null).Replace("\r", string.Empty);

            Assert.Contains("== first start (no saved account)\n  android: currentActivity() setCallbackClass(PayControl) GetExternalFilePath() onHideSplash() GetPhoneDevice()\n  device 9719d911017c592, saved account guest2/115838 kept True\n  login form: 账号：guest2; tip: \n  player: 星河旅人 #10086", output);
            Assert.Contains("== second start (saved account)\n  android: currentActivity() setCallbackClass(PayControl) GetExternalFilePath() onHideSplash() GetPhoneDevice()\n  device 9719d911017c592, saved account guest2/115838 kept True\n  login form: 账号：guest2", output);
            Assert.Contains("  set form cd key: VIP-GIFT-888\n  tencent params True: qq,o1,k1,pf1,pk1\n  signature md5 85c572608c17fae75f44dda23783f94c\n  scene loads [0]", output);
            Assert.Contains("SamSungBeginLogin(package=com.game.app&uid=10086)", output);
            Assert.Contains("-- at 4 s, still offline\n  android: \n  device , saved account guest2/115838 kept True\n  login form: ; tip: 网络连接失败，请检查网络设置", output);
            Assert.Contains("-- online at 4 s; at 7 s\n  android: GetPhoneDevice()\n  device 9719d911017c592, saved account guest2/115838 kept True\n  login form: 账号：guest2", output);
            Assert.Contains("saved account guest2/000000 kept True\n  login form: ; tip: 登录失败，请重试\n  player: none", output);
            Assert.Contains("GetPhoneDevice() ChannelLogin()\n  device 9719d911017c592, saved account / kept False\n  login form: 账号：13_channel_user", output);
            Assert.Contains("GetPhoneDevice() IsLogin()\n  device 9719d911017c592, saved account / kept False\n  login form: 请登录渠道账号; tip: 登录失败，请重试(cancel)", output);
        }

        [Fact]
        public void DeviceIdHas15CharactersFromAShortOrMissingUnityId()
        {
            // A ten-character id and a null one must both give a 15-character DeviceId, also
            // stored as DeviceId2. For the ten-character id, it must be the start of the stored
            // value.
            foreach (string uid in new[] { "abcdefghij", null })
            {
                EngineLoop.Reset();
                SystemInfo.deviceUniqueIdentifier = uid;
                LoginScene.Build();
                // Two frames give the login scene's startup time to write both PlayerPrefs keys.
                EngineLoop.Run(2);

                string id = PlayerPrefs.GetString("DeviceId");
                Assert.Equal(15, id.Length);
                Assert.StartsWith(uid ?? string.Empty, id);
                Assert.Equal(id, PlayerPrefs.GetString("DeviceId2"));
            }
        }

        [Fact]
        public void TencentParamsWithAKeyMissingThrowsAndKeepsWhatWasThere()
        {
            EngineLoop.Reset();
            LoginScene.Build();
            PayControl control = PayControl.Instance;
            const string missing = "{\"platform\":\"wx\",\"openid\":\"o2\",\"openkey\":\"k2\",\"pf\":\"pf2\"}";

            // A payload without pfkey throws KeyNotFoundException and leaves the flag and map as
            // they were: empty at first, then still holding the earlier qq values after a good
            // call.
            Assert.Throws<KeyNotFoundException>(() => control.TencentParams(missing));
            Assert.False(control.ReceiveTencentLoginParams);
            Assert.Empty(control.TencentLoginParams);

            control.TencentParams("{\"platform\":\"qq\",\"openid\":\"o1\",\"openkey\":\"k1\",\"pf\":\"pf1\",\"pfkey\":\"pk1\"}");
            Assert.Throws<KeyNotFoundException>(() => control.TencentParams(missing));
            Assert.True(control.ReceiveTencentLoginParams);
            Assert.Equal("o1", control.TencentLoginParams["openid"]);
        }
    }
}
