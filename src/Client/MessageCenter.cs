/*
 * Keeps one shared map from message name to listener list, guarded by a lock on that map.
 * AddMsgListener and RemoveMsgListener edit the map, and SendMessage calls a snapshot of one
 * name's list.
 */
using System;
using System.Collections.Generic;

namespace DorraTec.Client
{
    /// <summary>
    /// Listeners by message name. Sending calls the listeners held when it starts, so a listener
    /// may add or remove listeners, and any thread may send.
    /// </summary>
    public static class MessageCenter
    {
        /// <summary>
        /// The dictionary itself is the lock object for every method here.
        /// </summary>
        private static readonly Dictionary<string, List<Action<object>>> listeners = new Dictionary<string, List<Action<object>>>();

        public static void AddMsgListener(string name, Action<object> listener)
        {
            lock (listeners)
            {
                if (!listeners.ContainsKey(name))
                {
                    listeners[name] = new List<Action<object>>();
                }
                // Adding the same delegate twice makes it run twice per send.
                listeners[name].Add(listener);
            }
        }

        public static void RemoveMsgListener(string name, Action<object> listener)
        {
            lock (listeners)
            {
                if (listeners.ContainsKey(name))
                {
                    // Remove drops one matching entry, and an emptied list stays in the map.
                    listeners[name].Remove(listener);
                }
            }
        }

        public static void SendMessage(string name, object obj = null)
        {
            Action<object>[] current;
            lock (listeners)
            {
                if (!listeners.ContainsKey(name)) return;
                // Listeners run outside the lock on the sender's thread, and one that throws stops
                // the rest.
                current = listeners[name].ToArray();
            }
            foreach (var listener in current)
            {
                listener(obj);
            }
        }
    }
}
