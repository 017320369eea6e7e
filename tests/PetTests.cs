/*
 * Checks the pet form's paging, arrow red dots, model visibility and skill texts, using the player
 * read from pet.json. The job output is split on "== " and its steps are read by position. The
 * direct tests open the form with PetJob.Open after EngineLoop.Reset and turn pages with arrow
 * clicks.
 */
using System.Linq;
using Assets.Scripts.UI.PopUp.Pet;
using Example;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PetTests
    {
        private static JsonData Player()
        {
            return PlayerDataJob.ReadPlayer(Data.Path("pet.json"));
        }

        [Fact]
        public void JobPagesThePetsHidesTheirModelsUnderTheShopAndWritesSkillTexts()
        {
            string[] steps = Jobs.Run("pet", null).Split("== ");

            Assert.Contains("page 1/3, pets 4/13, pet shop dot on", steps[1]);
            Assert.Contains("slot 0: 小火龙 3级 red dot, bg UI/Stencil, model 3001", steps[1]);
            Assert.Contains("slot 2: 青鸟 locked red dot, bg UI/GrayStencil, model 3003", steps[1]);
            Assert.Contains("slot 1: 金蟾 5级, bg UI/Stencil, model 3008 hidden", steps[5]);
            Assert.Contains("slot 1: 金蟾 5级, bg UI/Stencil, model 3008\n", steps[6].Replace("\r", ""));
            Assert.Contains("models: none, none", steps[7]);
            Assert.Contains("1 locked: <color=#808080>雪狐之护</color><color=#ff0000>(升至3级激活)</color> | icon Icon/4002, UI/GrayStencil", steps[8]);
        }

        [Fact]
        public void RightDotLooksAtEveryLaterPetAndLeftDotAtThePageBeforeOnly()
        {
            JsonData player = Player();
            Assert.Equal("off on, on on, off off", Dots(player));
            // Setting p[3][1] to 4 turns on the left dot of page 3. Pages 1 and 2 keep their dots,
            // so the left dot reacts only to the page just before.
            player["p"][3][1] = 4;
            Assert.Equal("off on, on on, on off", Dots(player));
            // Setting d[4][2] to 0 turns off the right dot of page 2, while page 1's right dot
            // stays on.
            player["d"][4][2] = 0;
            Assert.Equal("off on, on off, on off", Dots(player));
        }

        [Fact]
        public void ModelsStillLoadingWhenThePageTurnsBackAreNotPlaced()
        {
            EngineLoop.Reset();
            UIPetForm form = PetJob.Open(Player());
            // The first turn goes through FormScene.Click and the turn back through PetJob.Click.
            // Model indexes 0 to 5 still read 3001 to 3006 in order afterwards.
            FormScene.Click(form, "Right");
            PetJob.Click(form, "Left");
            Assert.Equal("3001, 3002, 3003, 3004, 3005, 3006", string.Join(", ", Enumerable.Range(0, 6).Select(PetJob.Model)));
        }

        /// <summary>
        /// Left and right arrow dots of each page, paging right.
        /// </summary>
        private static string Dots(JsonData player)
        {
            EngineLoop.Reset();
            UIPetForm form = PetJob.Open(player);
            string[] pages = new string[3];
            for (int i = 0; i < 3; i++)
            {
                // Page 1 is read before any click, and each later page after one Right click.
                if (i > 0)
                {
                    PetJob.Click(form, "Right");
                }
                // Each page gives "left right" from the activeSelf of Left/RedDot and
                // Right/RedDot. The pages are then joined with ", ".
                pages[i] = string.Join(" ", new[] { "Left", "Right" }.Select(arrow => form.transform.Find(arrow + "/RedDot").gameObject.activeSelf ? "on" : "off"));
            }
            return string.Join(", ", pages);
        }
    }
}
