// Stand-in for the Facebook SDK (Facebook.Unity): Init initialises at once and calls back; app events are
// printed as "[facebook] ...". Nothing is sent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            Console.WriteLine("[facebook] Init");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Console.WriteLine("[facebook] ActivateApp");

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) =>
            Console.WriteLine("[facebook] " + logEvent + " " + valueToSum + string.Concat((parameters ?? new Dictionary<string, object>()).Select(p => " " + p.Key + "=" + p.Value)));
    }
}
