/*
 * Holds fixed log messages for login and token state, push tokens, window visibility, the
 * connection start and deep links, most of them beginning "QA: ". Two WebView prefixes are also
 * kept here.
 */
namespace Core.Tools.Application.Instrumentation
{
    public static class QALogsConstants
    {
        /// <summary>
        /// Some constants are built from this prefix and others spell out the same text, so
        /// changing the prefix only affects the ones built from it.
        /// </summary>
        private const string LogPrefix = "QA: ";

        public const string LoginAuthTokenExists = "QA: Login AuthToken exists";
        
        public const string CIdLoginAuthTokenDoesNotExist = "QA: Login AuthToken doesn't exist";
        
        public const string CIdLoginInAppTokenExists = "QA: InApp Token exists";
        
        public const string CIdLoginInAppTokenDoesNotExist = "QA: InApp Token doesn't exist";

        public const string IsCIdLoginAutoLoginNeededOnStart = "QA: Autologin with Login AuthToken is turned on";
        
        public const string IsCIdAutoLoginNotNeededOnStart = "QA: Autologin with Login AuthToken is turned off";

        public const string WasLoggedIn = LogPrefix + "User was logged in";

        public const string CIdConnectionTokenSet = "QA: Connection Token was set";
        
        public const string CIdConnectionTokenRead = "QA: Connection Token was read";
        
        public const string CIdConnectionTokenCleared = "QA: Connection Token was cleared";

        public const string AuthTokenClearedSinceAutoLoginIsNotNeeded = "QA: Login AuthToken was cleared since autologin is not needed";
        
        /// <summary>
        /// This message ends with a trailing space, and InAppTokenWasSetValue ends with ": ", so
        /// further text can be appended to each.
        /// </summary>
        public const string AuthTokenCleared = "QA: Login AuthToken cleared. ";

        public const string PushTokenSaved = LogPrefix + "Push token saved";
        
        public const string PushTokenDeleted = LogPrefix + "Empty push token saved";
        
        public const string AppWindowIsVisible = LogPrefix + "Window is visible";
        
        public const string ConnectingToCIdStarted = LogPrefix + "Connecting to CId started";

        public const string InAppTokenWasSetNull = "QA: InAppToken was set: null";
        
        public const string InAppTokenWasSetValue = "QA: InAppToken was set: ";

        /// <summary>
        /// Only null gives the "without deepLink" message; an empty string counts as a deep link.
        /// </summary>
        public static string StartedWithDeepLink(string deepLink) =>
            deepLink == null ? "QA: Started without deepLink" : $"QA: Started with deepLink: {deepLink}";
        
        public const string AlgoWebViewLogPrefix = "Algo WebView: ";
        public const string ChartSettingsWebViewLogPrefix = "Chart Settings WebView: ";
    }
}
