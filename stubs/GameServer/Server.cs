// Stand-in for the game's server: answers ConnectServer and UseJsonData on 127.0.0.1 from a state file and the shipped config data.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using LitJson;

namespace GameServer
{
    /// <summary>
    /// The game's server on a free 127.0.0.1 port. Each POST /action with a form body is answered
    /// {"code": c, "data": d}. State holds one player's data (PlayerServerData's layout) and under
    /// "server" what the server keeps besides; the host may change it between requests.
    /// </summary>
    public sealed class Server : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        private JsonData _settings;

        public string Url { get; private set; }

        public JsonData State { get; private set; }

        /// <summary>
        /// What each pay request sent ("type", "level", "beta"), by the order made for it.
        /// </summary>
        public readonly Dictionary<string, NameValueCollection> Orders = new Dictionary<string, NameValueCollection>();

        private JsonData Keep
        {
            get { return State["server"]; }
        }

        /// <summary>
        /// Starts a server on the state file given, or on the default stubs/GameServer/player.json.
        /// </summary>
        public static Server Start(string statePath = null)
        {
            Server server = new Server();
            server.State = JsonMapper.ToObject(File.ReadAllText(statePath ?? Path.Combine(AppContext.BaseDirectory, "GameServer", "player.json")));
            server._settings = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServer", "SerializableSet.json")));
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server.Url = "http://127.0.0.1:" + port;
            server._listener.Prefixes.Add(server.Url + "/");
            server._listener.Start();
            new Thread(server.Listen) { IsBackground = true }.Start();
            return server;
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                JsonData reply = new JsonData();
                lock (State)
                {
                    try
                    {
                        Answer(context.Request.Url.AbsolutePath.Trim('/'), HttpUtility.ParseQueryString(body), reply);
                    }
                    catch (Exception e)
                    {
                        reply["code"] = 500;
                        reply["data"] = e.Message;
                    }
                }
                byte[] bytes = Encoding.UTF8.GetBytes(reply.ToJson());
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// Codes queued in the state for the action ("server"."errors"."action": [codes]) answer its
        /// next requests, one each; 0 answers normally.
        /// </summary>
        private void Answer(string action, NameValueCollection form, JsonData reply)
        {
            int code = 0;
            JsonData data = null;
            JsonData errors = Has(Keep, "errors") && Has(Keep["errors"], action) ? Keep["errors"][action] : null;
            if (errors != null && errors.Count > 0)
            {
                code = (int)errors[0];
                Keep["errors"][action] = Slice(errors, 1);
            }
            if (code == 0)
            {
                data = Handle(action, form, ref code);
            }
            reply["code"] = code;
            reply["data"] = data;
        }

        private JsonData Handle(string action, NameValueCollection form, ref int code)
        {
            switch (action)
            {
                case "login":
                    JsonData account = Has(Keep["accounts"], form["name"]) ? Keep["accounts"][form["name"]] : null;
                    code = account == null ? 1001 : (string)account[0] != form["password"] ? 1002 : 0;
                    return code == 0 ? Account(form["name"]) : null;
                case "newAccount":
                    int n = Keep["accounts"].Count + 1;
                    while (Has(Keep["accounts"], "guest" + n))
                    {
                        n++;
                    }
                    Keep["accounts"]["guest" + n] = Array((n * 7919 % 900000 + 100000).ToString(), 0);
                    return Account("guest" + n);
                case "channelAccount":
                    JsonData channelData = JsonMapper.ToObject(form["data"]);
                    if (!Has(channelData, "uid"))
                    {
                        code = 1003;
                        return null;
                    }
                    string name = form["channel"] + "_" + channelData["uid"];
                    if (!Has(Keep["accounts"], name))
                    {
                        Keep["accounts"][name] = Array(string.Empty, 0);
                    }
                    return Account(name);
                case "samsung":
                    JsonData samsung = new JsonData();
                    samsung["ret"] = "package=" + form["package"] + "&uid=" + State["u"][5];
                    return samsung;
                case "day":
                    return Array(ServerDay());
                case "board":
                    return Slice(Keep["board"], 0);
                case "progress":
                    return Array(Progress("GodSuitConfig", "s"), Progress("GodWeaponConfig", "a"));
                case "tower":
                    return Slice(Keep["tower"], 0);
                case "guild":
                    if (!Has(State, "g") || string.IsNullOrEmpty((string)State["g"][0]))
                    {
                        code = 1101;
                        return null;
                    }
                    return Array(State["g"][2], State["g"][0]);
                case "guilds":
                    return Slice(Keep["guilds"], 0);
                case "shop":
                    return Shop();
                case "user":
                    foreach (JsonData other in Items(Keep["others"]))
                    {
                        if (other["u"][5].ToString() == form["id"])
                        {
                            return other;
                        }
                    }
                    code = 1201;
                    return null;
                case "skillUp":
                case "skillUpAll":
                    return SkillUp(int.Parse(form["role"]), action == "skillUp" ? int.Parse(form["skill"]) : 0, ref code);
                case "petDecompose":
                    return Decompose("PetConfig", form["ids"], ref code);
                case "trumpDecompose":
                    return Decompose("TrumpConfig", form["ids"], ref code);
                case "pay":
                    string order = State["u"][5] + "-" + (Keep["orders"].Count + 1);
                    Keep["orders"].Add(order);
                    Orders[order] = form;
                    JsonData pay = new JsonData();
                    pay["order"] = order;
                    return pay;
                case "payResult":
                    JsonData result = new JsonData();
                    result["order"] = form["order"];
                    result["paid"] = false;
                    code = 1501;
                    foreach (JsonData known in Items(Keep["orders"]))
                    {
                        code = (string)known == form["order"] ? 0 : code;
                    }
                    return result;
            }
            code = 404;
            return null;
        }

        /// <summary>
        /// Days from the state's open date to its today (the real date when "today" is missing).
        /// </summary>
        private int ServerDay()
        {
            DateTime today = Has(Keep, "today") ? DateTime.Parse((string)Keep["today"]) : DateTime.Today;
            return (int)(today - DateTime.Parse((string)Keep["open"])).TotalDays;
        }

        private JsonData Account(string name)
        {
            JsonData account = new JsonData();
            account["name"] = name;
            account["password"] = Keep["accounts"][name][0];
            account["payType"] = Keep["accounts"][name][1];
            JsonData player = new JsonData();
            foreach (string key in State.Keys)
            {
                if (key != "server")
                {
                    player[key] = State[key];
                }
            }
            account["player"] = player;
            return account;
        }

        /// <summary>
        /// Task progress [[done, target] x3] of each config row that no role has active yet; a task
        /// missing from "server"."tasks" is [0, 1].
        /// </summary>
        private JsonData Progress(string table, string roleKey)
        {
            JsonData progress = new JsonData();
            progress.SetJsonType(JsonType.Object);
            HashSet<int> active = new HashSet<int>();
            foreach (JsonData role in Items(State["r"]))
            {
                foreach (JsonData id in Items(role[roleKey]))
                {
                    active.Add((int)id);
                }
            }
            foreach (JsonData row in Items(Rows(table)))
            {
                if (active.Contains((int)row["Id"]))
                {
                    continue;
                }
                JsonData tasks = Array();
                for (int i = 1; i <= 3; i++)
                {
                    string task = row["TaskID" + i].ToString();
                    tasks.Add(Has(Keep["tasks"], task) ? Slice(Keep["tasks"][task], 0) : Array(0, 1));
                }
                progress[row["Id"].ToString()] = tasks;
            }
            return progress;
        }

        /// <summary>
        /// "server"."shop" equipment ids in id order, turning on by that many each server day.
        /// </summary>
        private JsonData Shop()
        {
            List<int> ids = new List<int>();
            foreach (JsonData row in Items(Rows("EquipmentConfig")))
            {
                ids.Add((int)row["Id"]);
            }
            ids.Sort();
            JsonData shop = Array();
            int count = Math.Min((int)Keep["shop"], ids.Count);
            for (int i = 0; i < count; i++)
            {
                shop.Add(ids[(ServerDay() * count + i) % ids.Count]);
            }
            return shop;
        }

        /// <summary>
        /// One skill (skillId 1-based) or all skills, level by level while gold lasts; gold per level
        /// from SkillUpgradeConfig, the cap from RebornConfig's TopSkill (and the player's level before
        /// the first rebirth). 821 locked, 820 at the cap, 809 short of gold.
        /// </summary>
        private JsonData SkillUp(int roleId, int skillId, ref int code)
        {
            JsonData levels = null;
            foreach (JsonData role in Items(State["r"]))
            {
                if ((int)role["i"] == roleId)
                {
                    levels = role["y"];
                }
            }
            if (levels == null)
            {
                code = 1301;
                return null;
            }
            int packed = (int)State["u"][0];
            int top = (int)Row("RebornConfig", packed / 10000)["TopSkill"];
            top = packed < 10000 ? Math.Min(top, packed) : top;
            long gold = long.Parse(State["z"]["9001"].ToJson());
            int raised = 0;
            int before;
            code = 821;
            do
            {
                before = raised;
                for (int i = 0; i < levels.Count; i++)
                {
                    if (skillId != 0 && i != skillId - 1)
                    {
                        continue;
                    }
                    int level = (int)levels[i];
                    int cost = level > 0 && level < top ? (int)Row("SkillUpgradeConfig", level)["Gold"] : 0;
                    int result = level == 0 ? 821 : level >= top ? 820 : gold < cost ? 809 : 0;
                    if (result == 0)
                    {
                        gold -= cost;
                        levels[i] = level + 1;
                        raised++;
                    }
                    code = Math.Min(code, result);
                }
            }
            while (skillId == 0 && raised > before);
            if (raised == 0)
            {
                return null;
            }
            code = 0;
            State["z"]["9001"] = gold;
            JsonData reply = new JsonData();
            reply["y"] = levels;
            reply["z"] = State["z"];
            return reply;
        }

        /// <summary>
        /// Each id's Decompose rows [type, id, amount] times the count held of its item; the items go
        /// and the merged rewards join the tokens or held items. 1401 when none of them is held.
        /// </summary>
        private JsonData Decompose(string table, string ids, ref int code)
        {
            JsonData rewards = Array();
            int total = 0;
            foreach (string id in ids.Split(','))
            {
                JsonData row = Row(table, int.Parse(id));
                int held = 0;
                JsonData kept = Array();
                foreach (JsonData item in Items(State["d"]))
                {
                    if ((int)item[1] == (int)row["Item"])
                    {
                        held += (int)item[2];
                    }
                    else
                    {
                        kept.Add(item);
                    }
                }
                State["d"] = kept;
                total += held;
                foreach (JsonData reward in Items(JsonMapper.ToObject((string)row["Decompose"])))
                {
                    Merge(rewards, (int)reward[0], (int)reward[1], (int)reward[2] * held);
                }
            }
            if (total == 0)
            {
                code = 1401;
                return null;
            }
            foreach (JsonData reward in Items(rewards))
            {
                string token = reward[1].ToString();
                if (Has(State["z"], token))
                {
                    State["z"][token] = long.Parse(State["z"][token].ToJson()) + (int)reward[2];
                }
                else
                {
                    Merge(State["d"], (int)reward[0], (int)reward[1], (int)reward[2]);
                }
            }
            JsonData reply = new JsonData();
            reply["d"] = rewards;
            return reply;
        }

        /// <summary>
        /// The rows of a config table in the shipped settings.
        /// </summary>
        private JsonData Rows(string table)
        {
            return _settings[table];
        }

        private JsonData Row(string table, int id)
        {
            foreach (JsonData row in Items(Rows(table)))
            {
                if ((int)row["Id"] == id)
                {
                    return row;
                }
            }
            return null;
        }

        private static void Merge(JsonData items, int type, int id, int amount)
        {
            foreach (JsonData item in Items(items))
            {
                if ((int)item[0] == type && (int)item[1] == id)
                {
                    item[2] = (int)item[2] + amount;
                    return;
                }
            }
            items.Add(Array(type, id, amount));
        }

        private static bool Has(JsonData json, string key)
        {
            return json != null && json.IsObject && key != null && json.Keys.Contains(key);
        }

        private static IEnumerable<JsonData> Items(JsonData array)
        {
            for (int i = 0; i < array.Count; i++)
            {
                yield return array[i];
            }
        }

        private static JsonData Array(params object[] items)
        {
            JsonData array = new JsonData();
            array.SetJsonType(JsonType.Array);
            foreach (object item in items)
            {
                array.Add(item is JsonData ? item : new JsonData(item));
            }
            return array;
        }

        private static JsonData Slice(JsonData array, int from)
        {
            JsonData copy = JsonMapper.ToObject(array.ToJson());
            JsonData slice = Array();
            for (int i = from; i < copy.Count; i++)
            {
                slice.Add(copy[i]);
            }
            return slice;
        }
    }
}
