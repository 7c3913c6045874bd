// Stand-in for the game server: protobuf bodies over HTTP POST, Basic auth, characters, conditions, settles, ranks and the daily reset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Google.Protobuf;
using Microsoft.AspNetCore.Http;
using Proto.Cat;

namespace StandInServer
{
    public class Player
    {
        public string Id;
        public string AccountId;
        public string Name;
        public int Continent;
        public int Country;
        public int Skin = 1;
        public bool HasBest;
        public int BestTime;
        public long BestAt;
        public int Passes;
        public int Tries;
        /// <summary>Condition values by "type:param" (type 1 lasting, 2 daily).</summary>
        public SortedDictionary<string, long> Conditions = new SortedDictionary<string, long>(StringComparer.Ordinal);
    }

    public static class Game
    {
        private const int DayCounter = 2;
        public static readonly string[] Commands =
        {
            "account/login", "player/random-name", "player/create-charactor", "player/change-name", "player/change-skin",
            "game/time", "challenge/challenge-level", "challenge/challenge-settle", "condition/condition-query",
            "condition/condition-update", "rank/rank-list",
        };
        private static readonly List<Player> Players = new List<Player>();
        private static DateTimeOffset nextReset;
        private static int resets;
        private static int nextPlayer = 20001;
        private static readonly Random Rng = new Random();

        public static void Start(Options o)
        {
            lock (Program.Gate)
            {
                var now = DateTimeOffset.Now;
                nextReset = o.ResetIn.HasValue ? now.AddSeconds(o.ResetIn.Value) : new DateTimeOffset(now.Date.AddDays(1));
            }
        }

        /// <summary>Once the reset time passes: the day counters of every player go to 0 and the trigger moves one day on.</summary>
        private static void CheckReset()
        {
            while (DateTimeOffset.Now >= nextReset)
            {
                foreach (var p in Players)
                    foreach (var key in p.Conditions.Keys.Where(k => k.StartsWith(DayCounter + ":", StringComparison.Ordinal)).ToList())
                        p.Conditions[key] = 0;
                nextReset = nextReset.AddDays(1);
                resets++;
            }
        }

        public static async Task Handle(HttpContext ctx, string cmd)
        {
            byte[] body = await Program.Body(ctx);
            IMessage reply;
            lock (Program.Gate)
            {
                CheckReset();
                reply = Answer(ctx, cmd, body);
            }
            if (reply == null)
            {
                await Program.Text(ctx, "bad request: " + cmd, status: 400);
                return;
            }
            ctx.Response.StatusCode = 200;
            ctx.Response.ContentType = "application/x-protobuf";
            await ctx.Response.Body.WriteAsync(reply.ToByteArray());
        }

