// Stand-in for Firebase Authentication (no server: accounts kept in memory).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase.Auth
{
    public class FirebaseAuth
    {
        static readonly Dictionary<string, (FirebaseUser User, string Password)> byEmail = new Dictionary<string, (FirebaseUser, string)>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, FirebaseUser> byGoogleToken = new Dictionary<string, FirebaseUser>();
        static FirebaseUser current;

        internal static void ResetState() { byEmail.Clear(); byGoogleToken.Clear(); current = null; }

        public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();

        public FirebaseUser CurrentUser => current;

        // Error codes are Firebase.Auth.AuthError values.
        public Task<FirebaseUser> CreateUserWithEmailAndPasswordAsync(string email, string password)
        {
            // Only emptiness is checked; Firebase also rejects a badly formed address with an
            // invalid-email error.
            if (string.IsNullOrEmpty(email)) return FirebaseException.Fault<FirebaseUser>(37, "An email address must be provided.");
            if (byEmail.ContainsKey(email)) return FirebaseException.Fault<FirebaseUser>(8, "The email address is already in use by another account.");
            if ((password ?? "").Length < 6) return FirebaseException.Fault<FirebaseUser>(23, "The password must be 6 characters long or more.");
            var user = new FirebaseUser();
            byEmail[email] = (user, password);
            return SignIn(user);
        }

        public Task<FirebaseUser> SignInWithEmailAndPasswordAsync(string email, string password)
        {
            if (!byEmail.TryGetValue(email ?? "", out var account)) return FirebaseException.Fault<FirebaseUser>(14, "There is no user record corresponding to this identifier.");
            if (account.Password != password) return FirebaseException.Fault<FirebaseUser>(12, "The password is invalid.");
            return SignIn(account.User);
        }

        public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            // Any non-empty token is accepted, and each new token makes a new user; Firebase
            // verifies the token with Google first.
            if (string.IsNullOrEmpty(credential.IdToken)) return FirebaseException.Fault<FirebaseUser>(4, "The supplied auth credential is malformed or has expired.");
            if (!byGoogleToken.TryGetValue(credential.IdToken, out var user)) byGoogleToken[credential.IdToken] = user = new FirebaseUser();
            return SignIn(user);
        }

        static Task<FirebaseUser> SignIn(FirebaseUser user)
        {
            current = user;
            return Task.FromResult(user);
        }
    }

    public class FirebaseUser
    {
        public string UserId { get; } = Guid.NewGuid().ToString("N").Substring(0, 28);
    }

    public class Credential
    {
        internal Credential(string idToken) { IdToken = idToken; }

        internal string IdToken { get; }
    }

    public static class GoogleAuthProvider
    {
        /// <summary>
        /// accessToken is not read here.
        /// </summary>
        public static Credential GetCredential(string idToken, string accessToken) => new Credential(idToken);
    }
}
