// Stand-ins for the ad SDKs (AdColony, Google Mobile Ads) and the push SDK (OneSignal): there is
// no ad network or push service here, so they send and receive nothing.
using System;

public static class AdColony
{
    /// <summary>No ad network here: no video is ever ready.</summary>
    public static bool IsVideoAvailable(string zoneId) => false;
}

public class OneSignal
{
    public enum LOG_LEVEL { NONE, FATAL, ERROR, WARN, INFO, DEBUG, VERBOSE }

    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public static Builder StartInit(string appId, string googleProjectNumber) => new Builder();

    public class Builder
    {
        public NotificationOpened opened;

        public Builder HandleNotificationOpened(NotificationOpened handler)
        {
            opened = handler;
            return this;
        }

        public void EndInit()
        {
        }
    }
}

public class OSNotificationOpenedResult
{
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }

    public class AdSize
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }
}