        /// <summary>The reply to one command, or null for a 400 (bad auth, bad body).</summary>
        private static IMessage Answer(HttpContext ctx, string cmd, byte[] body)
        {
            if (cmd == "account/login")
            {
                var req = Login.Types.Request.Parser.ParseFrom(body);
                var acc = Web.FindAccount(req.Identity, req.Passphrase);
                if (acc == null || !Program.Opts.ClientVersions.Contains(req.ClientVersion)) return null;
                var res = new Login.Types.Response { LevelSettingId = Program.Opts.Level };
                res.Triggers.Add(Triggers());
                var p = Players.FirstOrDefault(x => x.AccountId == acc.Id);
                if (p != null) res.Charactor = ToCharactor(p);
                return res;
            }
            // Basic "id:token": the account id for random-name and create, the character id otherwise.
            bool byAccount = cmd == "player/random-name" || cmd == "player/create-charactor";
            if (!ParseBasic(ctx, out string id, out string token)) return null;
            Player me = byAccount ? null : Players.FirstOrDefault(x => x.Id == id);
            Account account = Web.FindAccount(byAccount ? id : me?.AccountId, token);
            if (account == null) return null;
            switch (cmd)
            {
                case "player/random-name":
                {
                    var res = new RandomName.Types.Response();
                    res.Names.Add(RandomNames(5));
                    return res;
                }
                case "player/create-charactor":
                {
                    var req = CreateCharactor.Types.Request.Parser.ParseFrom(body);
                    var p = Players.FirstOrDefault(x => x.AccountId == account.Id);
                    if (p == null)
                    {
                        p = new Player { Id = (nextPlayer++).ToString(CultureInfo.InvariantCulture), AccountId = account.Id };
                        // A new character starts with every condition at 0 (lasting 1..8, daily 9..11).
                        for (int c = 1; c <= 11; c++) p.Conditions[(c <= 8 ? 1 : DayCounter) + ":" + c] = 0;
                        Players.Add(p);
                    }
                    // A create without a name takes one of the random names; a second create updates the first.
                    p.Name = !string.IsNullOrWhiteSpace(req.Name) ? req.Name.Trim() : p.Name ?? RandomNames(1)[0];
                    p.Continent = req.Continent;
                    p.Country = req.Country;
                    return new CreateCharactor.Types.Response { Charactor = ToCharactor(p) };
                }
                case "player/change-name":
                {
                    var req = ChangeName.Types.Request.Parser.ParseFrom(body);
                    if (string.IsNullOrWhiteSpace(req.Name)) return null;
                    me.Name = req.Name.Trim();
                    return new ChangeName.Types.Response { Profile = ToProfile(me) };
                }
                case "player/change-skin":
                {
                    var req = ChangeSkin.Types.Request.Parser.ParseFrom(body);
                    if (req.SkinId <= 0) return null;
                    me.Skin = req.SkinId;
                    return new ChangeSkin.Types.Response { Profile = ToProfile(me) };
                }
                case "game/time":
                {
                    var res = new Proto.Cat.Time.Types.Response();
                    res.Triggers.Add(Triggers());
                    return res;
                }
                case "challenge/challenge-level":
                    return new ChallengeLevel.Types.Response { LevelSettingId = Program.Opts.Level };
                case "challenge/challenge-settle":
                {
                    var req = ChallengeSettle.Types.Request.Parser.ParseFrom(body);
                    if (req.TimeSpent < 0) return null;
                    bool record = false;
                    me.Tries++;
                    if (req.Win)
                    {
                        me.Passes++;
                        if (!me.HasBest || req.TimeSpent < me.BestTime)
                        {
                            record = true;
                            me.HasBest = true;
                            me.BestTime = req.TimeSpent;
                            me.BestAt = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                        }
                    }
                    return new ChallengeSettle.Types.Response { TimeSpentInVictory = me.BestTime, NewRecord = record, PassNum = me.Passes, TryNum = me.Tries };
                }
                case "condition/condition-update":
                {
                    var req = ConditionUpdate.Types.Request.Parser.ParseFrom(body);
                    if (req.ConditionId == null || req.ConditionId.ConditionParam < 0) return null;
                    me.Conditions[Key(req.ConditionId)] = req.Value;
                    return new ConditionUpdate.Types.Response { ConditionData = new ConditionData { ConditionId = req.ConditionId, Value = req.Value } };
                }
                case "condition/condition-query":
                {
                    var req = ConditionQuery.Types.Request.Parser.ParseFrom(body);
                    var res = new ConditionQuery.Types.Response();
                    foreach (var cid in req.ConditionIds)
                    {
                        if (cid.ConditionParam == -1)
                        {
                            foreach (var kv in me.Conditions.Where(k => k.Key.StartsWith(cid.ConditionType + ":", StringComparison.Ordinal)))
                            {
                                int param = int.Parse(kv.Key.Split(':')[1], CultureInfo.InvariantCulture);
                                res.ConditionDatas.Add(new ConditionData { ConditionId = new GameConditionId { ConditionType = cid.ConditionType, ConditionParam = param }, Value = kv.Value });
                            }
                        }
                        else
                        {
                            res.ConditionDatas.Add(new ConditionData { ConditionId = cid, Value = me.Conditions.GetValueOrDefault(Key(cid)) });
                        }
                    }
                    return res;
                }
                case "rank/rank-list":
                    return Rank(me, RankList.Types.Request.Parser.ParseFrom(body));
            }
            return null;
        }

        private static bool ParseBasic(HttpContext ctx, out string id, out string token)
        {
            id = token = null;
            string h = ctx.Request.Headers.Authorization.ToString();
            if (!h.StartsWith("Basic ", StringComparison.Ordinal)) return false;
            string plain;
            try { plain = Encoding.UTF8.GetString(Convert.FromBase64String(h.Substring(6).Trim())); }
            catch (FormatException) { return false; }
            int c = plain.IndexOf(':');
            if (c <= 0) return false;
            id = plain.Substring(0, c);
            token = plain.Substring(c + 1);
            return true;
        }

        private static string Key(GameConditionId id) => id.ConditionType + ":" + id.ConditionParam;

        private static Proto.Cat.Time.Types.TimeTrigger Triggers()
        {
            return new Proto.Cat.Time.Types.TimeTrigger { Type = Proto.Cat.Time.Types.Type.DailyReset, NextTriggerTime = nextReset.ToUnixTimeMilliseconds() };
        }

        private static CharactorProfile ToProfile(Player p)
        {
            var acc = Web.Accounts.FirstOrDefault(a => a.Id == p.AccountId);
            return new CharactorProfile
            {
                Id = p.Id, Name = p.Name ?? "", Continent = p.Continent, Country = p.Country, Skin = p.Skin,
                TimeSpentInVictory = p.HasBest ? p.BestTime : 0, Avatar = acc?.Avatar ?? "",
            };
        }

