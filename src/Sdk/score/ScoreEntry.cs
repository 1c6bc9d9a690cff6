/*
 * Holds one score record, either built from game statistics for upload or parsed from the server's
 * JSON list. Create fills the fields and computes a SHA-256 hash over them.
 * ToBase64EncodedJsonString then serialises the public fields with JsonUtility, which is why the
 * class is Serializable and its data lives in public fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using SimpleJSON;
using System.Security.Cryptography;

namespace sdk.score
{

    [Serializable]
    class ScoreEntry
    {
        public string lvl;
        public int score;

        public int kills;
        public int deaths;
        public int maxWave;
        public int destroyedShapes;
        public long elapsedTimeInMs; // 4 byte integer maximum is not enough
        public int difficulty;

        public string submitTime;
        public string hash;
        public int version;
        public string playerName;

        public ScoreEntry()
        {
        }

        public static List<ScoreEntry> CreateFrom(string json, int numEntries)
        {
            JSONNode top = JSON.Parse(json);
            List<ScoreEntry> entries = new List<ScoreEntry>();
            // Reads at most numEntries items by index from the top-level JSON and stops at the
            // first one that is missing.
            for (int i = 0; i < numEntries; i++)
            {
                JSONNode n = top[i];
                if (n == null)
                    break;
                try
                {
                    ScoreEntry e = new ScoreEntry();

                    // The keys map in order: "l" is the level, and "v0" to "v8" are score, kills,
                    // deaths, max wave, shapes, elapsed time, difficulty, submit time and player
                    // name.
                    e.lvl = n["l"];
                    e.score = n["v0"].AsInt;
                    e.kills = n["v1"].AsInt;
                    e.deaths = n["v2"].AsInt;
                    e.maxWave = n["v3"].AsInt;
                    e.destroyedShapes = n["v4"].AsInt;
                    e.elapsedTimeInMs = n["v5"].AsLong;
                    e.difficulty = n["v6"].AsInt;
                    e.submitTime = n["v7"];
                    e.playerName = n["v8"];

                    entries.Add(e);
                }
                catch (Exception ex)
                {
                    // An entry that fails to parse is logged and skipped, and the entries after it
                    // are still read.
                    Debug.LogWarning("Exception while parsing score entry json: " + ex.Message);
                    continue;
                }

            }
            return entries;
        }

        public static ScoreEntry Create(string playerName, IStatistics stats, string lvl, int score)
        {
            ScoreEntry e = new ScoreEntry();

            e.playerName = playerName;
            e.lvl = lvl;
            e.score = score;

            e.kills = stats.TotalKills;
            e.deaths = stats.TotalPlayerDeaths;
            e.maxWave = stats.HighestWave;
            e.destroyedShapes = stats.DestroyedExoShapes;
            e.elapsedTimeInMs = stats.ElapsedGameTimeInMs;
            e.difficulty = stats.Difficulty;
            e.submitTime = "-1"; // is generated server side
            e.GenerateHash();

            return e;
        }

        private void GenerateHash()
        {
            // The fields are joined with no separators in a fixed order, so both that order and
            // each value's text form determine the hash. Version, submitTime and the hash itself
            // are not included.
            string s = playerName + lvl + this.score + kills + deaths + maxWave + destroyedShapes + elapsedTimeInMs + difficulty;
            SHA256 sha256 = SHA256.Create();
            byte[] hashBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(s));

            StringBuilder sb = new StringBuilder();
            foreach (byte b in hashBytes)
            {
                // Each byte becomes two lowercase hex digits, so the 32-byte digest yields a
                // 64-character string.
                sb.AppendFormat("{0:x2}", b);
            }
            this.hash = sb.ToString();
        }

        public string ToBase64EncodedJsonString()
        {
            // The JSON includes every public field, hash and version among them, and it is UTF-8
            // encoded before the Base64 step.
            return ToBase64String(JsonUtility.ToJson(this));
        }

        private String ToBase64String(String s)
        {
            byte[] byteArray = Encoding.UTF8.GetBytes(s);
            return Convert.ToBase64String(byteArray);
        }

        override public string ToString()
        {
            // Player name, submit time and hash are left out of this text.
            return string.Format("Score[{0}]: {1} pts (kills:{2}, deaths:{3}, maxwave:{4}) shapes:{5} elapsed:{6} difficulty{7}",
                lvl, score, kills, deaths, maxWave, destroyedShapes, elapsedTimeInMs, difficulty);
        }
    }
}
