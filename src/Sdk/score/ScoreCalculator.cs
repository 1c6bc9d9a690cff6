
/*
 * Recomputes the score from the statistics on every call and raises OnScoreChanged when the result
 * differs from the last one computed.
 */
namespace sdk.score
{
    class ScoreCalculator
    {
        public event System.Action<int> OnScoreChanged;

        private Statistics stats;

        private const int SHAPE_DESTROYED = 75;
        private const int MOB_KILLED = 10;
        private const int PLAYER_DIED = -100;

        private int score;

        public ScoreCalculator(Statistics stats)
        {
            this.stats = stats;
        }

        public int Calculate()
        {
            int oldScore = this.score;
            // For example, 4 shapes, 1 death and 12 kills give 300 - 100 + 120 = 320.
            score = stats.DestroyedExoShapes * SHAPE_DESTROYED;
            score += stats.TotalPlayerDeaths * PLAYER_DIED;
            score += stats.TotalKills * MOB_KILLED;

            // The stored score starts at 0, so a first call with empty statistics raises no event.
            if (score != oldScore && OnScoreChanged != null)
                OnScoreChanged(score);

            return score;
        }


    }
}
