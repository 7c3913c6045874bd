// Stand-in for the web API: sign-in, bind, real-name check, maintenance notice, chat, and the report sinks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace StandInServer
{
    public class Account
    {
        public string Id;
        public string Token;
        public long Expired;
        public string Nickname = "";
        public string Avatar = "";
        public string Lang = "CN";
        public string Birthday = "";
        public string RealName = "";
        public List<(string Platform, string Uid)> Auths = new List<(string, string)>();
    }

    public static class Web
    {
        public static readonly List<Account> Accounts = new List<Account>();
        private static readonly List<Dictionary<string, string>> ActiveReports = new List<Dictionary<string, string>>();
        private static readonly List<object> SylerixReports = new List<object>();
        private static readonly List<object> ChatLog = new List<object>();
        private static int nextAccount = 10001;

        public static Account FindAccount(string id, string token)
        {
            return Accounts.FirstOrDefault(a => a.Id == id && a.Token == token && !string.IsNullOrEmpty(token));
        }

        /// <summary>The one game-server node: this server, normal unless started with --maintain.</summary>
        private static object Node()
        {
            var uri = new Uri(Program.Base);
            return new
            {
                apiBase = Program.ApiBase,
                apiPort = uri.Port,
                description = "stand-in game server",
                ip = uri.Host,
                maintainNotice = Program.Opts.Maintain ? "服务器维护中" : "",
                maintainNoticeUrl = "gateway/maintain?id=" + Uri.EscapeDataString(Program.Opts.App),
                name = "本地服务器",
                port = uri.Port,
                recommended = "true",
                serverId = "1",
                serverSn = 1L,
                status = Program.Opts.Maintain ? "MAINTAINING" : "SMOOTH",
            };
        }

        /// <summary>A reply in the shape of LoginInfoV2; an error reply still carries the node.</summary>
        private static object LoginReply(HttpContext ctx, Account a, string error = null, string message = null, int status = 200)
        {
            return new
            {
                data = new
                {
                    auths = (a?.Auths ?? new List<(string Platform, string Uid)>()).Select(x => new { avatar = a.Avatar, name = a.Nickname, platform = x.Platform, uid = x.Uid }),
                    profile = new { avatar = a?.Avatar ?? "", birthday = a?.Birthday ?? "", id = a?.Id ?? "", lang = a?.Lang ?? "CN", nickname = a?.Nickname ?? "" },
                    server = new { nodes = new[] { Node() } },
                    token = new { expired = a?.Expired ?? 0, value = a?.Token ?? "" },
                    verifications = a == null ? new object[0] : new object[] { new { id = "real-name", status = string.IsNullOrEmpty(a.Birthday) ? "NONE" : "VERIFIED" } },
                },
                error,
                message,
                path = ctx.Request.Path.Value,
                status,
                timestamp = Program.Now(),
                trace = "",
            };
        }

        private static Account NewAccount(string platform, string uid)
        {
            var a = new Account
            {
                Id = (nextAccount++).ToString(CultureInfo.InvariantCulture),
                Token = Guid.NewGuid().ToString("N"),
                Expired = DateTimeOffset.UtcNow.AddDays(30).ToUnixTimeMilliseconds(),
                // A WeChat account comes with the user's WeChat nickname.
                Nickname = platform == "wechat" ? "wx-" + uid.Substring(0, Math.Min(6, uid.Length)) : "",
            };
            a.Auths.Add((platform, uid));
            Accounts.Add(a);
            return a;
        }

        /// <summary>
        /// v2.1/auth/login: a saved id and token, else a WeChat code / guest device id / other
        /// platform uid (the account of that platform uid, made on first sight).
        /// </summary>
        public static async Task Login(HttpContext ctx)
        {
            var f = await Program.Form(ctx);
            string user = f.GetValueOrDefault("username", ""), pass = f.GetValueOrDefault("password", "");
            string platform = f.GetValueOrDefault("platform", ""), version = f.GetValueOrDefault("clientVersion", "");
            object reply;
            lock (Program.Gate)
            {
                if (Program.Opts.Maintain)
                {
                    reply = LoginReply(ctx, null);
                }
                else if (!Program.Opts.ClientVersions.Contains(version))
                {
                    reply = LoginReply(ctx, null, "Forbidden", "versionRefuse", 403);
                }
                else
                {
                    Account a = FindAccount(user, pass);
                    if (a == null && !string.IsNullOrEmpty(user) && !string.IsNullOrEmpty(platform) && Accounts.All(x => x.Id != user))
                    {
                        a = Accounts.FirstOrDefault(x => x.Auths.Contains((platform, user))) ?? NewAccount(platform, user);
                    }
                    // The platform's avatar picture, when the sign-in's extra info names one.
                    string extra = f.GetValueOrDefault("extra", "");
                    string avatar = extra.Length > 0 ? JsonNode.Parse(extra)?["avatarUrl"]?.ToString() : null;
                    if (a != null && !string.IsNullOrEmpty(avatar)) a.Avatar = avatar;
                    reply = a == null ? LoginReply(ctx, null, "Unauthorized", "loginFailed", 401) : LoginReply(ctx, a);
                }
            }
            await Program.Json(ctx, reply);
        }

        /// <summary>auth/bind: adds the platform uid (e.g. a WeChat code) to the signed-in account.</summary>
        public static async Task Bind(HttpContext ctx)
        {
            var f = await Program.Form(ctx);
            object reply;
            lock (Program.Gate)
            {
                Account a = FindAccount(f.GetValueOrDefault("id"), f.GetValueOrDefault("token"));
                string platform = f.GetValueOrDefault("platform", ""), uid = f.GetValueOrDefault("username", "");
                var owner = Accounts.FirstOrDefault(x => x.Auths.Contains((platform, uid)));
                if (a == null)
                    reply = LoginReply(ctx, null, "Unauthorized", "loginFailed", 401);
                else if (!Program.Opts.ClientVersions.Contains(f.GetValueOrDefault("clientVersion", "")))
                    reply = LoginReply(ctx, null, "Forbidden", "versionRefuse", 403);
                else if (string.IsNullOrEmpty(platform) || string.IsNullOrEmpty(uid))
                    reply = LoginReply(ctx, null, "Bad Request", "bindFailed", 400);
                else if (owner != null && owner != a)
                    reply = LoginReply(ctx, null, "Conflict", "bindRepeat", 409);
                else
                {
                    if (owner == null) a.Auths.Add((platform, uid));
                    reply = LoginReply(ctx, a);
                }
            }
            await Program.Json(ctx, reply);
        }

        private static object ServerResponse(HttpContext ctx, string status, string data, string message)
        {
            return new { data, error = status == "200" ? null : "verify", message, path = ctx.Request.Path.Value, status, timestamp = Program.Now(), trace = "" };
        }

        /// <summary>v2.1/verify/apply/real-name: a valid ID number stores the birthday it holds.</summary>
        public static async Task ApplyRealName(HttpContext ctx)
        {
            var f = await Program.Form(ctx);
            object reply;
            lock (Program.Gate)
            {
                Account a = FindAccount(f.GetValueOrDefault("id"), f.GetValueOrDefault("token"));
                string name = f.GetValueOrDefault("name", "").Trim();
                string birthday = BirthdayOf(f.GetValueOrDefault("idNumber", ""));
                if (a == null)
                    reply = ServerResponse(ctx, "401", null, "unauthorized");
                else if (!string.IsNullOrEmpty(a.Birthday) && f.GetValueOrDefault("force") != "1")
                    reply = ServerResponse(ctx, "6002", a.Birthday, "already verified");
                else if (name.Length == 0 || birthday == null)
                    reply = ServerResponse(ctx, "6003", null, "verification failed");
                else
                {
                    a.Birthday = birthday;
                    a.RealName = name;
                    reply = ServerResponse(ctx, "200", birthday, "ok");
                }
            }
            await Program.Json(ctx, reply);
        }

        /// <summary>v2.1/verify/query: 200 once verified, 6005 before.</summary>
        public static async Task QueryRealName(HttpContext ctx)
        {
            var f = await Program.Form(ctx);
            object reply;
            lock (Program.Gate)
            {
                Account a = FindAccount(f.GetValueOrDefault("id"), f.GetValueOrDefault("token"));
                reply = a == null ? ServerResponse(ctx, "401", null, "unauthorized")
                    : string.IsNullOrEmpty(a.Birthday) ? ServerResponse(ctx, "6005", null, "not verified")
                    : ServerResponse(ctx, "200", a.Birthday, "ok");
            }
            await Program.Json(ctx, reply);
        }

        /// <summary>The birthday (yyyy-MM-dd) of an 18-character resident ID number with a valid check character, else null.</summary>
        public static string BirthdayOf(string id)
        {
            id = (id ?? "").Trim().ToUpperInvariant();
            if (id.Length != 18 || !id.Take(17).All(char.IsAsciiDigit)) return null;
            int[] w = { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };
            int sum = 0;
            for (int i = 0; i < 17; i++) sum += (id[i] - '0') * w[i];
            if ("10X98765432"[sum % 11] != id[17]) return null;
            if (!DateTime.TryParseExact(id.Substring(6, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)) return null;
            if (d > DateTime.Today || d.Year < 1900) return null;
            return d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>The maintenance notice in the shape of MaintainNotice.</summary>
        public static Task MaintainNotice(HttpContext ctx)
        {
            if (!Program.Opts.Maintain)
                return Program.Text(ctx, "not in maintenance", status: 404);
            string app = ctx.Request.Query["id"];
            return Program.Json(ctx, Files.Notice("服务器维护中", $"{app} 正在维护，请稍后再登录。", "Server Maintenance", $"{app} is under maintenance, please log in later."));
        }

        /// <summary>chat/send: publishes the payload to /topic/&lt;app&gt;/&lt;part&gt; for the STOMP subscribers.</summary>
        public static async Task ChatSend(HttpContext ctx)
        {
            var f = await Program.Form(ctx);
            string destination;
            lock (Program.Gate)
            {
                if (FindAccount(f.GetValueOrDefault("id"), f.GetValueOrDefault("token")) == null)
                {
                    destination = null;
                }
                else
                {
                    string prefix = f.GetValueOrDefault("destinationPrefix", "/topic").TrimEnd('/');
                    destination = $"{prefix}/{f.GetValueOrDefault("app", "")}/{f.GetValueOrDefault("destinationPart", "")}";
                }
            }
            if (destination == null)
            {
                await Program.Json(ctx, new { status = 401, error = "Unauthorized", message = "bad id or token" }, 401);
                return;
            }
            string payload = f.GetValueOrDefault("payload", "");
            // The payload goes out as a JSON string, as a JSON message converter sends a string.
            int n = await Stomp.Publish(destination, JsonSerializer.Serialize(payload), "application/json");
            lock (Program.Gate) ChatLog.Add(new { destination, payload, from = f.GetValueOrDefault("id"), subscribers = n, time = Program.Now() });
            await Program.Json(ctx, new { status = 200, data = n, message = "ok" });
        }

        /// <summary>report/active: keeps the device data form of the daily active report.</summary>
        public static async Task ReportActive(HttpContext ctx)
        {
            var f = await Program.Form(ctx);
            f["_time"] = Program.Now();
            lock (Program.Gate) ActiveReports.Add(f);
            await Program.Json(ctx, new { status = 200, message = "ok", data = f.Count - 1 });
        }

        /// <summary>
        /// The report service's paths: signed JSON bodies. The sign is the MD5 of the sorted non-empty
        /// values, the sign key in place of the sign; the report is kept either way.
        /// </summary>
        public static async Task SylerixReport(HttpContext ctx)
        {
            var body = JsonNode.Parse(await Program.Body(ctx)) as JsonObject ?? throw new FormatException("body is not a JSON object");
            var values = new List<string>();
            string sign = null;
            foreach (var kv in body)
            {
                string v = kv.Value?.ToString();
                if (kv.Key == "sign") sign = v;
                else if (!string.IsNullOrEmpty(v)) values.Add(v);
            }
            values.Add(Program.Opts.SignKey);
            values.Sort();
            bool ok = sign == Program.Md5Hex(string.Concat(values));
            string path = ctx.Request.Path.Value;
            lock (Program.Gate) SylerixReports.Add(new { path, body, signOk = ok, time = Program.Now() });
            await Program.Json(ctx, ok ? new { code = "0", msg = "ok" } : new { code = "1001", msg = "sign error" });
        }

        public static object DumpAccounts()
        {
            lock (Program.Gate)
            {
                return Accounts.Select(a => new { a.Id, a.Token, a.Birthday, a.RealName, a.Nickname, auths = a.Auths.Select(x => new { platform = x.Platform, uid = x.Uid }) }).ToList();
            }
        }

        public static object DumpReports()
        {
            lock (Program.Gate) return new { active = ActiveReports.ToList(), sylerix = SylerixReports.ToList() };
        }

        public static object DumpChat()
        {
            lock (Program.Gate) return ChatLog.ToList();
        }
    }
}
