/*
 * Carries one string. PickupSlowTime and PlayerManager send it with an empty string for slow-time
 * and game-over signals.
 */
namespace sdk.messaging.messages
{
    public class GenericMsg : IMessage
    {
        private string val;

        public GenericMsg(string val)
        {
            this.val = val;
        }

        public MessageType Type
        {
            get { return MessageType.GENERIC; }
        }

        public string Val
        {
            get { return val; }
        }
    }
}
