/*
 * Holds a delegate as its method plus a weak reference to its target, so keeping the wrapper does
 * not keep the target alive. Invocation goes through reflection, returns quietly once the target
 * is collected, and logs exceptions rather than rethrowing them. Equality and hashing use the
 * current target and the method, which lets a fresh wrapper of the same handler match an existing
 * one.
 */
using System;
using System.Linq;
using System.Reflection;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Extensions;

namespace Core.Tools.Weak
{
    public abstract class WeakDelegate
    {
        private static readonly ILogger _logger = LoggerFactory.GetClassLogger("WeakDelegate");

        private readonly MethodInfo _methodInfo;
        private readonly WeakReference _target;
        private readonly bool _hasTarget;

        protected WeakDelegate(Delegate source)
        {
            _target = new WeakReference(source.Target);
            // Separates a delegate with no target, whose WeakReference is never alive, from one
            // whose target has since been collected.
            _hasTarget = source.Target != null;
            _methodInfo = source.Method;
        }

        /// <summary>
        /// Always false for a delegate with no target, so such handlers are never pruned as dead.
        /// </summary>
        internal bool IsTargetCollected => _hasTarget && !_target.IsAlive;

        /// <summary>
        /// Does nothing once the target has been collected. For a static method bound to a target
        /// the stored target is passed as the first argument, ahead of the caller's values; a
        /// static method with no target gets the caller's values alone.
        /// </summary>
        public virtual void DynamicInvoke(params object[] parametersValues)
        {
            // The local holds a strong reference, keeping the target alive for the rest of the
            // call.
            var target = _target.Target;
            if (target == null && _hasTarget) return;
            try
            {
                if (_methodInfo.IsStatic)
                {
                    _methodInfo.Invoke(null, _hasTarget ? target.AsArray().Concat(parametersValues).ToArray() : parametersValues);
                }
                else
                {
                    _methodInfo.Invoke(target, parametersValues);
                }
            }
            catch (Exception e)
            {
                _logger.Info($"Internal WeakRefecence's IsAlive = {_target.IsAlive}, " +
                             $"MethodName = {_methodInfo?.Name}, " +
                             $"IsStatic = {_methodInfo?.IsStatic}, " +
                             $"Parameters = {string.Join(",", parametersValues)}");
                // Not rethrowing lets a caller such as WeakEvent.Raise go on to the next handler.
                _logger.Error(e, "CA-1740", false);
            }
        }

        private bool Equals(WeakDelegate other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(other._target.Target, _target.Target) && Equals(other._methodInfo, _methodInfo);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return Equals(obj as WeakDelegate);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A collected or absent target contributes 0, leaving only the method's hash.
                return (_target.Target?.GetHashCode() ?? 0) * 397 ^
                       ((_methodInfo != null) ? _methodInfo.GetHashCode() : 0);
            }
        }
    }

    public static class WeakDelegateFactory
    {
        public static WeakDelegate Create(Delegate source) => new PclWeakDelegate(source);
    }
}