        private static Charactor ToCharactor(Player p) => new Charactor { AccountId = p.AccountId, Profile = ToProfile(p) };

        private static readonly string[] NameHeads = { "快乐的", "勇敢的", "聪明的", "安静的", "闪亮的", "温柔的", "调皮的", "慵懒的", "神气的", "害羞的" };
        private static readonly string[] NameTails = { "橘猫", "狸花猫", "布偶猫", "暹罗猫", "黑猫", "白猫", "三花猫", "奶牛猫", "蓝猫", "虎斑猫" };

        /// <summary>Names no stored character uses, different from each other.</summary>
        private static List<string> RandomNames(int count)
        {
            var taken = new HashSet<string>(Players.Select(p => p.Name ?? ""));
            var names = new List<string>();
            for (int tries = 0; names.Count < count; tries++)
            {
                string n = NameHeads[Rng.Next(NameHeads.Length)] + NameTails[Rng.Next(NameTails.Length)];
                if (tries > 200) n += Rng.Next(10, 100).ToString(CultureInfo.InvariantCulture);
                if (taken.Add(n)) names.Add(n);
            }
            return names;
        }

        /// <summary>
        /// Rank lists from the stored characters: continent score = passes of the continent's players,
        /// high first; player time = best winning time, low first; in one continent = its players,
        /// those with a winning time first. Items ranked from..to (1-based, inclusive).
        /// </summary>
        private static IMessage Rank(Player me, RankList.Types.Request req)
        {
            var items = new List<RankList.Types.Item>();
            RankList.Types.Item mine = null;
            var byTime = Players.OrderBy(p => p.HasBest ? 0 : 1).ThenBy(p => p.BestTime).ThenBy(p => p.BestAt).ThenBy(p => p.Id, StringComparer.Ordinal);
            switch (req.Type)
            {
                case RankList.Types.RankType.ContinentScore:
                    foreach (var g in Players.Where(p => p.Continent > 0).GroupBy(p => p.Continent)
                        .Select(g => (Continent: g.Key, Score: g.Sum(p => p.Passes))).OrderByDescending(g => g.Score).ThenBy(g => g.Continent))
                    {
                        var item = new RankList.Types.Item { Profile = new CharactorProfile { Continent = g.Continent }, Rank = items.Count + 1, Score = g.Score };
                        items.Add(item);
                        if (g.Continent == me.Continent) mine = item;
                    }
                    break;
                case RankList.Types.RankType.PlayerTimeSpend:
                    foreach (var p in byTime.Where(p => p.HasBest))
                        items.Add(Item(p, items.Count + 1));
                    break;
                case RankList.Types.RankType.PlayerTimeSpendInXCamp:
                    if (req.TypeParams.Count == 0 || !int.TryParse(req.TypeParams[0], out int continent)) return null;
                    foreach (var p in byTime.Where(p => p.Continent == continent))
                        items.Add(Item(p, items.Count + 1));
                    break;
                default:
                    return null;
            }
            if (req.Type != RankList.Types.RankType.ContinentScore)
                mine = items.FirstOrDefault(i => i.Profile.Id == me.Id);
            var res = new RankList.Types.Response { Me = mine ?? new RankList.Types.Item { Profile = ToProfile(me), Rank = 0, Score = me.HasBest ? me.BestTime : 0 } };
            int from = Math.Max(1, req.From), to = req.To <= 0 ? int.MaxValue : req.To;
            res.Items.Add(items.Where(i => i.Rank >= from && i.Rank <= to));
            res.TypeParams.Add(req.TypeParams);
            return res;
        }

        private static RankList.Types.Item Item(Player p, int rank) => new RankList.Types.Item { Profile = ToProfile(p), Rank = rank, Score = p.HasBest ? p.BestTime : 0 };

        public static string NameOf(string id)
        {
            lock (Program.Gate) return Players.FirstOrDefault(p => p.Id == id)?.Name;
        }

        public static object DumpPlayers()
        {
            lock (Program.Gate)
            {
                CheckReset();
                return new
                {
                    now = DateTimeOffset.Now.ToUnixTimeMilliseconds(),
                    nextReset = nextReset.ToUnixTimeMilliseconds(),
                    resets,
                    level = Program.Opts.Level,
                    maintain = Program.Opts.Maintain,
                    players = Players.Select(p =>
                    {
                        var acc = Web.Accounts.FirstOrDefault(a => a.Id == p.AccountId);
                        return new
                        {
                            id = p.Id, accountId = p.AccountId, name = p.Name, continent = p.Continent, country = p.Country, skin = p.Skin,
                            bestTime = p.HasBest ? (int?)p.BestTime : null, passes = p.Passes, tries = p.Tries,
                            conditions = new Dictionary<string, long>(p.Conditions), birthday = acc?.Birthday ?? "",
                        };
                    }).ToList(),
                };
            }
        }
    }
}
