namespace sdk.messaging
{
    /// <summary>
    /// Enumerated types of messages which can be passed by MessagingSystem.
    /// </summary>
    ///
    /// <seealso cref="MessagingSystem"/>
    /// <seealso cref="IMessage"/>
    //
    public enum MessageType
    {
        /// <summary>
        /// Members are numbered by position from zero, so inserting or reordering one changes the
        /// integer value of every later member.
        /// </summary>
        GENERIC,
        ENEMY_KILLED,
        PLAYER_DIED,
        SHAPE_DESTROYED,
        NEXT_WAVE,
        GAME_PAUSED,
        GAME_UNPAUSED,
        GAME_OVER,
        FUCK_YOU_MOMENT_BEGIN,
        FUCK_YOU_MOMENT_END,
        START_SLOWTIME,
        STOP_SLOWTIME
    }

}
