// Stand-in for the game's server, rules side: accounts and players in memory, and every reply
// computed from the request and that state, as {"error":N,"data":{...}} (error 0 is success).
// Ids: stage 11R0000S (S 1..6), level 12R000LL (stage S holds levels LL = 10(S-1)+1 .. 10S),
// fragment 13R0000S opens stage 11R0000S, gold 10000001.
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace GameServer;

sealed class Rules
{
    const int Gold = 10000001, StagesPerRank = 6, RankOpensAt = 40, FragmentCost = 3, SignDays = 7, RewardWait = 600000;
    static readonly string[] Channels = { "1" };
    static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    sealed class Player
    {
        public string Rid;
        public int Gold = 100, Power = 6, Guide, Signed;
        public DateTime RewardAt, DailyAt, SignedOn;
        public readonly Dictionary<int, int> Items = new Dictionary<int, int>();
        public readonly HashSet<int> Stages = new HashSet<int> { 11100001 };
        // Open levels with their best star, score and time left.
        public readonly SortedDictionary<int, int[]> Levels = new SortedDictionary<int, int[]> { [12100001] = new int[3] };
    }

    public sealed class Session { public string Rid; }

    readonly int port;
    readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
    readonly Dictionary<string, (string Psw, string Rid)> accounts = new Dictionary<string, (string, string)>();
    readonly HashSet<string> known = new HashSet<string>();
    public string Version = "1.0";
    /// <summary>Not 0: the error that request 12 (enter game) gets instead of the profile.</summary>
    public int EnterError;

    public Rules(int port) { this.port = port; }

    static string Reply(int error, JsonNode data = null)
    {
        return new JsonObject { ["error"] = error, ["data"] = data ?? new JsonObject() }.ToJsonString(Plain);
    }

    static string Str(JsonNode node, string key) { return node is JsonObject o ? o[key]?.ToString() : null; }
    static int Int(JsonNode node, string key) { return int.TryParse(Str(node, key), out int v) ? v : 0; }
    static int Rank(int id) { return id / 100000 % 10; }
    static int StageOf(int level) { return 11000000 + Rank(level) * 100000 + (level % 10000 - 1) / 10 + 1; }
    static int Ms(DateTime at) { return (int)Math.Max(0, Math.Ceiling((at - DateTime.Now).TotalSeconds)) * 1000; } // whole seconds, as the client counts down by 1000
    static bool CanSign(Player p) { return p.SignedOn != DateTime.Today; }
    string PackagePath => "/update/MagicCube_" + Version + ".apk";

    static JsonNode Parse(string text)
    {
        try { return JsonNode.Parse(text); }
        catch (Exception) { return null; }
    }

    /// <summary>The reply to a POST on path, or null for an unknown path.</summary>
    public string Http(string path, string body)
    {
        JsonNode q = Parse(body);
        lock (this)
        {
            switch (path)
            {
                case "/login/register": return Register(Str(q, "acc"), Str(q, "psw"));
                case "/login/enter_game": return Login(Str(q, "rid"), Str(q, "acc"), Str(q, "psw"));
                case "/login/visitor":
                    string rid = Str(q, "rid");
                    if (string.IsNullOrEmpty(rid)) return Reply(1004);
                    known.Add(rid);
                    return Reply(0, new JsonObject { ["rid"] = rid, ["hostname"] = "127.0.0.1", ["port"] = port, ["serverId"] = 1 });
                case "/update/apk": return Update(Str(q, "channelId"), Str(q, "appVersion"));
                case "/game/detail": return Reply(0);
                default: return null;
            }
        }
    }

    /// <summary>The update package of the current version, or null for any other path.</summary>
    public byte[] Package(string path)
    {
        return path == PackagePath ? Encoding.UTF8.GetBytes("MagicCube update package, version " + Version + "\n") : null;
    }

