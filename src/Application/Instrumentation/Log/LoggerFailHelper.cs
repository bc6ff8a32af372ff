/*
 * Decides whether developer errors throw. They throw only while the helper has not been disabled
 * and TestTools reports enabled, and then a TestToolsInternalException carries the description and
 * any inner exception.
 */
namespace Core.Tools.Application.Instrumentation.Log;

public static class LoggerFailHelper
{
    static bool _isEnabled = true;
    static bool IsEnabled => _isEnabled && TestTools.AreEnabled;
    
    public static void Disable()
    {
        // A one-way switch; nothing here enables it again.
        _isEnabled = false;
    }

    public static void ThrowIfTestToolsEnabled(Exception? exception, string shortErrorDescriptionWithoutDynamicInfo)
    {
        if(!IsEnabled)
        {
            return;
        }

        throw new TestToolsInternalException(shortErrorDescriptionWithoutDynamicInfo, exception);
    }
}
