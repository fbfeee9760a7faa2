// Stand-in for Firebase (Firebase, Firebase.Analytics): dependencies are always available; analytics events are printed and kept for the host.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available
    }

    public sealed class FirebaseApp
    {
        private FirebaseApp()
        {
        }

        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventAppOpen = "app_open";

        // Callers may come from a task continuation, off the main thread.
        private static readonly object gate = new object();
        private static readonly List<string> loggedEvents = new List<string>();
        private static bool collectionEnabled = true;

        static FirebaseAnalytics()
        {
            Engine.Resetting += () =>
            {
                lock (gate)
                {
                    loggedEvents.Clear();
                    collectionEnabled = true;
                }
            };
        }

        // HOST: the names of the events logged so far, in order.
        public static IReadOnlyList<string> LoggedEvents
        {
            get { lock (gate) return loggedEvents.ToArray(); }
        }

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            lock (gate) collectionEnabled = enabled;
        }

        // Sessions are the server's business; nothing here counts them.
        public static void SetMinimumSessionDuration(TimeSpan timeSpan)
        {
        }

        public static void SetSessionTimeoutDuration(TimeSpan timeSpan)
        {
        }

        // With collection off, events are not recorded.
        public static void LogEvent(string name)
        {
            lock (gate)
            {
                if (!collectionEnabled) return;
                loggedEvents.Add(name);
            }
            Console.WriteLine("[analytics] " + name);
        }
    }
}
