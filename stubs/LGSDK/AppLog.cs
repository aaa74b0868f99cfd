// Stands in for the SDK's app-log (analytics) service: events go to the log, A/B config gives the default.
using System;
using UnityEngine;

namespace LGSDKAppLog
{
    public class LGAppLogService
    {
        /// <summary>Never called back: there is no A/B config server.</summary>
        public void Android_registerAbConfigGetListener(Action<bool, string> listener) { }
    }
}

namespace FenvaDex.Union.LGSDKCore
{
    public static class AppLogService
    {
        public static void OnEventV3(string eventName, string paramsJson)
        {
            Debug.Log("AppLog event " + eventName + " " + paramsJson);
        }

        public static string GetAbConfig(string key, string defaultValue) { return defaultValue; }
    }
}
