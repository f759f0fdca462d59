// Stand-in for the AppsFlyer analytics SDK's Unity class (global AppsFlyer; an outside SDK, not part of this project):
// the calls the scripts make. Nothing is sent anywhere: the key, app id and debug flag are not used, events are
// dropped, and no conversion data ever arrives, so loadConversionData's callbacks are never called. Not here: the SDK's
// other calls.
using System;
using System.Collections.Generic;

public class AppsFlyer
{
    public static void init(string devKey)
    {
    }

    public static void setAppID(string appID)
    {
    }

    public static void setIsDebug(bool shouldEnable)
    {
    }

    // callbackObject: the object the SDK would send the conversion data (or the error) to, by method name.
    public static void loadConversionData(string callbackObject, string callbackMethod, string callbackFailedMethod)
    {
    }

    public static void trackEvent(string eventName, string eventValue)
    {
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
    }
}