    string Register(string acc, string psw)
    {
        if (acc == null || !Regex.IsMatch(acc, "^[A-Za-z0-9_]{4,16}$")) return Reply(1001);
        if (accounts.ContainsKey(acc)) return Reply(1002);
        if (string.IsNullOrEmpty(psw)) return Reply(1003);
        string rid = (100001 + accounts.Count).ToString();
        accounts[acc] = (psw, rid);
        known.Add(rid);
        return Reply(0, new JsonObject { ["rid"] = rid });
    }

    // An account name logs in with its password; without one, a rid this server has seen logs in.
    string Login(string rid, string acc, string psw)
    {
        if (acc != null) rid = accounts.TryGetValue(acc, out var a) && a.Psw == psw ? a.Rid : null;
        if (rid == null || !known.Contains(rid)) return Reply(1004);
        return Reply(0, new JsonObject { ["hostname"] = "127.0.0.1", ["port"] = port, ["rid"] = rid });
    }

    string Update(string channel, string appVersion)
    {
        if (!Channels.Contains(channel)) return Reply(1011);
        if (appVersion == Version) return Reply(1010);
        int megabytes = (Package(PackagePath).Length + (1 << 20) - 1) >> 20;
        JsonObject notice = new JsonObject
        {
            ["type"] = 1, ["title"] = "版本更新", ["from"] = appVersion, ["to"] = Version,
            ["content"] = "新版本 " + Version + " 已发布，当前版本 " + appVersion + "。"
        };
        return Reply(0, new JsonObject { ["url"] = "http://127.0.0.1:" + port + PackagePath, ["size"] = megabytes, ["version"] = Version, ["notice"] = notice });
    }

    /// <summary>The reply to one websocket request {"data":{...},"id":N} on a connection.</summary>
    public string Socket(Session session, string text)
    {
        JsonNode q = Parse(text);
        JsonNode d = q is JsonObject o ? o["data"] : null;
        int id = Int(q, "id");
        lock (this)
        {
            if (id == 10000) return Reply(0);
            if (id == 10 || id == 11) session.Rid = Str(d, "rid");
            players.TryGetValue(session.Rid ?? "", out Player p);
            if (id == 11)
            {
                if (p != null || string.IsNullOrEmpty(session.Rid)) return Reply(4);
                players[session.Rid] = new Player { Rid = session.Rid, RewardAt = DateTime.Now };
                known.Add(session.Rid);
                return Reply(0);
            }
            if (p == null) return Reply(3);
            switch (id)
            {
                case 10: return Reply(0, new JsonObject { ["rid"] = p.Rid });
                case 12: return EnterError != 0 ? Reply(EnterError) : Reply(0, Profile(p));
                case 20: return Reply(0, new JsonObject { ["isBat"] = p.Levels.ContainsKey(Int(d, "id")) ? 1 : 0 });
                case 21: return Win(p, d);
                case 22: return Reply(0, new JsonObject { ["isBat"] = DateTime.Now >= p.DailyAt ? 1 : 0 });
                case 23: return DailyWin(p, d);
                case 30:
                    JsonArray sid = new JsonArray();
                    foreach (int stage in p.Stages.Where(s => Rank(s) == Int(d, "type")).OrderBy(s => s)) sid.Add(stage.ToString());
                    return Reply(0, new JsonObject { ["sid"] = sid });
                case 31: return Levels(p, Int(d, "sid"));
                case 32: return OpenStage(p, Int(d, "sid"));
                case 40:
                    p.Guide = Int(d, "isEndGuide");
                    return Reply(0, new JsonObject { ["isEndGuide"] = p.Guide });
                case 46: return OnlineReward(p);
                case 54:
                    JsonObject list = new JsonObject();
                    for (int day = 1; day <= SignDays; day++) list[day.ToString()] = Gold + "," + SignReward(day);
                    return Reply(0, new JsonObject { ["list"] = list });
                case 55: return SignIn(p);
                default: return Reply(1);
            }
        }
    }

