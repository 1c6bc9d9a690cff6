using System;

using UnityEngine;


namespace sdk.messaging
{
    /// <summary>
    /// Interface for the MessagingSystem class which provides globally accessible
    /// messaging services.
    /// </summary>
    interface IMessagingSystem
    {
        /// <summary>
        /// Registers the specified callback for messages of the specified type.
        /// This callback will keep receiving new messages every time a new message
        /// of the specified type is either enqueued by SendMsg or prioritied using
        /// SendMsgImmedately, until the time that Unregister is called for this callback.
        /// </summary>
        ///
        /// <param name="type">Message type to register this callback for.</param>
        /// <param name="callback">Callback to be invoked when a new message is sent.</param>
        //
        void Register(String type, MessagingSystem.MsgDelegate callback);

        /// <summary>
        /// Unregisters the specified callback which was previously registered for messages
        /// of the specified type by a Register call. 
        /// </summary>
        ///
        /// <param name="type">Message type to unregister this callback for.</param>
        /// <param name="callback">Callback which was previously passed to Register.</param>
        //
        void Unregister(String type, MessagingSystem.MsgDelegate callback);

        /// <summary>
        /// Sends a message of the specified type. The message will first be enqueued.
        /// When this MessagingSystem object's Update is invoked, it will dequeue all
        /// enqueued messages and invoke the callbacks of messages' type registered callbacks.
        /// Note that when using this method, the messages sent will NOT be immediately passed
        /// to the registered callbacks. They will only be passed when Update is next called. 
        /// Therefore this method is useful for sending messages from an unspecified thread to
        /// the main Unity thread (since Update will always be called from the main thread.)
        /// </summary>
        ///
        /// <seealso cref="MessagingSystem.Update"/>
        ///
        /// <param name="type">Type of the message to send.</param>
        /// <param name="msg">The message to send. This message will be sent to all
        /// registered callbacks specified by the message's type.</param>
        //
        void SendMsg(String type, IMessage msg);

        /// <summary>
        /// Sends a message of the specified type. The message will be prioritized
        /// and will immediately be passed to registered callbacks of the same message
        /// type.
        /// 
        /// Note that this method should only be called from the main Unity thread.
        /// Use SendMsg for thread-safe messaging.
        /// (This is because unlike SendMsg, where the callback will be invoked later when Update is called,
        /// using this the message's callbacks will be invoked immediately.)
        /// </summary>
        ///
        /// <param name="type">Type of the message to send.</param>
        /// <param name="msg">The message to send. This message will be sent to all
        /// registered callbacks specified by the message's type.</param>
        //
        void SendMsgImmediately(String type, IMessage msg);

        /// <summary>
        /// Resets the called MessagingSystem. Deletes all registered callbacks and
        /// clears all enqueued messages.
        /// 
        /// Note that this method should only be called from the main Unity thread.
        /// </summary>
        //
        void Reset();

    } // IMessagingSystem
}
