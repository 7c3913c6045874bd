using System.Diagnostics;
using System.Net.Http;
using System.Text.Json;
using UnityEngine;
using Xunit;

// One scene lives in the engine's static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests.Support
{
    /// <summary>The stand-in server as a process on a free loopback port (its built output, not dotnet run).</summary>
    public sealed class StandInServer : IDisposable
    {
        private readonly Process process;
        public string BaseUrl { get; }

        public StandInServer(bool maintain = false, params string[] flags)
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            BaseUrl = "http://127.0.0.1:" + port;
            var psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            psi.ArgumentList.Add(ServerDll());
            psi.ArgumentList.Add("--urls");
            psi.ArgumentList.Add(BaseUrl);
            if (maintain) psi.ArgumentList.Add("--maintain");
            foreach (var f in flags) psi.ArgumentList.Add(f);
            process = Process.Start(psi);
            process.OutputDataReceived += (s, e) => { };
            process.ErrorDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(2) };
            var until = DateTime.UtcNow.AddSeconds(30);
            while (true)
            {
                try { http.GetAsync(BaseUrl + "/").Wait(); return; }
                catch (Exception) when (DateTime.UtcNow < until && !process.HasExited) { Thread.Sleep(100); }
            }
        }

        // The server's build output next to the tests' (plain build or --artifacts-path layout).
        private static string ServerDll()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            for (var d = dir; d != null; d = d.Parent)
            {
                foreach (var candidate in new[]
                {
                    Path.Combine(d.FullName, "stubs", "Server", "bin", "Debug", "net10.0", "Server.dll"),
                    Path.Combine(d.FullName, "Server", "debug", "Server.dll"),
                })
                    if (File.Exists(candidate)) return candidate;
            }
            throw new FileNotFoundException("Server.dll not built (stubs/Server)");
        }

        private static readonly HttpClient Http = new HttpClient();

        /// <summary>One of the server's /_debug views (accounts, players, reports, chat) as text.</summary>
        public string DebugText(string view) { return Http.GetStringAsync(BaseUrl + "/_debug/" + view).Result; }

        public JsonElement Debug(string view) { return JsonDocument.Parse(DebugText(view)).RootElement.Clone(); }

        /// <summary>An account of /_debug/accounts by its id.</summary>
        public JsonElement Account(string id) { return Debug("accounts").EnumerateArray().Single(a => a.GetProperty("Id").GetString() == id); }

        public void Dispose()
        {
            try { if (!process.HasExited) { process.Kill(true); process.WaitForExit(5000); } } catch (Exception) { }
            process.Dispose();
        }
    }

    /// <summary>
    /// One stand-in server per test class (IClassFixture&lt;GameFixture&gt;). NewGame builds the host's
    /// scene in-process with a fresh data folder and drives it through the host's own commands.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        public StandInServer Server { get; } = new StandInServer();

        /// <summary>A second server, e.g. one started in maintenance or with other flags (--client-versions 2.0); the caller disposes it.</summary>
        public StandInServer StartServer(bool maintain, params string[] flags) { return new StandInServer(maintain, flags); }

        public GameSession NewGame(StandInServer server = null, string dataDir = null)
        {
            return new GameSession(server ?? Server, dataDir);
        }

        public void Dispose() { Server.Dispose(); }
    }

    /// <summary>The scene the host builds, run unpaced through the host's command interpreter.</summary>
    public sealed class GameSession : IDisposable
    {
        public StandInServer Server { get; }
        public string DataDir { get; }
        public SceneBuilder Scene { get; private set; }
        public HostShell Shell { get; private set; }
        public StringWriter Log { get; } = new StringWriter();

        public GameSession(StandInServer server, string dataDir = null)
        {
            Server = server;
            DataDir = dataDir ?? Directory.CreateTempSubdirectory("game-test-").FullName;
            Start();
        }

        /// <summary>A fresh start of the program on the same data folder (the saved choices stay).</summary>
        public void Start(bool editor = false, string layout = null)
        {
            Environment.SetEnvironmentVariable("GAME_URL_MAP",
                "https://game-files.example=" + Server.BaseUrl + ";https://ch-test.report-service.example=" + Server.BaseUrl);
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
            EngineHost.Reset();
            Scene = new SceneBuilder();
            if (editor) Scene.BuildEditor(layout); else Scene.Build();
            Shell = new HostShell { Paced = false, Out = Log };
            Shell.Frame();
        }

        /// <summary>Runs one typed command and returns what it printed.</summary>
        public string Run(string command) { return Shell.Execute(command); }

        public string Show() { return Shell.Show(); }

        /// <summary>The active object at a path, or null.</summary>
        public GameObject Find(string path) { return HostShell.Find(path); }

        /// <summary>Runs frames until the path is active; false if it is not within the game time given.</summary>
        public bool WaitFor(string path, float seconds = 15) { return Shell.RunUntil(() => HostShell.Find(path) != null, seconds); }

        public bool WaitUntil(Func<bool> condition, float seconds = 15) { return Shell.RunUntil(condition, seconds); }

        /// <summary>The text of the Text at a path.</summary>
        public string Text(string path) { return Find(path).GetComponent<UnityEngine.UI.Text>().text; }

        /// <summary>The show line of the object at a path.</summary>
        public string Line(string path) { return Show().Split('\n').First(l => l.StartsWith(path + " ")); }

        /// <summary>What the action printed on the console.</summary>
        public string Printed(Action action)
        {
            var old = Console.Out;
            var console = new StringWriter();
            Console.SetOut(console);
            try { action(); }
            finally { Console.SetOut(old); }
            return console.ToString();
        }

        /// <summary>The server's /_debug/players view and this player's entry, read once the replies in flight have landed.</summary>
        public (JsonElement all, JsonElement me) ServerView()
        {
            Shell.Wait(0.2f);
            var all = Server.Debug("players");
            return (all, all.GetProperty("players").EnumerateArray().First(p => p.GetProperty("id").GetString() == MainGameData.Instance.playerID));
        }

        public void Dispose()
        {
            EngineHost.Reset();
            try { Directory.Delete(DataDir, true); } catch (Exception) { }
        }
    }
}
