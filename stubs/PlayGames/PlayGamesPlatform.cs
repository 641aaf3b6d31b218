// Stand-in for Google Play Games' PlayGamesPlatform (no Google account: a local player signs in; its picture is a blank PNG file).
using System;
using System.IO;
using GooglePlayGames.BasicApi;
using StbImageWriteSharp;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static string idToken;
        readonly PlayGamesClientConfiguration config;
        bool authenticated;

        PlayGamesPlatform(PlayGamesClientConfiguration config) { this.config = config; }

        public static PlayGamesPlatform Instance { get; private set; }
        public static bool DebugLogEnabled { get; set; }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { Instance = new PlayGamesPlatform(configuration); }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }

        public bool IsAuthenticated() { return authenticated; }

        /// <summary>
        /// A fixed name here, not the signed-in account's.
        /// </summary>
        public string GetUserDisplayName() { return authenticated ? "Player" : ""; }

        public string GetIdToken()
        {
            if (!authenticated || !config.IsRequestingIdToken) return null;
            // A random hex string kept until ResetState, not a signed ID token like the plugin's.
            return idToken ??= Guid.NewGuid().ToString("N");
        }

        public string GetUserImageUrl()
        {
            if (!authenticated) return null;
            string path = Path.Combine(Application.persistentDataPath, "PlayGamesUserImage.png");
            byte[] white = new byte[64 * 64 * 4];
            Array.Fill(white, (byte)255);
            using (var file = File.Create(path))
                new ImageWriter().WritePng(white, 64, 64, ColorComponents.RedGreenBlueAlpha, file);
            return new Uri(Path.GetFullPath(path)).AbsoluteUri;
        }

        internal static void ResetState()
        {
            Instance = null;
            DebugLogEnabled = false;
            idToken = null;
        }
    }
}
