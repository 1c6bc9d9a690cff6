/*
 * Carries the Health of a player who died. Player sends it, and Statistics keys the death by that
 * player's GameObject instance ID.
 */
namespace sdk.messaging.messages
{
    public class PlayerDiedMsg : IMessage
    {
        private Health player;

        public PlayerDiedMsg(Health player)
        {
            this.player = player;
        }

        public MessageType Type
        {
            get { return MessageType.PLAYER_DIED; }
        }

        public Health Player
        {
            get { return player; }
        }
    }
}
