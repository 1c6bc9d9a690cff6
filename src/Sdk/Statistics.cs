/*
 * Gathers per-game statistics from messages: wall-clock play time, player deaths, kills per
 * player, destroyed shapes and waves reached. A lazily created singleton registers its listeners
 * in the constructor. At GAME_OVER it adds the last stretch of time and stores itself in
 * DataTransporter, so a later scene can read it through GetFromLastLevel. Players are identified
 * by their GameObject instance ID.
 */
using System;
using System.Collections.Generic;
using sdk.messaging;
using sdk.messaging.messages;
using sdk.score;

namespace sdk
{
    class Statistics : IStatistics
    {
        private static Statistics instance;

        public class PlayerStats
        {
            public int playerId;
            public int deaths;
            public int kills;

            public PlayerStats(int playerId)
            {
                this.playerId = playerId;
            }
        }

        private long elapsedGameTimeInMs;
        private int totalPlayerDeaths;
        private int highestReachedWave;
        private int destroyedExoShapes;

        private Dictionary<int, PlayerStats> playerStats = new Dictionary<int, PlayerStats>();

        /// <summary>
        /// Holds a value while the clock runs and is null while paused or after game over.
        /// AddElapsedTime adds the stretch since this moment and clears it.
        /// </summary>
        private DateTime? lastStartTime;

        private int difficulty;

        private ScoreCalculator scoreCalc;
        
        public Statistics()
        {
            // The clock starts at construction, i.e. on the first Instance access.
            lastStartTime = DateTime.Now;
            scoreCalc = new ScoreCalculator(this);
            // MessagingSystem queues registrations, so messages delivered before its next Update
            // are not seen here.
            RegisterListeners();
        }

        public static Statistics Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Statistics();
                }

                return instance;
            }
        }

        public long ElapsedGameTimeInMs
        {
            get { return elapsedGameTimeInMs; }
        }

        public int TotalPlayerDeaths
        {
            get { return totalPlayerDeaths; }
        }

        public int TotalKills
        {
            get { return -1; }
        }

        public int HighestWave
        {
            get { return highestReachedWave; }
        }

        public int DestroyedExoShapes
        {
            get { return destroyedExoShapes; }
        }

        public int Difficulty
        {
            get { return difficulty; }
        }

        public int NumPlayers
        {
            // Counts only players who died or killed at least once, since only those events create
            // entries.
            get { return playerStats.Count; }
        }

        public Dictionary<int, PlayerStats> StatsByPlayer
        {
            // Returns the live map, not a copy.
            get { return playerStats; }
        }

        private void RegisterListeners()
        {
            IMessagingSystem msgSys = MessagingSystem.Instance;

            // Unpausing restarts the clock without adding time.
            msgSys.Register(MessageType.GAME_UNPAUSED.ToString(), m => { lastStartTime = DateTime.Now; });

            msgSys.Register(MessageType.GAME_PAUSED.ToString(), m =>
            {
                if (!lastStartTime.HasValue)
                {
                    UnityEngine.Debug.LogError("Received GAME_PAUSED msg without receiving a GAME_START msg before.");
                    return;
                }

                AddElapsedTime();
            });

            msgSys.Register(MessageType.PLAYER_DIED.ToString(), m =>
            {
                totalPlayerDeaths++;
                int playerId = (m as PlayerDiedMsg).Player.gameObject.GetInstanceID();
                PlayerStats stats = GetOrCreatePlayerStats(playerId);
                stats.deaths++;
            });

            msgSys.Register(MessageType.ENEMY_KILLED.ToString(), m =>
            {
                // Credits the kill to the killer's Health. An entity that is not a registered
                // player is logged but still gets an entry.
                PlayerStats stats = GetOrCreatePlayerStats((m as PlayerKilledEnemyMsg).Player);
                stats.kills++;
            });

            msgSys.Register(MessageType.SHAPE_DESTROYED.ToString(), m => { destroyedExoShapes++; });

            // Counts NEXT_WAVE messages from zero.
            msgSys.Register(MessageType.NEXT_WAVE.ToString(), m => { highestReachedWave++; });

            msgSys.Register(MessageType.GAME_OVER.ToString(), m =>
            {
                // A game over while paused adds no time and stores nothing.
                if (!lastStartTime.HasValue) return;

                AddElapsedTime();

                // Add throws when an entry for Statistics is already present.
                DataTransporter.Add(DataTransporter.Id.Statistics, this);
            });
        }

        private void AddElapsedTime()
        {
            DateTime now = DateTime.Now;
            TimeSpan elapsedSinceLastAction = now - lastStartTime.Value;
            // Wall-clock time, unaffected by Time.timeScale: pausing 2.5 seconds after an unpause
            // adds 2500.
            elapsedGameTimeInMs += (int) elapsedSinceLastAction.TotalMilliseconds;
            lastStartTime = null;
        }

        private PlayerStats GetOrCreatePlayerStats(Health player)
        {
            if (!PlayerManager.Instance.IsPlayer(player))
            {
                UnityEngine.Debug.LogError("Entity is no player");
            }

            return GetOrCreatePlayerStats(player.gameObject.GetInstanceID());
        }

        private PlayerStats GetOrCreatePlayerStats(int playerId)
        {
            PlayerStats stats;
            if (!playerStats.TryGetValue(playerId, out stats))
            {
                stats = new PlayerStats(playerId);
                playerStats[playerId] = stats;
            }

            return stats;
        }

        public Statistics GetFromLastLevel()
        {
            // Returns whichever instance was stored at game over, which need not be this one.
            // Throws if nothing was stored.
            return (Statistics) DataTransporter.Get(DataTransporter.Id.Statistics);
        }
    }
}
