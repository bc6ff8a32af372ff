/*
 * Forwards an action, with an optional owner and name, to TimeLog.Measure; DebuggerStepThrough
 * makes the debugger skip this wrapper.
 */
using System;
using System.Diagnostics;
using Core.Tools.Application.Instrumentation.Log;

namespace Core.Tools.Application.Instrumentation.Performance
{
    public static class Measured
    {
        [DebuggerStepThrough]
        public static void Invoke(Action action, object owner = null, string name = null) => 
            TimeLog.Measure(action, owner, name);
    }
}
