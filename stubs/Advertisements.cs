// Stand-in for Unity Ads (UnityEngine.Advertisements): supported, ready once initialised; Show prints the
// video and calls back Finished, as if the player watched it to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public bool pause;
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static string _gameId;
        public static bool isSupported => true;
        public static bool allowPrecache;

        public static void Initialize(string appId, bool testMode)
        {
            _gameId = appId;
            Engine.Print(null, "[unity ads] initialised " + appId);
        }

        public static bool isReady() => _gameId != null;

        public static void Show(string zoneId, ShowOptions options)
        {
            Engine.Print(null, "[unity ads] video shown" + (options.pause ? ", game paused meanwhile" : ""));
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
