/*
 * Talks to a score server over HTTP POST, with one request that fetches the best scores for a
 * level and another that submits a new score. Init must be called first, because each URL is the
 * stored host followed by a route. Each request runs as a coroutine on this component, and its
 * callback runs only when the reply has no error and a non-empty body.
 */
using sdk.score;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SimpleJSON;

namespace sdk.score
{
    class RemoteScoreAccessor : MonoBehaviour, IRemoteScoreAccessor
    {
        /// <summary>
        /// This value is stamped on every submitted entry as its version field.
        /// </summary>
        private const int SCORE_VERSION = 1; // need to change this on the server every time this changes
        
        private const string ROUTE_GET_BEST_SCORES_FOR_LVL = "/gbsfl.php";
        private const string ROUTE_SUBMIT_NEW_SCORE = "/sns.php";
        private const string ROUTE_GET_ADJACENT_SCORES_FOR_LVL = "/gasfl.php";
        private const int NUM_ADJACENT_SCORES = 10;
        private const int NUM_BEST_SCORES = 10;

        private string host;

        public RemoteScoreAccessor()
        {

        }

        public void Init(string host)
        {
            this.host = host;
        }

        public void RequestBestScoresForLvl(string lvl, Action<List<ScoreEntry>> callback)
        {
            WWWForm p = new WWWForm();
            // The level goes in form field "l", and the reply is parsed into at most
            // NUM_BEST_SCORES entries.
            p.AddField("l", lvl);
            WWW req = new WWW(this.host + ROUTE_GET_BEST_SCORES_FOR_LVL, p);
            StartCoroutine(ExecuteRequest(req, (response) =>
            {
                List<ScoreEntry> entries = ScoreEntry.CreateFrom(response, NUM_BEST_SCORES);
                callback(entries);
            }));
        }

        public void RequestAdjacentScoresForLvl(string lvl, int score, Action<List<ScoreEntry>> callback)
        {
        }

        public void SubmitScoreForLevel(string playerName, int score, IStatistics stats, string lvl, Action callback = null)
        {
            WWWForm p = new WWWForm();

            ScoreEntry req = ScoreEntry.Create(playerName, stats, lvl, score);
            req.version = SCORE_VERSION;

            // The entry, hash included, is serialised to JSON and Base64-encoded into the single
            // form field "v".
            string json = req.ToBase64EncodedJsonString();
            p.AddField("v", json);
            WWW wwwReq = new WWW(this.host + ROUTE_SUBMIT_NEW_SCORE, p);
            StartCoroutine(ExecuteRequest(wwwReq, (response) =>
            {
                if (callback != null) callback();
            }));
        }

        IEnumerator ExecuteRequest(WWW req, Action<string> callback)
        {
            // Yielding the WWW object resumes the coroutine once the request has completed. On
            // failure only a warning is logged, and callers get no callback at all.
            yield return req;
            if (req.error != null)
            {
                Debug.LogWarning("Error while submitting score: " + req.error);
            }
            else if (string.IsNullOrEmpty(req.text))
            {
                Debug.LogWarning("Response for req " + req.url + " was null/empty.");
            }
            else
            {
                callback(req.text);
            }
        }

    }
}
