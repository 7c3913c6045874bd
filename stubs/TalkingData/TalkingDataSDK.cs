// Stand-in for the TalkingData analytics SDK: records every call it is given in Calls
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Instead of sending analytics, each call is recorded as a "method:args" line in Calls, and
/// GetDeviceId builds its id from the machine name rather than getting one from the SDK.
/// </summary>
public static class TalkingDataSDK
{
    public static List<string> Calls = new List<string>();

    private static void Record(string method, params object[] args)
    {
        lock (Calls)
        {
            Calls.Add(method + ":" + string.Join(",", args.Select(Format)));
        }
    }

    internal static string Format(object value)
    {
        if (value is IDictionary<string, object> dict)
        {
            return "{" + string.Join(",", dict.Select(kv => kv.Key + "=" + Format(kv.Value))) + "}";
        }
        return value == null ? "" : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
    }

    public static void BackgroundSessionEnabled()
    {
        Record("BackgroundSessionEnabled");
    }

    public static void Init(string appId, string channelId, string custom)
    {
        Record("Init", appId, channelId, custom);
    }

    public static void SetVerboseLogDisable()
    {
        Record("SetVerboseLogDisable");
    }

    public static void OnRegister(string profileId, TalkingDataProfile profile, string invitationCode)
    {
        Record("OnRegister", profileId, profile, invitationCode);
    }

    public static void OnLogin(string profileId, TalkingDataProfile profile)
    {
        Record("OnLogin", profileId, profile);
    }

    public static void OnProfileUpdate(TalkingDataProfile profile)
    {
        Record("OnProfileUpdate", profile);
    }

    public static void OnEvent(string eventId, double eventValue, Dictionary<string, object> parameters)
    {
        Record("OnEvent", eventId, eventValue, parameters);
    }

    public static void OnPageBegin(string pageName)
    {
        Record("OnPageBegin", pageName);
    }

    public static void OnPageEnd(string pageName)
    {
        Record("OnPageEnd", pageName);
    }

    public static string GetDeviceId()
    {
        Record("GetDeviceId");
        return "td-" + Environment.MachineName.ToLowerInvariant();
    }
}
