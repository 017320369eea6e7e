/*
 * Runs the "widgets" job and checks its text output section by section, then drives a reward list
 * directly to check that icons are reused and that items are recycled only when asked.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.Items;
using Assets.Scripts.UI.Customs;
using Example;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class WidgetsTests
    {
        /// <summary>
        /// Splits the output on "== " and returns the first section that starts with the title;
        /// First throws if no section matches.
        /// </summary>
        private static string Step(string output, string title)
        {
            return output.Split("== ").First(step => step.StartsWith(title));
        }

        [Fact]
        public void JobShowsTheItemsOpensOneAndEquipsFromABar()
        {
            string output = Jobs.Run("widgets", null);

            Assert.Contains("icon #4 [破军剑·真碎片|1|Icon/5205 Quality/Legendary|Occupation/Warrior|touch on|dot off]", output);
            Assert.Contains("icon #6 [烈焰战盔|1|Icon/3005 Quality/Legendary|no class|touch on|dot on]", Step(output, "reward list"));
            Assert.Contains("icons in the pool: 4", Step(output, "shorter"));
            Assert.DoesNotContain("icon #9", Step(output, "longer"));
            Assert.Contains("item form: 烈焰战盔 ×1 生命+1500", Step(output, "click icon"));
            Assert.Contains("item form: 烈焰战盔 ×1 [", Step(output, "override quality"));
            string collected = Step(output, "collect the list");
            Assert.Contains("tokens 9001 250500, 9002 1220; held 3005×1 5101×16 5103×15", collected);
            Assert.Contains("获得 金币×500", collected);
            string equipped = Step(output, "equip bar 1");
            Assert.Contains("Bar1: 星辰之刃 grade 120 [攻击+300] [暴击+30] equiped", equipped);
            Assert.Contains("Bar0: 新手长剑 grade 10 [攻击+20] [命中+5] to equip, arrow white", equipped);
            Assert.Contains("icon #6 [烈焰战盔|1|Icon/3005 Quality/Legendary|no class|touch on|dot off]", equipped);
            Assert.Contains("tip: 圣骑士 战力+", equipped);
            Assert.Contains("icons in the pool: 10", Step(output, "hide the form"));
            // The whole job must finish without logging any message that mentions an exception.
            Assert.DoesNotContain(Debug.Messages, message => message.Contains("Exception"));
        }

        [Fact]
        public void RewardListReusesItsIconsAndRecyclesItemsOnlyWhenAsked()
        {
            EngineLoop.Reset();
            WidgetsJob.Build();
            RewardListBar list = WidgetsJob.BuildRewardList();
            List<BaseItem> items = WidgetsJob.Items(JsonMapper.ToObject("[[1, 9001, 5], [1, 5101, 1], [2, 1001, 1]]"));

            list.Init(items);
            List<DisplayRewardItemIcon> first = list.RewardIcons.ToList();
            // Shrinking to one entry keeps the first icon object and deactivates the spare ones.
            list.Init(items.Take(1).ToList());
            Assert.Same(first[0], list.RewardIcons.Single());
            Assert.False(first[2].gameObject.activeSelf);
            // Growing to six reuses the three original icons in their order before adding three
            // more.
            list.Init(items.Concat(items).ToList());
            Assert.Equal(6, list.RewardIcons.Count);
            Assert.Equal(first, list.RewardIcons.Take(3));

            // Passing false clears the icons but leaves the items unrecycled; the default call
            // below recycles them.
            list.RecycleItems(false);
            Assert.Empty(list.RewardIcons);
            Assert.DoesNotContain(items, ItemTransformer.IsRecycled);
            list.Init(items);
            list.RecycleItems();
            Assert.All(items, item => Assert.True(ItemTransformer.IsRecycled(item)));
            // After recycling, asking for equipment 3010 returns the recycled items[2] object
            // itself, now carrying the new item's name.
            Assert.Same(items[2], ItemTransformer.TransformItem(ItemTransformer.EquipmentType, 3010, 1));
            Assert.Equal("星辰之刃", items[2].ItemName);
        }
    }
}
