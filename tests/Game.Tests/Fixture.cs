using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine is static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // The ad-config server stand-in (stubs/adserver), started once on a free loopback port.
    public sealed class AdServer : IDisposable
    {
        public readonly string EndPoint;
        readonly Process process;

        public AdServer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs", "adserver"))) dir = dir.Parent;
            process = Process.Start(new ProcessStartInfo("python3", $"-m http.server {port} --bind 127.0.0.1 --directory \"{Path.Combine(dir.FullName, "stubs", "adserver")}\"")
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            for (int i = 0; i < 200; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) break; }
                catch (SocketException) { Thread.Sleep(50); }
            }
            EndPoint = $"http://127.0.0.1:{port}/";
        }

        public void Dispose() => process.Kill();
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<AdServer> { }

    // Each test: a fresh engine, the game's statics as at start-up, its own PlayerPrefs file; Load() plays the start's scene.
    [Collection("game")]
    public abstract class GameTest : IDisposable
    {
        static Dictionary<FieldInfo, object> statics;
        protected readonly AdServer Server;
        protected Scene S;

        protected GameTest(AdServer server)
        {
            Server = server;
            Engine.Reset();
            if (statics == null)
            {
                statics = new Dictionary<FieldInfo, object>();
                foreach (var type in typeof(Main).Assembly.GetTypes())
                    foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!f.IsLiteral && !f.IsInitOnly && !type.ContainsGenericParameters) statics[f] = f.GetValue(null);
            }
            foreach (var s in statics) s.Key.SetValue(null, s.Value);
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid() + ".json");
        }

        // Starts the game as a player would: the scene is loaded and one frame runs.
        protected void Load()
        {
            S = Scene.Build(Server.EndPoint);
            S.Root.SetActive(true);
            Engine.Step();
        }

        // Quits and starts the game again on the same saved state.
        protected void Restart()
        {
            PlayerPrefs.Save();
            string prefs = PlayerPrefs.FilePath;
            Engine.Reset();
            foreach (var s in statics) s.Key.SetValue(null, s.Value);
            PlayerPrefs.FilePath = prefs;
            Load();
        }

        protected static void Run(float seconds) => Engine.Run(seconds);

        // Frames at the phone's pace until the condition holds (network answers arrive on other threads).
        protected static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 1000 && !condition(); i++)
            {
                Engine.Step();
                Thread.Sleep(5);
            }
            Assert.True(condition(), "timed out");
        }

        // Waits for the ad config and the first loads.
        protected static void WaitForAds() => WaitFor(() => ManageAdsGame.instance.IsVideoReady());

        protected T Get<T>(string path) => S.Get<T>(path);
        protected string TextOf(string path) => S.Get<Text>(path).text;
        protected bool Active(string path) => S.Object(path).activeInHierarchy;

        // A tap on an active button, then half a second of frames, as the start does.
        protected void Tap(string path)
        {
            var button = S.Get<Button>(path);
            Assert.True(button.gameObject.activeInHierarchy, path + " is not on screen");
            button.OnPointerClick(null);
            Run(0.5f);
        }

        // No callback may have thrown during the test.
        public void Dispose()
        {
            var errors = new List<Exception>(Engine.Exceptions);
            Engine.Reset();
            Assert.Empty(errors);
        }
    }
}
