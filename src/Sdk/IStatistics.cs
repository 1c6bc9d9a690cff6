using System.Collections.Generic;

namespace sdk
{
    /// <summary>
    /// The numbers of a game that the score is calculated from and submitted with.
    /// </summary>
    interface IStatistics
    {
        int TotalKills { get; }

        int TotalPlayerDeaths { get; }

        int HighestWave { get; }

        int DestroyedExoShapes { get; }

        long ElapsedGameTimeInMs { get; }

        int Difficulty { get; }

        int NumPlayers { get; }

        Dictionary<int, Statistics.PlayerStats> StatsByPlayer { get; }
    }
}
