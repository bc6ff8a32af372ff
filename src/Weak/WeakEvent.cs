using System;
using System.Collections.Generic;

namespace Core.Tools.Weak
{
    /// <summary>
    /// Handlers are held through weak delegates, so subscribers are not kept alive by this event.
    /// </summary>
    public class WeakEvent
    {
        private readonly List<WeakDelegate> _eventHandlers = new List<WeakDelegate>();

        /// <summary>
        /// Handlers whose listener was collected are dropped, and the rest are called from a copy,
        /// so a handler may add or remove handlers while the event is raised.
        /// </summary>
        public void Raise(object sender)
        {
            _eventHandlers.RemoveAll(handler => handler.IsTargetCollected);
            foreach (var eventHandler in _eventHandlers.ToArray())
            {
                eventHandler.DynamicInvoke(sender, EventArgs.Empty);
            }
        }

        public void Add(EventHandler eventHandler)
        {
            _eventHandlers.Add(WeakDelegateFactory.Create(eventHandler));
        }

        /// <summary>
        /// Removal builds a new wrapper and relies on WeakDelegate equality to find the stored one.
        /// </summary>
        public void Remove(EventHandler eventHandler)
        {
            _eventHandlers.Remove(WeakDelegateFactory.Create(eventHandler));
        }
    }
}
