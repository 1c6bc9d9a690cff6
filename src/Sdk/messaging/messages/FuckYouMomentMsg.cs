/*
 * Carries a fuckyoumoments.FuckyouType value. It reports MessageType.GENERIC; MessagingSystem
 * routes by the type string passed to SendMsg, not by this property.
 */
namespace sdk.messaging.messages
{
    public class FuckYouMomentMsg : IMessage
    {
        private fuckyoumoments.FuckyouType fuckYouType;

        public FuckYouMomentMsg(fuckyoumoments.FuckyouType momentType)
        {
            fuckYouType = momentType;
        }

        public MessageType Type
        {
            get { return MessageType.GENERIC; }
        }

        public fuckyoumoments.FuckyouType FuckyouType
        {
            get { return fuckYouType; }
        }
    }
}
