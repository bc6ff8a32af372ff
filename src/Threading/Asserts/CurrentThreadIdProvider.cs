/*
 * Reports the calling thread's managed id; the nullable value is never null here.
 */
using System;
using Core.Container;

namespace Core.Tools.Threading.Asserts
{
    [Export(InstanceKind.Singleton, typeof(ICurrentThreadIdProvider))]
    public class CurrentThreadIdProvider : ICurrentThreadIdProvider
    {
        public int? CurrentThreadId => Environment.CurrentManagedThreadId;
    }
}