    JsonObject Profile(Player p)
    {
        int[] stars = new int[4];
        foreach (var level in p.Levels) stars[Rank(level.Key)] += level.Value[0];
        JsonObject items = new JsonObject();
        foreach (var item in p.Items) items[item.Key.ToString()] = new JsonObject { ["rid"] = p.Rid, ["iid"] = item.Key.ToString(), ["num"] = item.Value };
        // A finished week starts over on the next day that can be signed.
        int signed = p.Signed == SignDays && CanSign(p) ? 0 : p.Signed;
        JsonObject sign = new JsonObject();
        for (int day = 1; day <= SignDays; day++)
            sign[day.ToString()] = new JsonObject
            {
                ["isSign"] = day <= signed ? 1 : 0, ["isLose"] = 0,
                ["isCanSign"] = day == signed + 1 && CanSign(p) ? 1 : 0, ["isCanLose"] = 0
            };
        string acc = accounts.FirstOrDefault(a => a.Value.Rid == p.Rid).Key;
        return new JsonObject
        {
            ["rid"] = p.Rid, ["acc"] = acc ?? "", ["name"] = acc ?? "guest" + p.Rid,
            ["gold"] = p.Gold, ["jewel"] = 0, ["power"] = p.Power,
            ["stars"] = new JsonObject { ["oneStar"] = stars[1], ["twoStar"] = stars[2], ["threeStar"] = stars[3] },
            ["items"] = items, ["day_pve_time"] = Ms(p.DailyAt), ["drop_reset_time"] = Ms(p.RewardAt),
            ["restore_power_time"] = 0L, ["isEndGuide"] = p.Guide, ["isCheat"] = 0, ["sign"] = sign
        };
    }

    static void Give(Player p, JsonArray drops, int iid, int num)
    {
        if (iid == Gold) p.Gold += num;
        else p.Items[iid] = p.Items.GetValueOrDefault(iid) + num;
        drops.Add(new JsonObject { ["iid"] = iid.ToString(), ["num"] = num });
    }

    // The first stage, by rank and number, that the player has not opened; 0 when all are open.
    static int NextStage(Player p)
    {
        for (int rank = 1; rank <= 3; rank++)
            for (int s = 2; s <= StagesPerRank; s++)
                if (!p.Stages.Contains(11000000 + rank * 100000 + s)) return 11000000 + rank * 100000 + s;
        return 0;
    }

    // A win records the best result and pays gold from stars and score; the 3rd, 6th and 9th
    // level of a stage also drop a fragment of the next stage. It opens the stage's next level,
    // or after level 40 (as WinUI does itself) the next rank's first stage; later stages open
    // only with fragments.
    string Win(Player p, JsonNode d)
    {
        int id = Int(d, "id"), star = Int(d, "star"), score = Int(d, "score"), n = id % 10000, rank = Rank(id);
        if (id / 1000000 != 12 || rank < 1 || rank > 3 || n < 1 || n > StagesPerRank * 10) return Reply(15);
        if (!p.Levels.TryGetValue(id, out int[] best)) p.Levels[id] = best = new int[3];
        best[0] = Math.Max(best[0], star);
        best[1] = Math.Max(best[1], score);
        best[2] = Math.Max(best[2], Int(d, "time"));
        if (d["list"] is JsonArray used)
            foreach (JsonNode item in used)
                if (p.Items.ContainsKey(Int(item, "iid"))) p.Items[Int(item, "iid")] = Math.Max(0, p.Items[Int(item, "iid")] - Int(item, "num"));
        JsonArray drops = new JsonArray();
        Give(p, drops, Gold, 10 * star + score / 100);
        int stage = StageOf(id);
        if (n % 10 % 3 == 0 && n % 10 != 0 && stage % 10000 < StagesPerRank) Give(p, drops, stage + 1 + 2000000, 1);
        JsonObject level = new JsonObject();
        if (n % 10 != 0) Open(p, level, stage, id + 1);
        else if (n == RankOpensAt && rank < 3) Open(p, level, 11000001 + (rank + 1) * 100000, 12000001 + (rank + 1) * 100000);
        return Reply(0, new JsonObject { ["drops"] = drops, ["level"] = level });
    }

