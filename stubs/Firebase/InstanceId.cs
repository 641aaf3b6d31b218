// Stand-in for Firebase Instance ID (no server: a token made locally).
using System;
using System.Threading.Tasks;

namespace Firebase.InstanceId
{
    public class FirebaseInstanceId
    {
        static string token;

        internal static void ResetState() => token = null;

        public static FirebaseInstanceId DefaultInstance { get; } = new FirebaseInstanceId();

        public Task<string> GetTokenAsync() => Task.FromResult(token ??= Guid.NewGuid().ToString("N"));
    }
}
