/*
 * Checks how a hit is resolved and logged. One test reads the printed output of the scripted
 * attack job. The others build that job's two players and have the first hit the second directly.
 * Rate drives the ratings to extremes (0 or 1e6) so that misses are frequent or hits land. The
 * asserts then read the DamageLog entries, the target's hp and shield, the attacker's hp after
 * leech, and the JSON summary kept by DamageManager.
 */
using System.Linq;
using Assets.Scripts.Core.Damage;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Example;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class AttackTests
    {
        /// <summary>
        /// Fills the damage from GetDamage with the attacker's main status, its main attribute and
        /// its level, applies it to the target, then recycles it; the returned log is read from the
        /// damage after Recycle.
        /// </summary>
        private static DamageLog Hit(BasePlayer attacker, BasePlayer target, float leechRate = 0f)
        {
            PlayerStatus status = attacker.MainPlayerStatus;
            BaseDamage damage = attacker.GetDamage();
            damage.Reset(status, status.MainAttribute, (int)attacker.PlayerData.PlayerLevel, null, 1f, 0f, 0f, false, leechRate);
            target.TakeDamage(damage);
            damage.Recycle();
            return damage.Log;
        }

        /// <summary>
        /// Sets rating numbers, no crit defence, and works the rates out again (which also clears
        /// the damage tally).
        /// </summary>
        private static void Rate(PlayerStatus status, float dex, float agi, float crt)
        {
            status.MainAttribute.DexNum = dex;
            status.MainAttribute.AgiNum = agi;
            status.MainAttribute.CrtNum = crt;
            status.MainAttribute.CrtDefNum = 0f;
            status.SetLcc(status.GetLcc());
        }

        [Fact]
        public void JobHitsThroughTheAnimationEvents()
        {
            string output = Jobs.Run("attack", null);

            Assert.Contains("particles on [CrusaderAttack2]", output);
            Assert.Contains("particles shown: CrusaderAttack1, CrusaderAttack2, CrusaderAttack3", output);
            Assert.Contains("pod \"-150\"", output);
            Assert.Matches("attack end: target hp 0/[0-9]+ dead shield 0, crusader Idle", output);
            // The JSON array printed after "texts shown" is parsed, and its first entry is the
            // crusader's summary.
            JsonData crusader = JsonMapper.ToObject(output.Substring(output.IndexOf('[', output.IndexOf("texts shown"))))[0];
            // Seven hits; the shield log is not counted. The skill hit at rate 3 is the hardest.
            Assert.Equal("7", (string)crusader["L"]);
            Assert.Equal("3", (string)crusader["A"]["L"]["s"]);
        }

        [Fact]
        public void MissTakesNothingAndOverkillCountsTheHpLeft()
        {
            BasePlayer[] players = AttackJob.Build(null);
            PlayerStatus target = players[1].MainPlayerStatus;
            Rate(players[0].MainPlayerStatus, 0f, 0f, 0f);
            Rate(target, 0f, 1e6f, 0f);
            // With every attacker rating at 0 and the target's agility at 1e6, up to 50 hits are
            // tried and the first logged miss is kept; First throws if none of them miss.
            DamageLog miss = Enumerable.Range(0, 50).Select(i => Hit(players[0], players[1])).First(log => log.L[LogKey.IsHit] == "0");
            Assert.Single(miss.L);

            ((BaseStatus)target).SetHp(100);
            // With hp set to 100 and agility back to 0 the hit lands; the final damage exceeds
            // 100, but TempDamage counts only the 100 hp the target had.
            Rate(target, 0f, 0f, 0f);
            long final = long.Parse(Hit(players[0], players[1]).L[LogKey.FinalDamage]);

            Assert.True(final > 100);
            Assert.False(target.IsAlive());
            Assert.Equal(100, target.TempDamage);
            Assert.Equal(DarkAnimationState.Death, players[1].GetComponentInChildren<PlayerModel>().AnimState);
        }

        [Fact]
        public void LeechAndShieldAreLoggedApartFromTheHit()
        {
            BasePlayer[] players = AttackJob.Build(null);
            PlayerStatus attacker = players[0].MainPlayerStatus;
            ((BaseStatus)attacker).SetHp(1000);
            GameManager.Instance.CurrentMode = GameMode.Arena;
            // The Warrior's ring 1001 gives a shield of 150, filled by Reset.
            players[1].MainPlayerStatus.Reset();
            Rate(players[0].MainPlayerStatus, 1e6f, 0f, 0f);

            DamageLog hit = Hit(players[0], players[1], 0.5f);

            long hpDamage = long.Parse(hit.L[LogKey.PvpFireDamage]);
            Assert.Equal("150", hit.L[LogKey.PvpShieldDamage]);
            Assert.Equal(long.Parse(hit.L[LogKey.FinalDamage]) - 150, hpDamage);
            Assert.Equal(0, players[1].MainPlayerStatus.PvPAttribute.Shield);
            // Leech takes half of the hp part only, not the 150 the shield absorbed: for an
            // hpDamage of 400 the attacker goes from 1000 to 1200.
            Assert.Equal(1000 + hpDamage / 2, attacker.Hp);
            attacker.Record();
            JsonData summary = JsonMapper.ToObject(DamageManager.Instance.GetBattleLogs())[0];
            // Three logs: the hit, the shield left ("p" = 0) and the leech; only the hit counts.
            Assert.Equal("1", (string)summary["L"]);
            Assert.Equal("0", (string)summary["M"]);
        }
    }
}
