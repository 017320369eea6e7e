using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Core.Damage;
using Assets.Scripts.Core.Manager;
using LitJson;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Records the hits an input describes through DamageManager's pooled damage records
    /// and logs, as the combat code does, then prints the battle summary for the server.
    /// </summary>
    public static class BattleLogJob
    {
        public static void Run(string inputPath, TextWriter output)
        {
            JsonData input = JsonMapper.ToObject(File.ReadAllText(inputPath ?? Data.Path("battle-log.json")));
            DamageManager manager = DamageManager.Instance;
            manager.StartBattle();
            // The units' hits are replayed in time order on the engine's clock.
            List<KeyValuePair<JsonData, JsonData>> hits = new List<KeyValuePair<JsonData, JsonData>>();
            foreach (JsonData unit in Data.Items(input["units"]))
            {
                manager.AddData((int)unit["id"], Data.Long(unit, "power"), Data.Long(unit, "damage"));
                foreach (JsonData hit in Data.Items(unit["hits"]))
                {
                    hits.Add(new KeyValuePair<JsonData, JsonData>(unit, hit));
                }
            }
            foreach (KeyValuePair<JsonData, JsonData> pair in hits.OrderBy(pair => Data.Float(pair.Value, "at")))
            {
                EngineLoop.RunSeconds(Data.Float(pair.Value, "at") - Time.time);
                RecordHit(manager, (int)pair.Key["id"], pair.Value, Data.Bool(pair.Key, "pvp"));
            }
            output.WriteLine(manager.GetBattleLogs());
        }

        /// <summary>
        /// One hit: a pooled damage record tags the log with its index, the log gets the hit's
        /// entries, and the record goes back to its pool.
        /// </summary>
        private static void RecordHit(DamageManager manager, int id, JsonData hit, bool pvp)
        {
            BaseDamage damage = pvp ? manager.GetFreePvPDamage(null) : manager.GetFreeDamage();
            damage.Reset(null, null, 0, null, Data.Float(hit, "rate", 1f));
            DamageLog log = manager.GetFreeLog(id, (int)hit["enemy"], damage.Index);
            damage.Log = log;
            if (hit.Keys.Contains("leech"))
            {
                log.SetLeechHp(Data.Long(hit, "leech"));
            }
            else if (hit.Keys.Contains("shield"))
            {
                log.SetAddShield(Data.Long(hit, "shield"));
            }
            else
            {
                log.SetHit(Data.Bool(hit, "hit"));
                if (Data.Bool(hit, "hit"))
                {
                    log.SetAttak(Data.Long(hit, "attack"));
                    log.SetSkillRate(damage.DamageRate);
                    log.SetCrt(Data.Bool(hit, "crit"));
                    if (Data.Bool(hit, "invincible"))
                    {
                        log.SetInvincible(true);
                    }
                    log.SetLastDamage(Data.Long(hit, "final"));
                }
            }
            manager.AddLog(id, log);
            damage.Recycle();
        }
    }
}
