// Stand-in for the game's servers: file host, web API, STOMP chat, game server and report sinks, in memory on loopback.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace StandInServer
{
    /// <summary>
    /// Flags of the stand-in (the rest of the command line goes to ASP.NET Core, e.g. --urls).
    /// </summary>
    public class Options
    {
        public bool Maintain;
        public double? ResetIn;
        public int Level = 1;
        public string[] ClientVersions = { "1.0" };
        public string App = "standin-app";
        public string SignKey = "YOUR_SIGN_KEY";

        public static Options Parse(string[] args, List<string> rest)
        {
            var o = new Options();
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i];
                string Next() => i + 1 < args.Length ? args[++i] : throw new ArgumentException("missing value after " + a);
                switch (a)
                {
                    case "--maintain": o.Maintain = true; break;
                    case "--reset-in": o.ResetIn = double.Parse(Next(), CultureInfo.InvariantCulture); break;
                    case "--client-versions": o.ClientVersions = Next().Split(',', StringSplitOptions.RemoveEmptyEntries); break;
                    default: rest.Add(a); break;
                }
            }
            return o;
        }
    }

    public static class Program
    {
        public static Options Opts;
        /// <summary>The address the server listens on, ending with '/', e.g. http://127.0.0.1:5080/.</summary>
        public static string Base = "http://127.0.0.1:5000/";
        public static string ApiBase => Base + "api/";
        public static readonly object Gate = new object();
        public static readonly JsonSerializerOptions JsonOpts = new JsonSerializerOptions { IncludeFields = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static void Main(string[] args)
        {
            var rest = new List<string>();
            Opts = Options.Parse(args, rest);
            var builder = WebApplication.CreateBuilder(rest.ToArray());
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            app.UseWebSockets();
            app.Run(Dispatch);
            app.Lifetime.ApplicationStarted.Register(() =>
            {
                string url = app.Urls.First().Replace("localhost", "127.0.0.1").Replace("[::1]", "127.0.0.1");
                Base = url.TrimEnd('/') + "/";
                Game.Start(Opts);
                Console.WriteLine("stand-in server listening on " + Base + (Opts.Maintain ? " (maintaining)" : ""));
            });
            app.Run();
        }

        // Route table: a request is matched by the end of its path, so the same routes answer
        // under whatever prefix GAME_URL_MAP or the handed-out addresses put in front of them.
        private static readonly (string Suffix, Func<HttpContext, Task> Handler)[] Routes =
        {
            ("_debug/players", ctx => Json(ctx, Game.DumpPlayers())),
            ("_debug/accounts", ctx => Json(ctx, Web.DumpAccounts())),
            ("_debug/reports", ctx => Json(ctx, Web.DumpReports())),
            ("_debug/chat", ctx => Json(ctx, Web.DumpChat())),
            ("client-versions.json", Files.ClientVersions),
            ("version.json", Files.ServerList),
            ("download", Files.Download),
            ("share", Files.Share),
            // A 1x1 PNG: the picture an avatar address can point at.
            ("avatar.png", ctx => { ctx.Response.ContentType = "image/png"; return ctx.Response.Body.WriteAsync(Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==")).AsTask(); }),
            ("v2.1/auth/login", Web.Login),
            ("auth/bind", Web.Bind),
            ("v2.1/verify/apply/real-name", Web.ApplyRealName),
            ("v2.1/verify/query", Web.QueryRealName),
            ("gateway/maintain", Web.MaintainNotice),
            ("chat/send", Web.ChatSend),
            ("stomp", Stomp.Serve),
            ("report/active", Web.ReportActive),
            ("user/userInfo", Web.SylerixReport),
            ("user/updateUserInfo", Web.SylerixReport),
            ("ad/callback/activate", Web.SylerixReport),
            ("updateLog/userActivateLog", Web.SylerixReport),
            ("user/savePreLoadEcpm", Web.SylerixReport),
            ("updateLog/userVideoLog", Web.SylerixReport),
        };

        private static async Task Dispatch(HttpContext ctx)
        {
            ctx.Response.Headers.Date = DateTime.UtcNow.ToString("R", CultureInfo.InvariantCulture);
            string path = ctx.Request.Path.Value ?? "/";
            try
            {
                string cmd = Game.Commands.FirstOrDefault(c => path == "/" + c);
                if (cmd != null)
                {
                    await Game.Handle(ctx, cmd);
                    return;
                }
                foreach (var (suffix, handler) in Routes)
                {
                    if (path == "/" + suffix || path.EndsWith("/" + suffix, StringComparison.Ordinal))
                    {
                        await handler(ctx);
                        return;
                    }
                }
                ctx.Response.StatusCode = 404;
                await ctx.Response.WriteAsync("no route " + path);
            }
            catch (Exception e) when (e is FormatException || e is Google.Protobuf.InvalidProtocolBufferException || e is JsonException)
            {
                if (!ctx.Response.HasStarted)
                {
                    ctx.Response.StatusCode = 400;
                    await ctx.Response.WriteAsync(e.Message);
                }
            }
        }

        public static Task Json(HttpContext ctx, object value, int status = 200)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            return ctx.Response.WriteAsync(JsonSerializer.Serialize(value, JsonOpts));
        }

        public static Task Text(HttpContext ctx, string text, string type = "text/plain; charset=utf-8", int status = 200)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            return ctx.Response.WriteAsync(text);
        }

        public static async Task<Dictionary<string, string>> Form(HttpContext ctx)
        {
            var d = new Dictionary<string, string>();
            if (!ctx.Request.HasFormContentType) return d;
            var form = await ctx.Request.ReadFormAsync();
            foreach (var kv in form) d[kv.Key] = kv.Value.ToString();
            return d;
        }

        public static async Task<byte[]> Body(HttpContext ctx)
        {
            using var ms = new MemoryStream();
            await ctx.Request.Body.CopyToAsync(ms);
            return ms.ToArray();
        }

        public static string Now() => DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture);

        public static string Md5Hex(string s) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();
    }

    /// <summary>
    /// The file host: the client-versions file, the server list of a version, and the pages the
    /// lists point at (download, share).
    /// </summary>
    public static class Files
    {
        public static Task ClientVersions(HttpContext ctx)
        {
            var o = Program.Opts;
            return Program.Json(ctx, new
            {
                versions = o.ClientVersions,
                downloadUrl = Program.Base + "download",
                des = Notice("发现新版本", "当前版本过低，请更新到 " + string.Join("、", o.ClientVersions) + " 后再进入游戏。",
                    "New version", "Please update to " + string.Join(", ", o.ClientVersions) + "."),
            });
        }

        public static Task ServerList(HttpContext ctx)
        {
            // The segment before version.json is the client version (and branch) asked for.
            var parts = ctx.Request.Path.Value.Split('/', StringSplitOptions.RemoveEmptyEntries);
            string ver = parts.Length >= 2 ? parts[^2] : "";
            string bare = ver.Split('-')[0];
            if (!Program.Opts.ClientVersions.Contains(bare))
            {
                return Program.Text(ctx, "no server list for version " + ver, status: 404);
            }
            string b = Program.Base;
            return Program.Json(ctx, new
            {
                _serverVersion = ver,
                _updateUrl = b + "download",
                _serverState = Program.Opts.Maintain ? "MAINTAINING" : "SMOOTH",
                _serverNotStart = "",
                _serverClose = "",
                _bundleUrlBase = b,
                _bundleUrlCdn = b,
                _bundleName = "",
                _bundleVersion = ver,
                _lanmerixApiBase = Program.ApiBase,
                _lanmerixShareUrl = b + "share?charId={charId}&shareInfoId={shareInfoId}",
                _lanmerixAppId = Program.Opts.App,
                _tcpEndpoints = new string[0],
                _lanmerixShare = ShareEntries.Select(s => new { _event = "share", _id = s.Id, _title = s.Title, _desc = s.Desc, _imgUrl = b + "share?shareInfoId=" + s.Id }),
                _adCodeIds = new object[0],
            });
        }

        private static readonly (string Id, string Title, string Desc)[] ShareEntries =
        {
            ("1", "一起来消除小猫", "三只一样就能消除，你能通过今天的关卡吗？"),
            ("2", "为你的大洲争光", "每一次通关都会为你的大洲加分。"),
        };

        public static Task Download(HttpContext ctx)
        {
            return Program.Text(ctx, "client versions: " + string.Join(", ", Program.Opts.ClientVersions));
        }

        public static Task Share(HttpContext ctx)
        {
            string charId = ctx.Request.Query["charId"];
            string infoId = ctx.Request.Query["shareInfoId"];
            var entry = ShareEntries.FirstOrDefault(s => s.Id == infoId);
            string name = Game.NameOf(charId) ?? "?";
            return Program.Text(ctx, $"<html><body><h1>{System.Net.WebUtility.HtmlEncode(entry.Title ?? "share")}</h1><p>{System.Net.WebUtility.HtmlEncode(name)}: {System.Net.WebUtility.HtmlEncode(entry.Desc ?? "")}</p></body></html>", "text/html; charset=utf-8");
        }

        public static object Notice(string title, string content, string enTitle, string enContent)
        {
            return new { languages = new { CN = new { title, content }, EN = new { title = enTitle, content = enContent } } };
        }
    }
}
