/*
 * Typed weak reference whose hash is fixed at construction and whose equality compares live
 * targets, so two wrappers of the same live object compare equal and hash alike without keeping it
 * alive.
 */
using System;

namespace Core.Tools.Weak
{
    public class WeakReference<T> where T : class
    {
        private readonly int _hashCode;
        private readonly WeakReference _weakReference;

        public WeakReference(T target)
        {
            _weakReference = new WeakReference(target);
            // Computed once, so the hash stays the same after the target is collected; a null
            // target falls back to this wrapper's own hash.
            _hashCode = target?.GetHashCode() ?? base.GetHashCode();
        }

        public T Target => (T)_weakReference.Target;
        public bool IsAlive => _weakReference.IsAlive;

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact type match: subclasses of WeakReference<T> never compare equal.
            if (obj.GetType() != typeof(WeakReference<T>)) return false;

            var other = (WeakReference<T>)obj;
            T thisTarget = Target;
            T otherTarget = other.Target;

            if (thisTarget == null || otherTarget == null) return false; //будут будут равны если zero reference, а мы этого не хотим
            if (thisTarget == otherTarget) return true; //иначе Equals если и в самом деле тот же объект
            return thisTarget.Equals(otherTarget);
        }

        public override int GetHashCode() => _hashCode;

        public static bool operator ==(WeakReference<T> left, WeakReference<T> right)
        {
            // This is object.Equals: two null operands are equal, one null operand is not, and
            // otherwise the instance Equals above decides.
            return Equals(left, right);
        }

        public static bool operator !=(WeakReference<T> left, WeakReference<T> right)
        {
            return !Equals(left, right);
        }
    }

    public static class WeakReferenceExtensions
    {
        public static WeakReference<T> AsWeakReference<T>(this T target) where T : class
        {
            return new WeakReference<T>(target);
        }
    }
}