    // Opens a level (and its stage); the reply names it only when it was not open before.
    static void Open(Player p, JsonObject level, int stage, int levelId)
    {
        p.Stages.Add(stage);
        if (p.Levels.TryAdd(levelId, new int[3])) level[stage.ToString()] = levelId.ToString();
    }

    string DailyWin(Player p, JsonNode d)
    {
        if (DateTime.Now < p.DailyAt) return Reply(2);
        int star = Int(d, "star"), next = NextStage(p);
        JsonArray drops = new JsonArray();
        Give(p, drops, Gold, 10 * star + Int(d, "score") / 100);
        if (star == 3 && next != 0) Give(p, drops, next + 2000000, 1);
        p.DailyAt = DateTime.Today.AddDays(1);
        return Reply(0, new JsonObject { ["drops"] = drops, ["time"] = Ms(p.DailyAt) });
    }

    string Levels(Player p, int stage)
    {
        JsonArray list = new JsonArray();
        foreach (var l in p.Levels.Where(l => StageOf(l.Key) == stage))
            list.Add(new JsonObject
            {
                ["id"] = l.Key.ToString(), ["type"] = Rank(l.Key), ["time"] = l.Value[2], ["star"] = l.Value[0], ["score"] = l.Value[1],
                ["isRewGet1"] = l.Value[0] >= 1 ? 1 : 0, ["isRewGet2"] = l.Value[0] >= 2 ? 1 : 0, ["isRewGet3"] = l.Value[0] >= 3 ? 1 : 0
            });
        return Reply(0, new JsonObject { ["list"] = list });
    }

    // Stages 2..6 of a rank open for FragmentCost of their own fragment: error 16 when short,
    // 15 for a stage that does not exist, opens otherwise, or is open already.
    string OpenStage(Player p, int stage)
    {
        int rank = Rank(stage), s = stage % 10000, fragment = stage + 2000000;
        if (stage / 1000000 != 11 || rank < 1 || rank > 3 || s < 2 || s > StagesPerRank || p.Stages.Contains(stage)) return Reply(15);
        if (p.Items.GetValueOrDefault(fragment) < FragmentCost) return Reply(16);
        p.Items[fragment] -= FragmentCost;
        int first = 12000000 + rank * 100000 + (s - 1) * 10 + 1;
        p.Stages.Add(stage);
        p.Levels.TryAdd(first, new int[3]);
        return Reply(0, new JsonObject { ["level"] = new JsonObject { [stage.ToString()] = first.ToString() } });
    }

    string OnlineReward(Player p)
    {
        if (DateTime.Now < p.RewardAt) return Reply(2);
        int next = NextStage(p);
        JsonArray drop = new JsonArray();
        Give(p, drop, Gold, 50);
        if (next != 0) Give(p, drop, next + 2000000, 1);
        p.RewardAt = DateTime.Now.AddMilliseconds(RewardWait);
        return Reply(0, new JsonObject { ["resetTime"] = RewardWait, ["drop"] = drop });
    }

    static int SignReward(int day) { return 50 * day; }

    string SignIn(Player p)
    {
        if (!CanSign(p)) return Reply(2);
        if (p.Signed == SignDays) p.Signed = 0;
        p.Signed++;
        p.SignedOn = DateTime.Today;
        p.Gold += SignReward(p.Signed);
        JsonObject rew = new JsonObject { ["iid"] = Gold.ToString(), ["num"] = SignReward(p.Signed).ToString() };
        return Reply(0, new JsonObject { ["rew"] = new JsonArray(rew) });
    }
}
