// Stand-in for Firebase Remote Config (no server: only the app's defaults).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    public static class FirebaseRemoteConfig
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        internal static void ResetState() { values.Clear(); Settings = new ConfigSettings(); }

        public static ConfigSettings Settings { get; set; } = new ConfigSettings();

        public static void SetDefaults(IDictionary<string, object> defaults)
        {
            values.Clear();
            foreach (var kv in defaults) values[kv.Key] = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
        }

        public static Task FetchAsync() => Task.CompletedTask;

        public static bool ActivateFetched() => false;

        public static ConfigValue GetValue(string key) => new ConfigValue(values.TryGetValue(key, out var v) ? v : "");
    }

    public class ConfigSettings
    {
        /// <summary>
        /// Nothing here reads it; in Firebase, developer mode lifts the fetch throttling.
        /// </summary>
        public bool IsDeveloperMode { get; set; }
    }

    public struct ConfigValue
    {
        readonly string data;

        internal ConfigValue(string data) { this.data = data; }

        public string StringValue => data ?? "";
        public long LongValue => long.TryParse(data, NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : 0;
        public double DoubleValue => double.TryParse(data, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0;
        public bool BooleanValue => new[] { "1", "true", "t", "yes", "y", "on" }.Contains(StringValue.ToLowerInvariant());
    }
}
