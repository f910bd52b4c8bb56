/*
 * Routes each Messages value to the callbacks registered for it, so senders and receivers share
 * only the Mediator and the message value.
 */
using System;
using System.Collections.Generic;

namespace SmartAudio.Core
{
    /// <summary>
    /// Passes messages to the colleagues registered for them.
    /// </summary>
    public class Mediator
    {
        public enum Messages
        {
            WindowStateChanged,
            WindowIsShown
        }

        private readonly Dictionary<Messages, List<Action<object>>> _colleagues = new Dictionary<Messages, List<Action<object>>>();

        public void Register(Messages message, Action<object> colleague)
        {
            List<Action<object>> colleagues;
            if (!this._colleagues.TryGetValue(message, out colleagues))
            {
                colleagues = new List<Action<object>>();
                this._colleagues[message] = colleagues;
            }

            // Duplicates are kept, so a callback registered twice runs twice per notification.
            colleagues.Add(colleague);
        }

        public void NotifyColleagues(Messages message, object args)
        {
            List<Action<object>> colleagues;
            if (this._colleagues.TryGetValue(message, out colleagues))
            {
                // Iterating a copy lets a callback register others without breaking the loop;
                // those new callbacks run from the next notification on. A message with no
                // callbacks does nothing.
                foreach (Action<object> colleague in colleagues.ToArray())
                {
                    colleague(args);
                }
            }
        }
    }
}
