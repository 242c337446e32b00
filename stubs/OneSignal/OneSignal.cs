// Stand-in for the OneSignal plug-in (push notifications): the log levels and the
// received-notification callback that its platform layer (src/OneSignalPlatform.cs) names.
using System.Collections.Generic;

public static class OneSignal
{
    /// <summary>How much it logs; the game names no level.</summary>
    public enum LOG_LEVEL
    {
    }

    /// <summary>A notification's message, its additional data, and whether the app was in front.</summary>
    public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);
}
