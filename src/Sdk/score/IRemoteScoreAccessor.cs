using System;
using System.Collections.Generic;
using UnityEngine;

namespace sdk.score
{
    /// <summary>
    /// Interface for a class which will retrieve/save scores
    /// from a remote server.
    /// </summary>
    interface IRemoteScoreAccessor
    {
        /// <summary>
        /// Initializes the remote score accessor for a specified host.
        /// </summary>
        ///
        /// <param name="host">Host to initialize for.</param>
        //
        void Init(String host);

        /// <summary>
        /// Submits a score with the specified name, score, statatistics, and level
        /// and invokes the callback after the submission is finished.
        /// </summary>
        ///
        /// <param name="playerName">Player name to submit the score with.</param>
        /// <param name="score">Score to submit.</param>
        /// <param name="stats">Player statistics to submit with the score.</param>
        /// <param name="lvl">Level which the player finished to submit with the score.</param>
        /// <param name="callback">If not null, this callback will be invoked after 
        /// the score is submitted.</param>
        //
        void SubmitScoreForLevel(
            String playerName,
            int score,
            IStatistics stats,
            String lvl,
            Action callback = null
            );

        /// <summary>
        /// Requests the scores within a certain range for a specific level.
        /// Invokes callback with the adjacentScores when it's done.
        /// </summary>
        ///
        /// <param name="lvl">Level to retrieve adjacent scores for.</param>
        /// <param name="score">Score to search for. The returned scores will be within
        /// some range from this score.</param>
        /// <param name="callback">Callback to invoke when the adjacent scores have been found. The
        /// List of found scores will be passed as the callback's argument.</param>
        void RequestAdjacentScoresForLvl(
            String lvl,
            int score,
            Action<List<ScoreEntry>> callback
            );

        /// <summary>
        /// Invokes the callback with a list of the n best scores on the specified lvl, where
        /// n is specificed by the specific implementor of this interface.
        /// The scores are sorted in descending order.
        /// </summary>
        ///
        /// <param name="lvl">Level to retrieve the best scores for.</param>
        /// <param name="callback">Callback to invoke when the best scores have been found. The
        /// sorted list of found scores will be passed as the callback's argument.</param>
        void RequestBestScoresForLvl (
            String lvl,
            Action<List<ScoreEntry>> callback
            );

    }
}
