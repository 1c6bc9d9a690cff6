/*
 * Routes messages by type string. SendMsg queues a message under a lock. Each Update first
 * delivers every queued message to its type's listeners, then applies the Register and Unregister
 * calls queued since. Because listener changes wait until after delivery, callbacks can register
 * or unregister without altering the lists being walked. A new listener, however, misses messages
 * delivered in the Update that activates it. SendMsgImmediately bypasses the queue.
 */
using System;
using System.Collections.Generic;
using Sdk.Misc;
using sdk.messaging.messages;
using UnityEngine;

namespace sdk.messaging
{
    class MessagingSystem : MonoBehaviour, IMessagingSystem
    {
        public delegate void MsgDelegate(IMessage msg);

        private static IMessagingSystem instance;
        /// <summary>
        /// Changed only in ManageListeners, never during delivery.
        /// </summary>
        private Dictionary<string, List<MsgDelegate>> listeners = new Dictionary<string, List<MsgDelegate>>();
        private Dictionary<string, List<IMessage>> messages = new Dictionary<string, List<IMessage>>();
        /// <summary>
        /// Pending AddListener and RemoveListener calls run in order, so a Register followed by an
        /// Unregister in one frame ends unregistered.
        /// </summary>
        private List<Action> manageActions = new List<Action>();

        public static IMessagingSystem Instance
        {
            get { return instance; }
        }

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Clears listeners and queued messages; pending registrations remain and apply on the next
        /// Update.
        /// </summary>
        public void Reset()
        {
            listeners.Clear();
            lock (messages)
            {
                messages.Clear();
            }
        }

        public void Update()
        {
            // Delivery comes before listener changes, so a listener unregistered this frame still
            // receives queued messages once.
            SendAllMsgs();
            ManageListeners();
        }

        private void ManageListeners()
        {
            for (int i = 0; i < manageActions.Count; i++)
            {
                manageActions[i]();
            }

            manageActions.Clear();
        }

        public void Register(String type, MsgDelegate callback)
        {
            manageActions.Add(() => AddListener(type, callback));
        }

        private void AddListener(String type, MsgDelegate callback)
        {
            if (!listeners.ContainsKey(type))
            {
                listeners[type] = new List<MsgDelegate>();
            }

            // A delegate registered twice is kept once. Delegates compare equal when they target
            // the same method on the same object.
            if (!listeners[type].Contains(callback))
            {
                listeners[type].Add(callback);
            }
        }

        public void Unregister(String type, MsgDelegate callback)
        {
            manageActions.Add(() => RemoveListener(type, callback));
        }

        private void RemoveListener(String type, MsgDelegate callback)
        {
            if (listeners.ContainsKey(type))
            {
                // Removing an unknown callback or type does nothing.
                listeners[type].Remove(callback);
            }
        }

        public void SendMsg(String type, IMessage msg)
        {
            // Locked, as SendMsg may come from another thread while Update delivers.
            lock (messages)
            {
                if (!messages.ContainsKey(type))
                {
                    messages[type] = new List<IMessage>();
                }
                messages[type].Add(msg);
            }
        }

        public void SendMsgImmediately(String type, IMessage msg)
        {
            if (listeners.ContainsKey(type))
            {
                // Runs synchronously on the caller's thread without taking the lock, and does
                // nothing when the type has no listener list.
                FireMsg(type, msg);
            }
        }

        private void SendAllMsgs()
        {
            // The lock is re-entrant, so listeners on this thread may still send. The types are
            // copied first: a listener that sends a message of a type not yet queued leaves it for
            // the next Update. A message of an already queued type is delivered in this pass,
            // because Count is re-read.
            lock (messages)
            {
                foreach (String type in new List<String>(messages.Keys))
                {
                    if (listeners.ContainsKey(type))
                    {
                        for (int j = 0; j < messages[type].Count; j++)
                        {
                            IMessage msg = messages[type][j];
                            FireMsg(type, msg);
                        }
                    }

                    // Every queued message of a type is discarded after one pass, delivered or not.
                    messages.Remove(type);
                }
            }
        }

        /// <summary>
        /// Callers check that the type has a listener list; the indexer would throw otherwise.
        /// </summary>
        private void FireMsg(String type, IMessage m)
        {
            for (int i = 0; i < listeners[type].Count; i++)
            {
                MsgDelegate listener = listeners[type][i];
                listener(m);
            }
        }

        public void PrintListeners()
        {
            Console.WriteLine("\t\t\t=== MESSENGER PrintEventTable ===");
            foreach (string type in listeners.Keys)
            {
                Console.WriteLine("\t" + type + "listeners:");
                for (int j = 0; j < listeners[type].Count; j++)
                {
                    Console.WriteLine("\t\t" + listeners[type][j].Target + "." + listeners[type][j].Method.Name);
                }
            }
        }

        public int CountListeners()
        {
            int count = 0;
            foreach (string type in listeners.Keys)
                count += listeners[type].Count;
            return count;
        }
    }
}
