using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using Game.Tests.Support;
using Google.Protobuf;
using Proto.Cat;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Other players on the stand-in server, made through its web and game routes.</summary>
    public static class OtherPlayers
    {
        private static readonly HttpClient Http = new HttpClient();

        /// <summary>Signs in a new account, creates its character and settles the given wins; returns the character id.</summary>
        public static string Add(StandInServer server, string name, int continent, int wins, int time, int skin = 1, string avatar = "")
        {
            var login = Http.PostAsync(server.BaseUrl + "/api/v2.1/auth/login", new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["username"] = "seed-" + name, ["password"] = "", ["platform"] = "test", ["clientVersion"] = "1.0",
                ["extra"] = JsonSerializer.Serialize(new { avatarUrl = avatar }),
            })).Result.Content.ReadAsStringAsync().Result;
            var data = JsonDocument.Parse(login).RootElement.GetProperty("data");
            string token = data.GetProperty("token").GetProperty("value").GetString();
            var created = CreateCharactor.Types.Response.Parser.ParseFrom(Game(server, "player/create-charactor", data.GetProperty("profile").GetProperty("id").GetString(), token,
                new CreateCharactor.Types.Request { Name = name, Continent = continent, Country = 1 }));
            string id = created.Charactor.Profile.Id;
            for (int i = 0; i < wins; i++) Game(server, "challenge/challenge-settle", id, token, new ChallengeSettle.Types.Request { Win = true, TimeSpent = time });
            if (skin != 1) Game(server, "player/change-skin", id, token, new ChangeSkin.Types.Request { SkinId = skin });
            return id;
        }

        private static byte[] Game(StandInServer server, string cmd, string id, string token, IMessage body)
        {
            var req = new HttpRequestMessage(HttpMethod.Post, server.BaseUrl + "/" + cmd) { Content = new ByteArrayContent(body.ToByteArray()) };
            req.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(id + ":" + token)));
            var res = Http.Send(req);
            Assert.Equal(200, (int)res.StatusCode);
            return res.Content.ReadAsByteArrayAsync().Result;
        }

        /// <summary>Posts a danmu line as the signed-in player; the number of topic subscribers it reached.</summary>
        public static int Chat(StandInServer server, string text)
        {
            var res = Http.PostAsync(server.BaseUrl + "/api/chat/send", new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["app"] = QUAVENOR.Framework.GameVersion.App, ["id"] = MainGameData.Instance.Uuid, ["token"] = MainGameData.Instance.Token,
                ["destinationPrefix"] = "/topic", ["destinationPart"] = "danmu",
                ["payload"] = JsonSerializer.Serialize(new { rName = "Eve", content = text }),
            })).Result.Content.ReadAsStringAsync().Result;
            return JsonDocument.Parse(res).RootElement.GetProperty("data").GetInt32();
        }

        // Runs frames until the condition holds or real seconds pass (web requests and sockets run on real time).
        public static bool Within(GameSession s, Func<bool> condition, double seconds)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition() && DateTime.UtcNow < until) s.Run("wait 0.05");
            return condition();
        }
    }

    /// <summary>J15 rankings and podium, J16 danmu, through the host's scene and the stand-in server.</summary>
    public class RankDanmuTests : IClassFixture<GameFixture>
    {
        private const string Menu = "MainSceneUI";
        private readonly GameFixture fixture;

        public RankDanmuTests(GameFixture fixture) { this.fixture = fixture; }

        private static string Text(Transform t, string child) { return t.Find(child).GetComponent<Text>().text; }

        private static IEnumerable<Transform> Active(Transform t) { return t.Cast<Transform>().Where(c => c.gameObject.activeSelf); }

        // The continent page on screen once the slide has ended.
        private static Transform Page(GameSession s)
        {
            s.Run("wait 1.2");
            return s.Find(Menu + "/RankListUI").GetComponentsInChildren<StateRankList>().Single(p => Mathf.Abs(p.transform.localPosition.x) < 1).transform;
        }

        private static string[] Cats(Transform page) { return Active(page.Find("trans")).Select(c => c.name).OrderBy(n => n).ToArray(); }

        [Fact]
        public void J15_RanksAndPodiumShowTheServersPlayers()
        {
            var server = fixture.Server;
            OtherPlayers.Add(server, "Ann", 5, 3, 40, skin: 2);
            OtherPlayers.Add(server, "Bob", 5, 1, 55);
            OtherPlayers.Add(server, "Cid", 2, 2, 30, avatar: server.BaseUrl + "/avatar.png");
            OtherPlayers.Add(server, "Dee", 9, 1, 70);
            using var s = fixture.NewGame();
            PlayHelper.ToMenu(s);
            s.Run("wait 1");

            // Continent scores high first; the top three marked.
            s.Run("click " + Menu + "/btn_enterRank");
            var rows = s.Find(Menu + "/RankUI/rankItems").transform.Cast<Transform>().ToList();
            Assert.Equal(16, rows.Count);
            Assert.Equal(new[] { "Snow Land", "East Plains", "Sun Coast", "North Woods" }, rows.Take(4).Select(r => Text(r, "continentText")));
            Assert.Equal(new[] { "4", "2", "1", "0" }, rows.Take(4).Select(r => Text(r, "sore")));
            Assert.Equal(Enumerable.Range(1, 16).Select(i => i.ToString()), rows.Select(r => Text(r, "num")));
            Assert.Equal(new[] { true, true, true, false }, rows.Take(4).Select(r => r.Find("qiansan").gameObject.activeSelf));

            // Locate: the page of East Plains, Cid's cat and his downloaded avatar on the badge.
            s.Run("click " + HostShell.PathOf(rows[1].Find("btn_locate")));
            Assert.Null(s.Find(Menu + "/RankUI"));
            var page = Page(s);
            Assert.Equal("East Plains", Text(page, "stateText"));
            Assert.Equal(new[] { "Cat_1(Clone)" }, Cats(page));
            var badge = Active(page).Select(c => c.GetComponent<ControyItem>()).Single(c => c != null);
            string portrait = Path.GetFileName(ModelDataManager.Instance.GetModelData(CountryDataManager.Instance.GetCountryData(1).icon).model);
            Assert.True(OtherPlayers.Within(s, () => badge.icon.texture != null && badge.icon.texture.name != portrait, 5));

            // Arrows: back to Snow Land (Ann wears skin 2, no avatars: the portrait), then forward again.
            s.Run("click " + Menu + "/RankListUI/btn_move_right");
            page = Page(s);
            Assert.Equal("Snow Land", Text(page, "stateText"));
            Assert.Equal(new[] { "Cat_1(Clone)", "Cat_2(Clone)" }, Cats(page));
            Assert.All(Active(page).Select(c => c.GetComponent<ControyItem>()).Where(c => c != null), c => Assert.Equal(portrait, c.icon.texture.name));
            Assert.True(s.Find(Menu + "/RankListUI/contientBar/arrow_0") != null);
            s.Run("click " + Menu + "/RankListUI/btn_move_left");
            Assert.Equal("East Plains", Text(Page(s), "stateText"));

            // Swipe to the left: the next continent.
            var list = s.Find(Menu + "/RankListUI").GetComponent<RankListUI>();
            list.OnBeginDrag(new PointerEventData(EventSystem.current) { position = new Vector2(900, 900) });
            list.OnEndDrag(new PointerEventData(EventSystem.current) { position = new Vector2(300, 880) });
            page = Page(s);
            Assert.Equal("Sun Coast", Text(page, "stateText"));

            // A tap on a cat: the player's detail.
            s.Run("click " + HostShell.PathOf(Active(page.Find("trans")).Single()));
            Assert.Equal("Dee", s.Text(Menu + "/RoleDetailUI/nameText"));
            Assert.Equal("00:01:10", s.Text(Menu + "/RoleDetailUI/passTimeText"));

            // The podium: the world's three best times with their skins; a tap opens the detail.
            Assert.Equal(new[] { "Cat_1(Clone)", "Cat_2(Clone)", "Cat_1(Clone)" },
                new[] { "no1", "no2", "no3" }.Select(n => Active(s.Find(Menu + "/ChampShow/" + n).transform).Single().name));
            s.Run("click " + Menu + "/ChampShow/no2/Cat_2(Clone)");
            Assert.Equal("Ann", s.Text(Menu + "/ChampDetailUI/nameText"));
            Assert.Equal("Snow Land", s.Text(Menu + "/ChampDetailUI/rankText"));

            // A wider menu: the page stays square at its width and the camera zooms with it.
            ((RectTransform)s.Find(Menu).transform).sizeDelta = new Vector2(1200, 1920);
            s.Run("wait 0.1");
            Assert.Equal(new Vector2(1200, 1200), ((RectTransform)list.transform).sizeDelta);
            Assert.Equal(5f * 1200 / 1080, list.GetComponentInChildren<Camera>().orthographicSize, 3);
        }

        [Fact]
        public void J16_DanmuSentAfterTheAdComesBackAndScrolls()
        {
            using var s = fixture.NewGame();
            PlayHelper.ToMenu(s);
            s.Run("wait 11"); // the ad manager preloads an ad after 10 s
            s.Run("click " + Menu + "/btn_danmu");
            string before = fixture.Server.DebugText("chat");

            // An empty text sends nothing.
            s.Run("click " + Menu + "/DanmuUI/btn_send");
            s.Run("wait 1");
            Assert.Equal(before, fixture.Server.DebugText("chat"));
            Assert.NotNull(s.Find(Menu + "/DanmuUI"));

            // Another screen on the topic, through the same STOMP client.
            var heard = new List<string>();
            using var other = new NikitaTrubkin.StompClient.StompWebsocketClient(fixture.Server.BaseUrl.Replace("http", "ws") + "/api/stomp");
            other.Connect(new Dictionary<string, string>());
            other.Subscribe<string>("/topic/" + QUAVENOR.Framework.GameVersion.App + "/danmu", new Dictionary<string, string>(), (o, m) => heard.Add(m));
            Assert.True(OtherPlayers.Within(s, () => OtherPlayers.Chat(fixture.Server, "hi") >= 2, 10));

            // The danmu ad plays through, then the line goes out on the topic.
            int calls = TalkingDataSDK.Calls.Count;
            s.Run("type " + Menu + "/DanmuUI/inputField hello cats");
            s.Run("click " + Menu + "/DanmuUI/btn_send");
            Assert.True(OtherPlayers.Within(s, () => heard.Any(m => m.Contains("hello cats")), 10));
            Assert.Contains(TalkingDataSDK.Calls.Skip(calls), c => c.Contains("广告：弹幕"));
            Assert.Null(s.Find(Menu + "/DanmuUI"));
            Assert.Contains("\"rName\":\"" + MainGameData.Instance.PlayerName + "\"", heard.Last(m => m.Contains("hello cats")));

            // Once the player's socket is back (the ad turned danmu off and on), a line on the topic scrolls.
            var lines = s.Find(Menu + "/DanmuManager/rTrans").transform;
            Func<Transform> welcome = () => Active(lines).FirstOrDefault(t => t.GetComponent<Text>().text == "Eve：welcome");
            Assert.True(OtherPlayers.Within(s, () => OtherPlayers.Chat(fixture.Server, "welcome") >= 2, 10));
            // The server may still count the closing socket, so the line is sent again each second until it shows.
            var resend = DateTime.UtcNow.AddSeconds(1);
            Assert.True(OtherPlayers.Within(s, () =>
            {
                if (welcome() != null) return true;
                if (DateTime.UtcNow > resend) { OtherPlayers.Chat(fixture.Server, "welcome"); resend = DateTime.UtcNow.AddSeconds(1); }
                return false;
            }, 5));
            var text = welcome();
            float x = text.localPosition.x;
            s.Run("wait 1");
            Assert.True(text.localPosition.x < x - 100);
            // Off the left edge after 5 s, back in the pool.
            s.Run("wait 4.5");
            Assert.False(text.gameObject.activeSelf);
        }
    }
}
