/*
 * Checks the mentor companion two ways: through the text report of the "mentor" job, and by
 * building the mentor directly and then raising the player's level while a tutorial is running.
 * The first relies on the job's whole output string, and the second only on the mentor player
 * still existing afterwards.
 */
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Assets.Scripts.Tutorial;
using Example;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MentorTests
    {
        [Fact]
        public void JobShowsTheMentorTalkTransferAndLeaveAfterLevel29()
        {
            string output = Jobs.Run("mentor", null);

            Assert.Contains("mentor: Crusader hidden at (0.00, 0.00, 0.00) [40级 导师||hp 6500 1] Idle stopped, camp Neutral", output);
            Assert.Contains("particle TransferIn", output);
            Assert.Contains("1.1s shown at (0.00, 0.00, -2.00)", output);
            // Splitting on "|says " gives one more piece than there are matches, so 3 pieces means
            // exactly two lines of speech.
            Assert.Equal(3, output.Split("|says ").Length);
            Assert.Contains("particle TransferOut", output);
            Assert.Contains("show, attack an enemy: shown at (0.00, 0.00, -2.00) [40级 导师||hp 6500 1] Attack", output);
            Assert.Contains("player level 29: the mentor stays\nplayer level 31: the mentor has left", output.Replace("\r", ""));
        }

        [Fact]
        public void MentorStaysPastLevel29DuringATutorial()
        {
            EngineLoop.Reset();
            using (ServerHost.Start(null))
            {
                MentorJob.Build(JsonMapper.ToObject("{\"seed\":1,\"level\":20}"));
                // The tutorial flag is set before the level rises to 30, so the level change
                // happens with a tutorial already running.
                TutorialManager.Instance.IsTutorialing = true;
                DataManager.Instance.PlayerData.UpdatePlayerLevel(30);
                Assert.NotNull(MasterPlayer.Instance.GetPlayer());
            }
        }
    }
}
