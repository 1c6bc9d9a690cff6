using UnityEngine;
using System.Collections.Generic;
using sdk;
using sdk.score;


//
//this is a small score tester class that submits a test score to the server and prints out the received best scores.
//attach it to a game object in a scene, run a score server at the specified "host" and start the scene
//
public class ScoreTest : MonoBehaviour
{
    /// <summary>
    /// Fixed statistics for test submissions. Only the wave, kills and deaths values come from the
    /// inspector fields.
    /// </summary>
    private class TestStatistics : IStatistics
    {
        public int DestroyedExoShapes { get { return 1;} }

        public long ElapsedGameTimeInMs { get { return 1; } }

        public int HighestWave { get; set; }

        public int NumPlayers { get { return 1; } }

        /// <summary>
        /// Returns null, so no per-player stats are submitted.
        /// </summary>
        public Dictionary<int, sdk.Statistics.PlayerStats> StatsByPlayer { get { return null; } }

        public int TotalKills { get; set; }

        public int TotalPlayerDeaths { get; set; }

        public int Difficulty { get { return 0; } }
    }

    public string levelName = "testLevel";
    public int score = 100;
    public int kills = 1234;
    public int deaths = 2;
    public int maxWave = 42;

    public string host;


    void Start()
    {
        // The instance is not stored. Only the construction happens here.
        new PlayerProfileManager();
        Debug.Log("Score tester: press S to submit a testscore, G to fetch best scores for specified level");
        // The accessor is added to this object and given the host before any key press can reach
        // it.
        acc = gameObject.AddComponent<RemoteScoreAccessor>();
        acc.Init(host);
    }

    bool prevS = false, prevG = false;

    void Update()
    {
        bool s = Input.GetKey(KeyCode.S);
        bool g = Input.GetKey(KeyCode.G);

        // Acts on key release, so holding S submits once per press.
        if (prevS && !s)
            Submit();

        if (prevG && !g)
            Fetch();

        prevS = s;
        prevG = g;
    }

    IRemoteScoreAccessor acc;

    void Submit()
    {
        var dummyStats = new TestStatistics();
        dummyStats.HighestWave = maxWave;
        dummyStats.TotalKills = kills;
        dummyStats.TotalPlayerDeaths = deaths;

        // The player name is fixed. The score and level name come from the inspector fields.
        acc.SubmitScoreForLevel("someOne", score, dummyStats, levelName, SubmitCallback);
    }

    static System.Action <List<ScoreEntry>> cb;

    void Fetch()
    {
        acc.RequestBestScoresForLvl(levelName, (scores) =>
        {
            string msg = "received " + scores.Count + " scores:";
            // Entries are appended using their ToString, with no separator between them.
            foreach (var s in scores)
                msg += s;
            Debug.Log(msg);
        });
    }

    void SubmitCallback()
    {
        Debug.Log("submitted");
    }

}
