/*
 * Tests the local score file, the score calculator and ScoreEntry, the record sent to and read
 * from the online table. File tests use the name "score" in the working folder. ScoreEntryTests
 * run without the engine and use fixed statistics, so the hash and the JSON can be checked
 * exactly.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using sdk;
using sdk.messaging;
using sdk.score;
using UnityEngine;
using Xunit;

public class ScoreFileTests : EngineTest
{
    static KeyValuePair<string, int> E(string name, int score) { return new KeyValuePair<string, int>(name, score); }

    [Fact]
    public void SerializerAndDeserializerRoundTripWithNullNameAsEmpty()
    {
        // A null name is written and read back as the empty string.
        new Serializer().SerializeObject(new List<KeyValuePair<string, int>> { E("ann", 75), E(null, -100) }, "score");
        Assert.Equal(new[] { E("ann", 75), E("", -100) }, new Deserializer().Deserialize("score"));
    }

    [Fact]
    public void AddAndSaveScoreAppendsToTheFile()
    {
        Score score = new GameObject("Score").AddComponent<Score>();
        score.AddAndSaveScore("ann");
        score.ScoreShapeKill();
        score.AddAndSaveScore("bob");
        // The first save stores 0 points, and one shape kill adds 75 before the second save.
        // Entries are appended in call order.
        Assert.Equal(new[] { E("ann", 0), E("bob", 75) }, new Deserializer().Deserialize("score"));
    }
}

public class ScoreCalculatorTests : EngineTest
{
    [Fact]
    public void CalculateCountsTheTotalsOnceOnEachCall()
    {
        // A MessagingSystem is put in the scene before the Statistics the calculator reads is
        // created.
        new GameObject("bus").AddComponent<MessagingSystem>();
        var calculator = new ScoreCalculator(new Statistics());
        int first = calculator.Calculate();
        // A second call must give the same total; counting again must not add to it.
        Assert.Equal(first, calculator.Calculate());
    }
}

public class ScoreEntryTests
{
    class Stats : IStatistics
    {
        public int TotalKills { get { return 3; } }
        public int TotalPlayerDeaths { get { return 4; } }
        public int HighestWave { get { return 5; } }
        public int DestroyedExoShapes { get { return 6; } }
        /// <summary>
        /// 7,000,000,000 is beyond the int range, so this checks that elapsed time stays a long in
        /// both the hash and the JSON.
        /// </summary>
        public long ElapsedGameTimeInMs { get { return 7000000000L; } }
        public int Difficulty { get { return 2; } }
        public int NumPlayers { get { return 1; } }
        public Dictionary<int, Statistics.PlayerStats> StatsByPlayer { get { return null; } }
    }

    static readonly ScoreEntry Entry = ScoreEntry.Create("ann", new Stats(), "1", 500);

    [Fact]
    public void HashIsSha256HexOfTheFields()
    {
        // The expected input joins name, level, score and then the statistics in this order, with
        // default number formatting. The hex is lower case.
        byte[] h = SHA256.HashData(Encoding.UTF8.GetBytes("ann" + "1" + 500 + 3 + 4 + 5 + 6 + 7000000000L + 2));
        Assert.Equal(Convert.ToHexString(h).ToLowerInvariant(), Entry.hash);
    }

    [Fact]
    public void Base64JsonCarriesTheFields()
    {
        string json = Encoding.UTF8.GetString(Convert.FromBase64String(Entry.ToBase64EncodedJsonString()));
        JsonElement e = JsonDocument.Parse(json).RootElement;
        Assert.Equal("ann", e.GetProperty("playerName").GetString());
        Assert.Equal(500, e.GetProperty("score").GetInt32());
        Assert.Equal(7000000000L, e.GetProperty("elapsedTimeInMs").GetInt64());
        Assert.Equal(Entry.hash, e.GetProperty("hash").GetString());
    }

    [Fact]
    public void CreateFromReadsAServerAnswer()
    {
        string answer = "[{\"l\":\"1\",\"v0\":900,\"v1\":9,\"v2\":1,\"v3\":4,\"v4\":12,\"v5\":65000,\"v6\":2,\"v7\":\"2024-01-01 10:00:00\",\"v8\":\"ann\"},"
            + "{\"l\":\"1\",\"v0\":800,\"v8\":\"bob\"},{\"l\":\"1\",\"v0\":700,\"v8\":\"cid\"}]";
        // The second argument limits the count: three rows in, the first two out, in server order.
        // Bob's row lacks most v fields and still parses.
        List<ScoreEntry> list = ScoreEntry.CreateFrom(answer, 2);
        Assert.Equal(2, list.Count);
        ScoreEntry a = list[0];
        // The v0 to v8 fields map, in order, to score, kills, deaths, maxWave, destroyedShapes,
        // elapsedTimeInMs, difficulty, submitTime and playerName.
        Assert.Equal(new object[] { "1", 900, 9, 1, 4, 12, 65000L, 2, "2024-01-01 10:00:00", "ann" },
            new object[] { a.lvl, a.score, a.kills, a.deaths, a.maxWave, a.destroyedShapes, a.elapsedTimeInMs, a.difficulty, a.submitTime, a.playerName });
        Assert.Equal("bob", list[1].playerName);
        // A limit larger than the row count returns every row.
        Assert.Single(ScoreEntry.CreateFrom("[{\"l\":\"1\",\"v0\":5}]", 10));
    }
}
