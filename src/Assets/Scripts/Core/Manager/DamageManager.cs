/*
 * Keeps reusable pools of damage objects and damage logs for a battle, hands them out with a
 * running index, collects logs and per-id totals, and turns those into a JSON report. The Get
 * methods take the last object from a pool, or create a new one when the pool is empty. The
 * Recycle methods and the log-returning loops push objects back. StartBattle resets the clock and
 * the index, AddLog and AddData fill the per-id tables, and GetBattleLogs or ClearLogs return the
 * gathered logs to the pool afterwards.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Combat;
using Assets.Scripts.Core.Damage;
using Assets.Scripts.General;
using Debug = UnityEngine.Debug;
using LitJson;
namespace Assets.Scripts.Core.Manager
{
    public class DamageManager : MonoBehaviourSingleton<DamageManager>
    {
        /// <summary>
        /// Free NormalDamage objects; Awake seeds 10, and the list then grows by whatever callers
        /// recycle.
        /// </summary>
        private List<NormalDamage> _damages;

        /// <summary>
        /// Free PlayerDamage objects, seeded with 20 in Awake.
        /// </summary>
        private List<PlayerDamage> _pvpDamages;

        /// <summary>
        /// Free DamageLog objects, seeded with 32; logs come back here from ClearLogs and
        /// GetBattleLogs.
        /// </summary>
        private List<DamageLog> _logs;

        /// <summary>
        /// Logs grouped by id, each list made on the first AddLog for that id; the lists stay in
        /// the dictionary after GetBattleLogs empties them.
        /// </summary>
        private Dictionary<int, List<DamageLog>> _battleLogs;

        /// <summary>
        /// Per id, a two-slot array: index 0 is combat power and index 1 is total damage, the order
        /// ServerLog reads them in.
        /// </summary>
        private Dictionary<int, long[]> _battleData; 

        private float _startTime;

        /// <summary>
        /// Goes up by one for each damage object handed out, new or pooled, and returns to 0 only
        /// in StartBattle; damage logs do not use it.
        /// </summary>
        private int _damageIndex;

        protected override void Awake()
		{
			base.Awake();
            // Seeded objects start at index 0; GetFreeDamage sets the real index when it hands one
            // out.
            _damages = new List<NormalDamage>(16);
            for (int i = 0; i < 10; i++)
            {
                _damages.Add(new NormalDamage(0));
            }
            _pvpDamages = new List<PlayerDamage>(16);
            for (int i = 0; i < 20; i++)
            {
                _pvpDamages.Add(new PlayerDamage(0, null));
            }
            _logs = new List<DamageLog>(32);
            for (int i = 0; i < 32; i++)
            {
                _logs.Add(new DamageLog());
            }
		    _battleLogs = new Dictionary<int, List<DamageLog>>(16);
            _battleData = new Dictionary<int, long[]>();
		}

        public void StartBattle()
        {
            // GetTimeLine measures from this moment, so before any StartBattle it reads plain
            // Time.time.
            _startTime = UnityEngine.Time.time;
            _damageIndex = 0;
        }

        public float GetTimeLine()
        {
            return UnityEngine.Time.time - _startTime;
        }

        public NormalDamage GetFreeDamage()
        {
            if (_damages.Count > 0)
            {
                // Taking from the end means RemoveAt shifts nothing; the pool acts as a stack, so
                // the most recently recycled object goes out first.
                NormalDamage result = _damages[_damages.Count - 1];
                _damages.RemoveAt(_damages.Count - 1);
                result.SetIndex(_damageIndex++);
                return result;
            }
            // An empty pool still yields a working object, which joins the pool only once it is
            // recycled.
            return new NormalDamage(_damageIndex++);
        }

        public PlayerDamage GetFreePvPDamage(PvPAttribute pvPAttribute)
        {
            if (_pvpDamages.Count > 0)
            {
                PlayerDamage result = _pvpDamages[_pvpDamages.Count - 1];
                _pvpDamages.RemoveAt(_pvpDamages.Count - 1);
                result.SetIndex(_damageIndex++);
                // Reset applies the new attribute to the reused object, and its return value is
                // what the caller receives.
                return result.Reset(pvPAttribute);
            }
            return new PlayerDamage(_damageIndex++, pvPAttribute);
        }

        public void RecycleDamage(NormalDamage normalDamage)
        {
            // There is no duplicate check, so recycling the same instance twice puts it in the
            // pool twice and two later callers would share it.
            _damages.Add(normalDamage);
        }

        public void RecycleDamage(PlayerDamage pvpDamage)
        {
            _pvpDamages.Add(pvpDamage);
        }

        public DamageLog GetFreeLog(int selfId, int enemyId, int index)
        {
            DamageLog result;
            if (_logs.Count > 0)
            {
                result = _logs[_logs.Count - 1];
                _logs.RemoveAt(_logs.Count - 1);
            }
            else
            {
                result = new DamageLog();
            }
            // Pooled logs keep their old contents until this Reset, so it runs for new and reused
            // logs alike.
            result.Reset(selfId,enemyId,index);
            return result;
        }

        public void AddLog(int id, DamageLog log)
        {
            if (!_battleLogs.ContainsKey(id))
            {
                _battleLogs.Add(id, new List<DamageLog>(16));
            }
            _battleLogs[id].Add(log);
        }

        //  添加总伤害
        public void AddData(int id, long combatPower, long totalDamage)
        {
            // A repeat call for the same id overwrites both values in place. For example,
            // AddData(7, 900, 50) followed by AddData(7, 950, 80) leaves [950, 80].
            if (_battleData.ContainsKey(id))
            {
                _battleData[id][0] = combatPower;
                _battleData[id][1] = totalDamage;
                return;
            }
            else
            {
                _battleData.Add(id, new long[]{combatPower,totalDamage});
            }
        }

        public void ClearLogs()
        {
            if (_battleLogs.Count > 0)
            {
                // Every log in every list goes back to _logs before the dictionary is emptied, so
                // logs that were never reported are recycled too.
                int[] keys = new int[_battleLogs.Keys.Count];
                _battleLogs.Keys.CopyTo(keys, 0);
                for (int i = 0; i < keys.Length; i++)
                {
                    List<DamageLog> damageLogs = _battleLogs[keys[i]];
                    if (damageLogs != null && damageLogs.Count > 0)
                    {
                        for (int j = 0; j < damageLogs.Count; j++)
                        {
                            _logs.Add(damageLogs[j]);
                        }
                        damageLogs.Clear();
                    }
                }
                _battleLogs.Clear();
            }
            // Totals are cleared even when there are no logs.
            _battleData.Clear();
        }

        /// <summary>
        /// One id's report row; JsonMapper serializes its public fields under the names given here.
        /// </summary>
        private class ServerLog
        {
            public string Id;
            public string P;
            public string D; // totalDamage
            public string M; //  miss times
            public string L; //  log count
            public string T;
            public DamageLog A;

            public ServerLog(string id, long[] data, List<DamageLog> logs)
            {
                Id = id;
                P = data[0].ToString();
                D = data[1].ToString();
                long miss = 0;
                DamageLog maxLog = null;
                long maxF = 0;
                // -1 marks a null log list, so L reads "-1" then. Otherwise it starts at the list
                // length and drops by one for each leech or shield entry.
                int logCount = -1;
                if (logs != null)
                {
                    logCount = logs.Count;
                    for (int i = 0; i < logs.Count; i++)
                    {
                        DamageLog damageLog = logs[i];
                        Dictionary<string, string> dics = damageLog.L;
                        // A log with an IsHit key counts as a hit when the value is "1" and as a
                        // miss for any other value. Logs without that key count toward L unless
                        // they carry LeechHp or PvpShield.
                        if (dics.ContainsKey(LogKey.IsHit))
                        {
                            if (dics[LogKey.IsHit].Equals("1"))
                            {
                                // Invincible hits are left out of the maximum. long.Parse throws
                                // when FinalDamage is missing or not a number, and GetBattleLogs
                                // logs and rethrows that.
                                if (!dics.ContainsKey(LogKey.Invincible)) 
                                {
                                    long damage = long.Parse(dics[LogKey.FinalDamage]);
                                    // Strict > keeps the first log of a tie, and since maxF starts
                                    // at 0, A stays null unless some hit has positive damage.
                                    // Example: five logs with hits of 100, 250 and 250, one miss
                                    // and one LeechHp give M "1", L "4", and A the first 250 log.
                                    if (damage > maxF) 
                                    {
                                        maxF = damage;
                                        maxLog = damageLog;
                                    }
                                }
                            }
                            else
                            {
                                miss++;
                            }
                        }
                        else if (dics.ContainsKey(LogKey.LeechHp))
                        {
                            logCount--;
                        }
                        else if (dics.ContainsKey(LogKey.PvpShield))
                        {
                            logCount--;
                        }
                    }
                    // T is the last log's time, "0" for an empty list; a null list leaves T null.
                    T = logs.Count > 0 ? logs[logs.Count - 1].T : "0";
                }
                M = miss.ToString();
                A = maxLog;
                L = logCount.ToString();
            }

            public override string ToString()
            {
                return JsonMapper.ToJson(this);
            }
        }

        public bool IsPassClient()
        {
            return true;
        }

        public string GetBattleLogs()
        {
            List<ServerLog> serverLogs = new List<ServerLog>();
            // Only ids with AddData totals are reported; ids that have logs but no totals are
            // skipped, and their logs stay in _battleLogs.
            int[] keys = new int[_battleData.Keys.Count];
            _battleData.Keys.CopyTo(keys, 0);

            for (int i = 0; i < keys.Length; i++)
            {
                List<DamageLog> damageLogs = null;
                if (_battleLogs.ContainsKey(keys[i]))
                {
                    damageLogs = _battleLogs[keys[i]];
                }
                try
                {
                    ServerLog serverLog = new ServerLog(keys[i].ToString(), _battleData[keys[i]], damageLogs);
                    serverLogs.Add(serverLog);
                    // Reported logs go back to the pool at once while A still points at one of
                    // them; ToJson below runs before any GetFreeLog could reset it.
                    if (damageLogs != null)
                    {
                        for (int k = 0; k < damageLogs.Count; k++)
                        {
                            _logs.Add(damageLogs[k]);
                        }
                        damageLogs.Clear();
                    }
                }
                catch (System.Exception)
                {
                    // One failing id aborts the whole report after logging; logs of ids already
                    // handled are back in the pool by then.
                    Debug.LogError("GetBattleLogs id:" + keys[i]);
                    throw;
                }
            }
            // _battleData is not cleared here, so a second call reports the same totals with
            // emptied lists (L "0", T "0").
            return JsonMapper.ToJson(serverLogs);
        }
    }
}
