// Stand-in for Google Play Games' GooglePlayGames.BasicApi client configuration (what sign-in should request).
namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public bool IsRequestingIdToken { get; private set; }

        public class Builder
        {
            readonly PlayGamesClientConfiguration config = new PlayGamesClientConfiguration();

            /// <summary>
            /// Ignored here, unlike the plugin, which asks sign-in for the email.
            /// </summary>
            public Builder RequestEmail() { return this; }
            public Builder RequestIdToken() { config.IsRequestingIdToken = true; return this; }
            public Builder RequestServerAuthCode(bool forceRefresh) { return this; }
            public PlayGamesClientConfiguration Build() { return config; }
        }
    }
}
