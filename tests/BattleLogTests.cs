/*
 * Checks damage logging in three ways. The first test runs the battle-log job and reads its JSON
 * summary, one entry per unit id. The second checks that DamageManager hands back pooled damage
 * records and logs once they are recycled or collected. The third checks that one log keeps a
 * separate key for each value set on it. The first test only reads job output, while the second
 * resets the engine loop and starts a battle before it draws from the manager's pools.
 */
using Assets.Scripts.Core.Damage;
using Assets.Scripts.Core.Manager;
using Example;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BattleLogTests
    {
        /// <summary>
        /// Walks the summary's items in order and returns the first whose Id field equals the given
        /// string, or null when none matches.
        /// </summary>
        private static JsonData Unit(JsonData summary, string id)
        {
            foreach (JsonData unit in Data.Items(summary))
            {
                if ((string)unit["Id"] == id)
                {
                    return unit;
                }
            }
            return null;
        }

        [Fact]
        public void JobSummarisesEachUnitFromItsLogs()
        {
            JsonData summary = JsonMapper.ToObject(Jobs.Run("battle-log", null));

            // Three units are expected, one of them (3001) with no logs at all.
            Assert.Equal(3, summary.Count);
            JsonData first = Unit(summary, "1001");
            Assert.Equal("52000", (string)first["P"]);
            Assert.Equal("2950", (string)first["D"]);
            Assert.Equal("1", (string)first["M"]);
            // Five logs less one leech log; the invincible 1500 does not compete for the hardest hit.
            Assert.Equal("4", (string)first["L"]);
            Assert.Equal("1120", (string)first["A"]["L"]["z"]);
            Assert.Equal("2.50", (string)first["T"]);

            JsonData second = Unit(summary, "2001");
            Assert.Equal("0", (string)second["M"]);
            Assert.Equal("2", (string)second["L"]);
            // Two hits of 450: the first one is kept.
            Assert.Equal("0.70", (string)second["A"]["T"]);

            JsonData idle = Unit(summary, "3001");
            // A unit with no logs reports L as -1 and has no A entry.
            Assert.Equal("-1", (string)idle["L"]);
            Assert.Null(idle["A"]);
        }

        [Fact]
        public void RecordsAndLogsAreReusedAfterRecycling()
        {
            EngineLoop.Reset();
            DamageManager manager = DamageManager.Instance;
            manager.StartBattle();
            // Recycling the first free record and drawing again must return that same object, and
            // its Index is 1.
            NormalDamage damage = manager.GetFreeDamage();
            damage.Recycle();
            NormalDamage again = manager.GetFreeDamage();
            Assert.Same(damage, again);
            Assert.Equal(1, again.Index);

            DamageLog log = manager.GetFreeLog(1, 2, again.Index);
            log.SetHit(false);
            manager.AddLog(1, log);
            manager.AddData(1, 10, 0);
            // GetBattleLogs is what returns the added log to the pool. The next GetFreeLog hands
            // back that object with its L map emptied and S taken from the new first argument,
            // here 3.
            manager.GetBattleLogs();
            DamageLog reused = manager.GetFreeLog(3, 4, 7);
            Assert.Same(log, reused);
            Assert.Empty(reused.L);
            Assert.Equal("3", reused.S);
        }

        [Fact]
        public void OneLogHoldsTheSkillRateAndTheShieldApart()
        {
            // A skill rate and a shield set on the same log must stay under separate LogKey
            // entries, printed as "2" and "150".
            DamageLog log = new DamageLog();
            log.SetSkillRate(2f);
            log.SetAddShield(150);
            Assert.Equal("2", log.L[LogKey.SkillRate]);
            Assert.Equal("150", log.L[LogKey.PvpShield]);
        }
    }
}
