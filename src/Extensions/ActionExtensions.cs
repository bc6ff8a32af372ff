/*
 * Turns an EventHandler into a forwarding handler. AsWeak builds a decorator whose Weak delegate
 * passes sender and args, through DynamicInvoke, to the delegate that WeakDelegateFactory.Create
 * returned for the source.
 */
using System;
using System.Linq.Expressions;
using Core.Tools.Weak;

namespace Core.Tools.Extensions;

public static class ActionExtensions
{
    public static EventHandler AsWeak(this EventHandler source)
    {
        return new EventHandlerWeakDecorator(source).Weak;
    }

    private class EventHandlerWeakDecorator
    {
        public readonly EventHandler Weak;
        
        public EventHandlerWeakDecorator(EventHandler normalDelegate)
        {
            var weakDelegate = WeakDelegateFactory.Create(normalDelegate);
            Weak = (sender, args) => { weakDelegate.DynamicInvoke(new object[] { sender, args }); };
        }
    }
}
