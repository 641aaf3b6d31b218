// Stand-in for Unity Ads' UnityEngine.Advertisements (no network: ready once initialized, every shown ad finishes at once).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode = false) { isInitialized = true; }

        public static bool IsReady() { return isInitialized; }

        /// <summary>
        /// Placement ids are ignored here and in Show; Unity Ads reports readiness and shows ads
        /// per placement.
        /// </summary>
        public static bool IsReady(string placementId) { return isInitialized; }

        public static void Show() { Show(null, null); }

        public static void Show(string placementId, ShowOptions options = null)
        {
            options?.resultCallback?.Invoke(isInitialized ? ShowResult.Finished : ShowResult.Failed);
        }

        internal static void ResetState() { isInitialized = false; }
    }
}
