namespace sdk.messaging
{
    /// <summary>
    /// A message passed by MessagingSystem. Routing uses the type string given to SendMsg, not
    /// Type.
    /// </summary>
    public interface IMessage
    {
        MessageType Type { get; }
    }
}
