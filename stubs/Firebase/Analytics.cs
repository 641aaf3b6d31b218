// Stand-in for Firebase Analytics (nothing is sent: events are logged and recorded in Logged).
using System.Collections.Generic;
using System.Linq;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventSpendVirtualCurrency = "spend_virtual_currency";

        // One line per call: "event_name p1=v1 p2=v2" or "user_property name=value".
        public static readonly List<string> Logged = new List<string>();

        internal static void ResetState() => Logged.Clear();

        public static void LogEvent(string name) => Record(name);

        public static void LogEvent(string name, params Parameter[] parameters) => Record(name + string.Concat(parameters.Select(p => " " + p.Name + "=" + p.Value)));

        public static void SetUserProperty(string name, string property) => Record("user_property " + name + "=" + property);

        static void Record(string line)
        {
            Logged.Add(line);
            UnityEngine.Debug.Log("FirebaseAnalytics: " + line);
        }
    }

    public class Parameter
    {
        public Parameter(string parameterName, long parameterValue) { Name = parameterName; Value = parameterValue; }

        internal string Name { get; }
        internal long Value { get; }
    }
}
