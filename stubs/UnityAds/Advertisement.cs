// Stand-in for Unity Ads (UnityEngine.Advertisements): a plain ad service, ready once initialized with a game id; every shown ad finishes.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static readonly List<string> log = new List<string>();
        private static string gameId;

        static Advertisement()
        {
            Engine.Resetting += () =>
            {
                log.Clear();
                gameId = null;
            };
        }

        public static bool isSupported
        {
            get { return true; }
        }

        // HOST: what the ad service was asked to do, in order (also printed).
        public static IReadOnlyList<string> Log
        {
            get { return log.ToArray(); }
        }

        public static void Initialize(string gameId, bool testMode)
        {
            Advertisement.gameId = gameId;
            Record("Initialize " + gameId + (testMode ? " (test mode)" : ""));
        }

        public static bool IsReady(string placementId)
        {
            // Any placement is ready once a game id is set; Unity Ads tracks readiness per
            // placement.
            return !string.IsNullOrEmpty(gameId);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
            Record("Show " + placementId + ": " + result);
            // Calls back inside Show; Unity Ads calls back once the ad closes.
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }

        private static void Record(string line)
        {
            log.Add(line);
            Console.WriteLine("[unityads] " + line);
        }
    }
}
