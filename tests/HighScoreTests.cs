/*
 * Drives the game-over screen, the high-score table, the score tester and the online table. Some
 * tests run in-process through Host.Run and query scene objects. Others start a separate process
 * through HostRun and search the lines it prints. Local tables are seeded with Serializer under
 * the file name "score" and read back with Deserializer. Online tests start a ScoreServer process
 * and point the game at it through SCORE_HOST or http_proxy, with no_proxy set to 127.0.0.1.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Game over, the high-score table, the online score tester and table, the touch keyboard.</summary>
public class HighScoreTests : EngineTest
{
    /// <summary>
    /// Writes the pairs in the given order as the list of name/score pairs that Deserializer reads,
    /// so a test starts from a known table.
    /// </summary>
    static void WriteScores(string file, params (string, int)[] entries)
    {
        new Serializer().SerializeObject(entries.Select(e => new KeyValuePair<string, int>(e.Item1, e.Item2)).ToList(), file);
    }

    /// <summary>
    /// Keeps only the rows printed as "Name: X", in print order, and cuts off the six-character
    /// prefix.
    /// </summary>
    static string[] Names(List<string> lines) { return lines.Where(l => l.StartsWith("Name: ")).Select(l => l.Substring(6)).ToArray(); }

    [Fact]
    public void GameOverShowsTheScoreRedWhenNegative()
    {
        // Two Q taps in the lobby join the keyboard player and start the game. The test expects
        // the game to have reached highScore with a negative score before the quit at 90 seconds.
        Host.Run("lobby", 1, new[] { "0.5 tap Q", "1 tap Q", "90 quit" });
        Assert.Equal(new[] { "scene: lobby", "scene: game", "scene: highScore" }, Output.Where(l => l.StartsWith("scene: ")));
        Text shown = GameObject.Find("CurrentScore").GetComponent<Text>();
        Assert.True(Score.Instance.PlayerScore < 0);
        Assert.Equal(Score.Instance.PlayerScore.ToString(), shown.text);
        // Only the red used for a negative score is checked here.
        Assert.Equal(new Color(0.9f, 0.2f, 0.2f, 1), shown.color);
    }

    [Fact]
    public void NewNameIsStoredSortedFlashingAndScrolled()
    {
        WriteScores("score", ("Ann", 300), ("Cid", -50), ("Dan", 120));
        Host.Run("highScore", 1, new[] { "0.5 type NameInput Bob", "3 quit" });
        string points = Score.Instance.PlayerScore.ToString();
        // The file gains Bob as its last entry. The displayed table is sorted, and the assertions
        // expect Bob's score to fall between Dan's 120 and Cid's -50, which puts him in rank "3.".
        Assert.Equal(new Deserializer().Deserialize("score").Last(), new KeyValuePair<string, int>("Bob", int.Parse(points)));
        // FindObjectsOfType gives no order, so rows are ordered from top to bottom by world y.
        var rows = Object.FindObjectsOfType<Text>().Where(t => t.name == "Name").OrderByDescending(t => t.transform.position.y);
        Assert.Equal(new[] { "Ann", "Dan", "Bob", "Cid" }, rows.Select(t => t.text));
        var flashing = Object.FindObjectsOfType<SuperFlashText>().Where(f => f.enabled).Select(f => f.GetComponent<Text>());
        Assert.Equal(new[] { "3.", "Bob", points }, flashing.Select(t => t.text));
        Assert.All(flashing, t => Assert.NotEqual(Color.white, t.color));
        // In Unity a vertical normalized position of 1 is the top, so a value above 0.5 means the
        // view has scrolled toward the upper rows, where Bob stands.
        Assert.True(Object.FindObjectOfType<ScrollRect>().verticalNormalizedPosition > 0.5f);
    }

    [Fact]
    public void ReturnAfterTheDelayLeavesForTheLobbyAndAnEmptyNameIsIllStill()
    {
        string folder = HostRun.NewFolder();
        // The name field is left empty. The stored entry shows it is replaced by "Ill Still" with
        // 0 points.
        var lines = HostRun.Run("0.5 type NameInput; 1.5 tap Return; 2 tap Return; 2.8 dump; 3 quit", "highScore", folder: folder);
        int dump = lines.IndexOf("dump: highScore time 2.80 timeScale 1.00");
        // The dump at 2.8 seconds must print before "scene: lobby", so the scene change comes
        // after that time. A missing line also fails here, because IndexOf gives -1.
        Assert.InRange(dump, 0, lines.IndexOf("scene: lobby"));
        Assert.Equal(new[] { new KeyValuePair<string, int>("Ill Still", 0) }, new Deserializer().Deserialize(Path.Combine(folder, "score")));
    }

    [Fact]
    public void FromTheMenuOnlyTheTableThenPadStartLeaves()
    {
        string folder = HostRun.NewFolder();
        WriteScores(Path.Combine(folder, "score"), ("Ann", 300), ("Dan", 120));
        // Then a game over shows the name entry, and the menu's table after that game shows the table only.
        var lines = HostRun.Run("3.5 click Highscore; 4 dump; 5.5 pad 0 Start 1; 5.6 pad 0 Start 0; 7 tap Q; 7.5 tap Q; " +
            "60 dump; 60.5 type NameInput Bob; 62.5 tap Return; 64 tap Escape; 65 click Highscore; 66 dump; 66.5 quit", folder: folder);
        // Before the first lobby, only the menu's table is shown, holding the two seeded names.
        Assert.Equal(new[] { "Ann", "Dan" }, Names(lines.TakeWhile(l => l != "scene: lobby").ToList()));
        // Three highScore dumps are expected: the menu's table, the game over at 60 seconds and
        // the menu's table after that game. Only the game-over dump prints CurrentScore.
        Assert.Equal(3, lines.Count(l => l.StartsWith("dump: highScore")));
        Assert.Single(lines, l => l.StartsWith("CurrentScore:"));
        // Bob's entry is appended after the seeded rows in the file.
        Assert.Equal(new[] { "Ann", "Dan", "Bob" }, new Deserializer().Deserialize(Path.Combine(folder, "score")).Select(e => e.Key));
    }

    [Fact]
    public void TestVKOpensTheTouchKeyboard()
    {
        Assert.Contains("virtual keyboard: shown", HostRun.Run("0.1 quit", "highScore"));
    }

    [Fact]
    public void ScoreTesterSubmitsAndReceivesBestFirst()
    {
        using (var server = new ScoreServer())
        {
            // A seeded 500 gives the tester two received scores: the server's 500 first, then its
            // own 100.
            server.Submit("testLevel", "Top", 500);
            // The script taps S to submit and G to get. SCORE_HOST points the tester at the stub,
            // and no_proxy keeps loopback requests off any proxy.
            var lines = HostRun.Run("0.5 tap S; 1 tap G; 1.5 quit", "scoreTest", env: new Dictionary<string, string> { ["SCORE_HOST"] = server.Url, ["no_proxy"] = "127.0.0.1" });
            Assert.Contains("submitted", lines);
            string received = lines.Single(l => l.StartsWith("received"));
            Assert.StartsWith("received 2 scores:Score[testLevel]: 500 pts", received);
            Assert.EndsWith("Score[testLevel]: 100 pts (kills:1234, deaths:2, maxwave:42) shapes:1 elapsed:1 difficulty0", received);
            // The hashed text joins the tester's fields in the order ScoreEntryTests checks: name,
            // level, score 100, kills 1234, deaths 2, maxwave 42, shapes 1, elapsed 1, difficulty
            // 0. It is then written as lower-case hex.
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes("someOnetestLevel1001234242110"));
            Assert.Contains("\"hash\":\"" + Convert.ToHexStringLower(hash) + "\"", server.Best("testLevel"));
            Assert.Contains("\"version\":1", server.Best("testLevel"));
        }
    }

    [Fact]
    public void OnlineTableBestFirstElseLocalAndAWarningWhenUnreachable()
    {
        using (var server = new ScoreServer())
        {
            string folder = HostRun.NewFolder();
            WriteScores(Path.Combine(folder, "score"), ("Ann", 300), ("Cid", -50));
            // Here the stub is reached as the http_proxy, not through a host setting.
            var env = new Dictionary<string, string> { ["http_proxy"] = server.Url, ["no_proxy"] = "127.0.0.1" };
            const string script = "0.5 click Online; 1 dump; 1.5 quit";
            // With no online entries for the level, the table falls back to the local file.
            Assert.Equal(new[] { "Ann", "Cid" }, Names(HostRun.Run(script, "highScore", folder: folder, env: env)));
            server.Submit("numoi", "Zed", 250);
            server.Submit("numoi", "Amy", 900);
            server.Submit("other", "Kim", 999);
            // Only entries for level "numoi" are shown, best first. Kim's 999 on "other" is left
            // out.
            Assert.Equal(new[] { "Amy", "Zed" }, Names(HostRun.Run(script, "highScore", folder: folder, env: env)));
            // A port that was just released is expected to have no listener, so the score service
            // cannot be reached.
            env["http_proxy"] = "http://127.0.0.1:" + ScoreServer.FreePort();
            var down = HostRun.Run(script, "highScore", folder: folder, env: env);
            Assert.Contains(down, l => l.StartsWith("Warning: Error while submitting score"));
            Assert.Empty(Names(down));
            // Being unreachable must show as a warning with no rows, not as an exception.
            Assert.DoesNotContain(down, l => l.Contains("Exception"));
        }
    }

    /// <summary>stubs/ScoreServer's built program on a free port, ended on Dispose.</summary>
    sealed class ScoreServer : IDisposable
    {
        /// <summary>
        /// One shared client with the proxy turned off, so test requests go straight to the stub
        /// even when the environment names a proxy.
        /// </summary>
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });
        readonly Process process;
        public readonly string Url;

        /// <summary>
        /// Binding port 0 lets the OS pick a free loopback port, which is then released. Another
        /// process could take it before it is used.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public ScoreServer()
        {
            // Walks up from the test output folder to stubs/ScoreServer/bin and takes the most
            // recently written ScoreServer.dll across all subfolders.
            string bin = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/ScoreServer/bin"));
            string dll = Directory.GetFiles(bin, "ScoreServer.dll", SearchOption.AllDirectories).OrderBy(File.GetLastWriteTimeUtc).Last();
            int port = FreePort();
            Url = "http://127.0.0.1:" + port;
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            start.ArgumentList.Add(dll);
            start.ArgumentList.Add(port.ToString());
            process = Process.Start(start);
            // Waits for the first output line so no request is sent before the server listens.
            process.StandardOutput.ReadLine(); // "score server listening on port N"
        }

        string Post(string route, string field, string value)
        {
            var form = new FormUrlEncodedContent(new Dictionary<string, string> { [field] = value });
            // Blocks on both async calls and returns the response body whatever the status code.
            return client.PostAsync(Url + route, form).Result.Content.ReadAsStringAsync().Result;
        }

        public void Submit(string lvl, string name, int score)
        {
            // The JSON is built by concatenation without escaping, so the names and levels passed
            // in must not contain quotes or backslashes.
            string json = "{\"lvl\":\"" + lvl + "\",\"score\":" + score + ",\"playerName\":\"" + name + "\"}";
            // The stub takes the entry as base64 of UTF-8 JSON in the form field "v".
            Post("/sns.php", "v", Convert.ToBase64String(Encoding.UTF8.GetBytes(json)));
        }

        public string Best(string lvl) { return Post("/gbsfl.php", "l", lvl); }

        public void Dispose()
        {
            // Kills the process and waits for it to exit, so it is gone before the next test
            // starts.
            process.Kill();
            process.WaitForExit();
        }
    }
}
