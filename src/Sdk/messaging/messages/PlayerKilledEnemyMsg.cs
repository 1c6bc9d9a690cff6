/*
 * Pairs the killer's Health with the killed enemy's. Statistics credits the kill to Player, and
 * PickupSpawner may drop a pickup at Enemy's position.
 */
namespace sdk.messaging.messages
{
    public class PlayerKilledEnemyMsg : IMessage
    {
        private Health player;
        private Health enemy;

        public PlayerKilledEnemyMsg(Health player, Health enemy)
        {
            this.player = player;
            this.enemy = enemy;
        }

        public MessageType Type
        {
            get { return MessageType.ENEMY_KILLED; }
        }

        public Health Player
        {
            get { return player; }
        }

        public Health Enemy
        {
            get { return enemy; }
        }
    }
}
