/*
 * Exercises bubble tips in two ways. A job steps through timed checks, a click and an expiry, and
 * prints each button's status, the ready list and the bubble shown. Direct tests build a panel and
 * spots from JSON. Build resets the engine loop before building, so every direct test starts from
 * fresh singletons. They then call BubbleJob.Until(true) to run to a check and read the result
 * through BubbleJob.Shown.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Example;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BubbleTests
    {
        [Fact]
        public void JobShowsTheHighestOrderBubbleThenTheNextAndCoolsThemToLock()
        {
            // Carriage returns are removed so the expected text, written with \n line ends,
            // matches on any platform.
            string output = Jobs.Run("bubbles", null).Replace("\r", "");

            Assert.Contains("120 s first check: PetButton Active, RiftButton Show, SkillButton Lock; ready PetButton, RiftButton; \"裂隙开启了，快去看看！\" Arrow2 at (60, -410)", output);
            // Clicking RiftButton puts it into CoolDown, removes it from the ready list and leaves
            // no bubble until the next check.
            Assert.Contains("122 s RiftButton clicked: PetButton Active, RiftButton CoolDown, SkillButton Lock; ready PetButton; no bubble", output);
            Assert.Contains("180 s next check: PetButton Active, RiftButton Lock, SkillButton Lock; ready PetButton; \"有新的宠物可以领取\" Arrow0 at (-50, -210)", output);
            Assert.Contains("183 s PetButton expired: PetButton CoolDown, RiftButton Lock, SkillButton Lock; ready ; no bubble", output);
            Assert.EndsWith("cooldowns over: PetButton Lock, RiftButton Lock, SkillButton Lock; ready ; no bubble\n", output);
        }

        /// <summary>
        /// The given spots are wrapped in a panel placed at (0, -300, 0) and passed to
        /// BubbleJob.Build.
        /// </summary>
        private static List<BubbleCheck> Build(string spots)
        {
            EngineLoop.Reset();
            return BubbleJob.Build(JsonMapper.ToObject("{'panel':[0,-300,0],'spots':[" + spots + "]}"));
        }

        /// <summary>
        /// Three Active spots at the origin, of types 3, 1 and 2, with the names S, R and P.
        /// </summary>
        private const string Three = "{'name':'S','type':3,'rotation':'Left','status':'Active','at':[0,0,0]},"
            + "{'name':'R','type':1,'rotation':'Left','status':'Active','at':[0,0,0]},{'name':'P','type':2,'rotation':'Left','status':'Active','at':[0,0,0]}";

        [Fact]
        public void FirstCheckShowsNoBubbleInTheArenaButALaterOneDoesBackInNormalBattle()
        {
            Build(Three);
            // In Arena mode a check shows no bubble, and switching back to LevelNormal lets the
            // following check show one.
            GameManager.Instance.CurrentMode = GameMode.Arena;
            BubbleJob.Until(true);
            Assert.Equal("no bubble", BubbleJob.Shown());
            GameManager.Instance.CurrentMode = GameMode.LevelNormal;
            BubbleJob.Until(true);
            Assert.NotEqual("no bubble", BubbleJob.Shown());
        }

        [Fact]
        public void ClickedBubbleStopsItsCountdownSoTheNextOneLastsItsDuration()
        {
            Build(Three);
            // The Rift bubble gets a 90 s duration. After it is clicked, the next check and 2.5 s
            // of frames must still show the pet bubble, so the clicked bubble's countdown must not
            // carry over.
            BubbleConfig.Get(1).Duration = 90;
            BubbleJob.Until(true);
            BubbleTipControl.Instance.OnClickBubble(BubbleTipType.Rift);
            BubbleJob.Until(true);
            EngineLoop.RunSeconds(2.5f, BubbleJob.Frame);
            Assert.StartsWith("\"有新的宠物可以领取\"", BubbleJob.Shown());
        }

        [Fact]
        public void EachRotationPlacesTheBubbleBesideItsSpot()
        {
            List<BubbleCheck> spots = Build("{'name':'R','type':1,'rotation':'Left','status':'Active','at':[30,20,0]}");
            BubbleJob.Until(true);
            // The first child of BubbleTipControl holds the shown BubbleItem. Each rotation
            // re-inits that same item with the spot at (30, 20), and the test checks the arrow
            // sprite and position it ends with.
            BubbleItem item = BubbleTipControl.Instance.transform.GetChild(0).GetComponent<BubbleItem>();
            Dictionary<BubbleRotation, string> placed = new Dictionary<BubbleRotation, string>
            {
                { BubbleRotation.Left, "Arrow0 at (180, -190)" }, { BubbleRotation.BottomLeft, "Arrow0 at (90, -170)" },
                { BubbleRotation.BottomRight, "Arrow1 at (-80, -190)" }, { BubbleRotation.Right, "Arrow1 at (-120, -190)" },
                { BubbleRotation.TopLeft, "Arrow2 at (90, -390)" }, { BubbleRotation.TopRight, "Arrow3 at (0, 0)" }
            };
            foreach (KeyValuePair<BubbleRotation, string> rotation in placed)
            {
                spots[0].rotation = rotation.Key;
                item.InitBubble(spots[0]);
                Assert.EndsWith(rotation.Value, BubbleJob.Shown());
            }
        }
    }
}
