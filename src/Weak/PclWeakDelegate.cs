/*
 * Passes the delegate unchanged to the WeakDelegate base constructor and adds nothing.
 */
using System;

namespace Core.Tools.Weak;

internal class PclWeakDelegate : WeakDelegate
{
    internal PclWeakDelegate(Delegate source)
        : base(source)
    {
    }
}
