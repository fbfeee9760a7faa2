/*
 * Drives a loaded game scene through its service layer: the game-over and second-chance screens,
 * the ad manager's load order and fallback between networks, remove-ads, Firebase event logging,
 * sound volume and the wait before the video button returns. Each test starts from Load() or a
 * freshly built scene. It acts through Tap, Press and Run, then checks scene state along with the
 * Log lists on MobileAds and Advertisement and the LoggedEvents list on FirebaseAnalytics.
 * Recorder serves as both the video-ads listener and the screen listener, so the order of calls
 * can be asserted as a list of strings. Ads and Firebase only respond as expected after WaitForAds
 * or WaitFor has let their setup finish.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Firebase.Analytics;
using GoogleMobileAds.Api;
using Script;
using Script.Customize;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ServiceTests : GameTest
    {
        /// <summary>
        /// The shared AdServer fixture goes to GameTest, and the no-AdMob test later reads its
        /// EndPoint through Server.
        /// </summary>
        public ServiceTests(AdServer server) : base(server) { }

        /// <summary>
        /// Implements both listener interfaces and turns each callback into a short string in
        /// Calls. For example, a failed show followed by a rewarded one yields exactly "failed",
        /// "completed True".
        /// </summary>
        class Recorder : MyLibs.IOVideoManageAdsGame, IFrameListener
        {
            public readonly List<string> Calls = new List<string>();
            public void OnShowVideoCompleted(bool isReward) => Calls.Add("completed " + isReward);
            public void OnShowVideoFailed() => Calls.Add("failed");
            public void OnShown(IFrame frame) => Calls.Add("shown");
            public void OnDismissed(IFrame frame) => Calls.Add("dismissed");
            public void OnPaused(IFrame frame) => Calls.Add("paused");
            public void OnResumed(IFrame frame) => Calls.Add("resumed");
        }

        /// <summary>
        /// Prefix for children of the game-over panel, joined with a child name such as Score.
        /// </summary>
        const string Over = "Canvas/GameOver/";

        /// <summary>
        /// Loads the scene, starts a round from the tap-mode button and waits for the ad networks
        /// to load. It then shows the game-over panel directly with score 12 and best 40, leaving
        /// the round's ball and basket active in their pools.
        /// </summary>
        void GameOverAfterARound()
        {
            Load();
            Tap("Canvas/MenuPanel/TapMode");
            WaitForAds();
            Get<GameOver>("Canvas/GameOver").Show(new GameOver.Data { score = "12", bestScore = "40" }, false);
        }

        /// <summary>
        /// Calls the button's click handler directly with a null event, unlike Tap. The first test
        /// uses it while the show animation is still running.
        /// </summary>
        void Press(string path) => Get<Button>(path).OnPointerClick(null);

        /// <summary>
        /// Gathers the active objects from every option of the named pool, so a following Single()
        /// asserts that exactly one instance is live.
        /// </summary>
        static List<GameObject> Spawned(string pool) => ObjectPoolManager.instance._Pool[pool]._PoolOptions.SelectMany(o => o.active).ToList();

        /// <summary>
        /// Sends Console.Out to a StringWriter while the action runs and returns what was written.
        /// The finally block restores the previous writer even if the action throws, so later
        /// output is not lost.
        /// </summary>
        static string Printed(Action action)
        {
            var writer = new StringWriter();
            var console = Console.Out;
            Console.SetOut(writer);
            try { action(); }
            finally { Console.SetOut(console); }
            return writer.ToString();
        }

        /// <summary>
        /// Reads the private isReady flag by reflection. If the field is not found, GetField
        /// returns null and this throws instead of returning false.
        /// </summary>
        static bool FirebaseReady(MyFirebase firebase) =>
            (bool)typeof(MyFirebase).GetField("isReady", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(firebase);

        [Fact]
        public void GameOverShowsScoresAndBallAndReplayStartsARoundAfterItsShowAnimation()
        {
            GameOverAfterARound();
            var ball = Spawned("Ball").Single();
            var basket = Spawned("Basket").Single();
            Assert.Equal("12", TextOf(Over + "Score"));
            Assert.Equal("40", TextOf(Over + "BestScore"));
            Assert.Same(ConfigCurrentBallData.Instance.listCurrentBallData[Database.instance.indexCurrentBallActive].sprite, Get<Image>(Over + "Ball").sprite);
            // At 0.1 s the show animation is still running, so the three presses below must leave
            // the panel, the ball and the star count unchanged.
            Run(0.1f);
            Press(Over + "Replay");
            Press(Over + "Home");
            Press(Over + "WatchVideo");
            Assert.True(Active("Canvas/GameOver"));
            Assert.False(Active("Canvas/MenuPanel"));
            Assert.Same(ball, Spawned("Ball").Single());
            Assert.Equal(0, GameController.instance.Star);
            // After 0.6 s in total the buttons respond: Replay hides the panel and spawns a new
            // ball and basket rather than keeping the old ones.
            Run(0.5f);
            Tap(Over + "Replay");
            Assert.False(Active("Canvas/GameOver"));
            Assert.NotSame(ball, Spawned("Ball").Single());
            Assert.NotSame(basket, Spawned("Basket").Single());
        }

        [Fact]
        public void BonusVideoAddsItsStarsOnceHidesTheButtonAndStartsTheWait()
        {
            GameOverAfterARound();
            // Waiting 0.6 s lets the show animation finish before the video button is tapped.
            Run(0.6f);
            Assert.True(Get<Image>(Over + "WatchVideo").enabled);
            Tap(Over + "WatchVideo");
            Run(0.1f);
            // Star starts at 0, so after the reward both Star and the top-banner text equal
            // STAR_VIDEO_REWARDED exactly; a reward of 5, for instance, shows "5".
            int stars = GameConfig.Instance.STAR_VIDEO_REWARDED;
            Assert.Equal(stars, GameController.instance.Star);
            Assert.Equal(stars.ToString(), TextOf("Canvas/TopBanner/StarIngame"));
            // Single proves that one tap showed the rewarded video once.
            Assert.Single(MobileAds.Log, l => l.StartsWith("RewardBasedVideo shown"));
            Assert.False(Get<Image>(Over + "WatchVideo").enabled);
            Assert.False(Active(Over + "WatchVideo/Label"));
            // Showing the panel again keeps the button disabled because the wait started by the
            // reward is still running.
            WaitForAds();
            Get<GameOver>("Canvas/GameOver").Show(new GameOver.Data { score = "3", bestScore = "40" }, false);
            Assert.False(Get<Image>(Over + "WatchVideo").enabled);
        }

        [Fact]
        public void GameOverRatesAsksLeaderboardSignInAndGoesHome()
        {
            GameOverAfterARound();
            Run(0.6f);
            Tap(Over + "Rate");
            // Rate opens the store page built from the scene identifier.
            Assert.Equal("https://play.google.com/store/apps/details?id=" + Example.Scene.Identifier, Application.lastOpenedURL);
            Tap(Over + "Leaderboard");
            // Leaderboard sign-in fails here, and the failure text reaches the on-screen log.
            Assert.Contains("Sign-in failed", TextOf("Canvas/Log/Text"));
            Tap(Over + "Home");
            Assert.False(Active("Canvas/GameOver"));
            Assert.True(Active("Canvas/MenuPanel"));
            // Home brings back the menu music that the mode tap had stopped.
            Assert.True(Get<AudioSource>("SoundManager/Music").isPlaying);
        }

        [Fact]
        public void SecondChanceFadesInPlaysItsAnimationThenCallsBackAndCloses()
        {
            Load();
            const string path = "Canvas/SecondChance";
            var image = Get<Image>(path);
            int calls = 0;
            // The callback only counts its runs, so the assertions below can pin down when it
            // fires.
            Get<SecondChangePopUp>(path).ShowSecondChance(null, false, () => calls++);
            Assert.True(Active(path));
            // The image starts fully transparent and reaches alpha 1 somewhere between 0.25 s and
            // 0.55 s.
            Assert.Equal(0f, image.color.a);
            Run(0.25f);
            Assert.InRange(image.color.a, 0.1f, 0.99f);
            Run(0.3f);
            Assert.Equal(1f, image.color.a);
            Assert.Equal("second_chance", Get<SkeletonGraphic>(path).AnimationState.GetCurrent(0)?.ToString());
            // At 1.4 s in total the callback has not run. By 1.6 s it has run once and the popup
            // is hidden.
            Run(0.85f);
            Assert.Equal(0, calls);
            Assert.True(Active(path));
            Run(0.2f);
            Assert.Equal(1, calls);
            Assert.False(Active(path));
        }

        [Fact]
        public void AdsLoadInConfigOrderAndShowToTheirListeners()
        {
            Load();
            var ads = ManageAdsGame.instance;
            var listener = new Recorder();
            ads.SetVideoManageAdsGame(listener);
            // Before loading finishes, ShowVideo reports failure to the listener immediately.
            ads.ShowVideo();
            Assert.Equal(new[] { "failed" }, listener.Calls);
            WaitForAds();
            // AdMob initializes, then loads the banner, the interstitial and the rewarded video in
            // that order, with no Unity Ads call while AdMob is working.
            Assert.Equal(new[] { "Initialize admob-app-id", "Banner(Banner, Bottom) loaded admob-banner-test",
                "Interstitial loaded admob-interstitial-test", "RewardBasedVideo loaded admob-video-test" }, MobileAds.Log);
            Assert.Empty(Advertisement.Log);
            ads.ShowVideo();
            Assert.Equal(new[] { "failed", "completed True" }, listener.Calls);
            int closed = 0;
            // Each interstitial call shows the ad and runs its close callback before returning, so
            // two calls give closed = 2 and two shown entries.
            ads.ShowInterstitial(() => closed++);
            ads.ShowInterstitial(() => closed++);
            Assert.Equal(2, closed);
            Assert.Equal(2, MobileAds.Log.Count(l => l == "Interstitial shown admob-interstitial-test"));
            // Instantiating a second ManageAdsGame must leave the existing instance in place.
            UnityEngine.Object.Instantiate(S.Object("ManageAdsGame"));
            Assert.Same(ads, ManageAdsGame.instance);
        }

        [Fact]
        public void AConfigWithoutAdMobSetsUpUnityAndWhatCantShowCallsBack()
        {
            // Builds a fresh scene against the fixture endpoint instead of calling Load, so the
            // identifier and Unity game id are changed before the root is activated.
            S = Example.Scene.Build(Server.EndPoint);
            Application.identifier = Example.Scene.Identifier + ".noadmob";
            var ads = S.Get<ManageAdsGame>("ManageAdsGame");
            ads.UNITY_GAME_ID_ANDROID = "";
            S.Root.SetActive(true);
            var listener = new Recorder();
            ads.SetVideoManageAdsGame(listener);
            WaitFor(() => Advertisement.Log.Contains("Initialize  (test mode)"));
            Assert.Empty(MobileAds.Log);
            Assert.False(ads.IsVideoReady());
            ads.ShowVideo();
            int closed = 0;
            ads.ShowInterstitial(() => closed++);
            Assert.Equal(1, closed);
            // After waiting past timeOutLoadVideoUnity, the listener ends with two failures and
            // then one unrewarded completion from the skip.
            Run(ads.timeOutLoadVideoUnity + 0.5f);
            ads.ShowVideo();
            ads.UnityVideoSkiped();
            Assert.Equal(new[] { "failed", "failed", "completed False" }, listener.Calls);
        }

        [Fact]
        public void FailedLoadsFallBackToTheNextNetworkUntilNoneIsLeft()
        {
            Load();
            WaitForAds();
            var ads = ManageAdsGame.instance;
            var listener = new Recorder();
            ads.SetVideoManageAdsGame(listener);
            // An AdMob video load failure brings in Unity Ads, which initializes and then delivers
            // the next video with its reward.
            ads.AdMobVideoLoadFailed();
            Assert.Contains("Initialize unity-game-id (test mode)", Advertisement.Log);
            ads.ShowVideo();
            Assert.Contains("Show rewardedVideo: Finished", Advertisement.Log);
            Assert.Equal(new[] { "completed True" }, listener.Calls);
            // AdMob loaded its video twice: once at start and once more after the failure.
            Assert.Equal(2, MobileAds.Log.Count(l => l == "RewardBasedVideo loaded admob-video-test"));
            // With both networks failed nothing is ready, and ShowVideo reports failure.
            ads.AdMobVideoLoadFailed();
            ads.UnityVideoLoadFailed();
            Assert.False(ads.IsVideoReady());
            ads.ShowVideo();
            Assert.Equal(new[] { "completed True", "failed" }, listener.Calls);
            // After an interstitial load failure, the call still runs its close callback once
            // without showing anything.
            ads.AdMobOnAdFailedToLoadInterstitial();
            int closed = 0;
            ads.ShowInterstitial(() => closed++);
            Assert.Equal(1, closed);
            Assert.DoesNotContain(MobileAds.Log, l => l.StartsWith("Interstitial shown"));
        }

        [Fact]
        public void RemoveAdsDropsTheBannerAndSkipsInterstitials()
        {
            Load();
            WaitForAds();
            var ads = ManageAdsGame.instance;
            // Remove-ads destroys the loaded banner. Afterwards interstitials call back without
            // showing, and LoadBanner adds no second loaded entry.
            ads.RemoveAds(true);
            Assert.Contains("Banner destroyed admob-banner-test", MobileAds.Log);
            int closed = 0;
            ads.ShowInterstitial(() => closed++);
            ads.LoadBanner();
            Assert.Equal(1, closed);
            Assert.DoesNotContain(MobileAds.Log, l => l.StartsWith("Interstitial shown"));
            Assert.Single(MobileAds.Log, l => l.StartsWith("Banner(Banner, Bottom) loaded"));
        }

        [Fact]
        public void ModeTapsAreLoggedAfterTheDependencyCheck()
        {
            Load();
            // An event counts only after the private ready flag is set. After Restart,
            // LoggedEvents again holds only the new tap's event.
            WaitFor(() => FirebaseReady(MyFirebase.instance));
            Tap("Canvas/MenuPanel/TapMode");
            Assert.Equal(new[] { MyFirebase.START_TAB_MODE }, FirebaseAnalytics.LoggedEvents);
            Restart();
            WaitFor(() => FirebaseReady(MyFirebase.instance));
            Tap("Canvas/MenuPanel/DragMode");
            Assert.Equal(new[] { MyFirebase.START_DRAG_MODE }, FirebaseAnalytics.LoggedEvents);
        }

        [Fact]
        public void EventsBeforeTheDependencyCheckAreDropped()
        {
            Load();
            // A new component that logs before its dependency check finishes has the event
            // dropped, not queued. Only the call made after ready appears.
            var firebase = S.Object("Services").AddComponent<MyFirebase>();
            firebase.SendLogEvent(MyFirebase.START_TAB_MODE);
            Assert.Empty(FirebaseAnalytics.LoggedEvents);
            WaitFor(() => FirebaseReady(firebase));
            firebase.SendLogEvent(MyFirebase.START_TAB_MODE);
            Assert.Equal(new[] { MyFirebase.START_TAB_MODE }, FirebaseAnalytics.LoggedEvents);
        }

        [Fact]
        public void MenuMusicPlaysUntilAModeTapAndEffectsPlayTheirClips()
        {
            Load();
            var music = Get<AudioSource>("SoundManager/Music");
            var effects = Get<AudioSource>("SoundManager/Effect");
            Assert.True(music.isPlaying);
            // Clearing played isolates the two effect calls, which must record ball_Floor then
            // time_out in order.
            effects.played.Clear();
            SoundManager.instance.Play_Ball_Floor();
            SoundManager.instance.Play_Time_Out();
            Assert.Equal(new[] { "ball_Floor", "time_out" }, effects.played);
            Tap("Canvas/MenuPanel/TapMode");
            Assert.False(music.isPlaying);
        }

        [Fact]
        public void VolumeButtonCyclesDownToSilenceAndBackToFull()
        {
            Load();
            const string button = "Canvas/MenuPanel/BottomBanner/Sound";
            var effects = Get<AudioSource>("SoundManager/Effect");
            // Each tap of Sound lowers the printed multiplier from 1 to 0.67 to 0.33, and the
            // third tap stores 0 under KEY_SOUND_VOLUME.
            Assert.Contains("ev_Coin x1", Printed(SoundManager.instance.Play_Ev_Coin));
            Tap(button);
            Assert.Contains("ev_Coin x0.67", Printed(SoundManager.instance.Play_Ev_Coin));
            Tap(button);
            Assert.Contains("ev_Coin x0.33", Printed(SoundManager.instance.Play_Ev_Coin));
            Tap(button);
            Assert.Equal(0f, PlayerPrefs.GetFloat("KEY_SOUND_VOLUME"));
            // Silence survives a restart: the music stays off and effects are not played at all.
            // One more tap wraps the stored value to 3, which is full volume again.
            Restart();
            effects = Get<AudioSource>("SoundManager/Effect");
            Assert.False(Get<AudioSource>("SoundManager/Music").isPlaying);
            SoundManager.instance.Play_Ev_Coin();
            Assert.DoesNotContain("ev_Coin", effects.played);
            Tap(button);
            Assert.Equal(3f, PlayerPrefs.GetFloat("KEY_SOUND_VOLUME"));
            Assert.Contains("ev_Coin x1", Printed(SoundManager.instance.Play_Ev_Coin));
        }

        [Fact]
        public void VideoButtonWaitsTimeToShowVideoAdsAfterAVideo()
        {
            Load();
            var wait = TimeVideoAds.instance;
            Assert.True(wait.IsShowButtonWatchVideo());
            // StartTimeVideo hides the button for TimeToShowVideoAds seconds. Writing a start time
            // 2 s further back than that into KEY_TIME_VIDEO, as DateTime.ToBinary text, brings
            // the button back without waiting.
            wait.StartTimeVideo();
            Assert.False(wait.IsShowButtonWatchVideo());
            PlayerPrefs.SetString("KEY_TIME_VIDEO", DateTime.Now.AddSeconds(-GameConfig.Instance.TimeToShowVideoAds - 2).ToBinary().ToString());
            Assert.True(wait.IsShowButtonWatchVideo());
        }

        [Fact]
        public void ScreenShowPauseResumeAndDismissToggleItAndTellTheListener()
        {
            Load();
            const string path = "Canvas/SecondChance";
            var screen = Get<SecondChangePopUp>(path);
            var listener = new Recorder();
            screen.Listener = listener;
            screen.Show(null, false);
            Assert.True(Active(path));
            // With false, each call switches the popup's active state at once.
            screen.Pause(false);
            Assert.False(Active(path));
            screen.Resume(false);
            Assert.True(Active(path));
            // A second Resume while already shown adds no listener call, so exactly four entries
            // follow.
            screen.Resume(false);
            screen.Dismiss(false);
            Assert.False(Active(path));
            Assert.Equal(new[] { "shown", "paused", "resumed", "dismissed" }, listener.Calls);
            // Resume on a dismissed screen reactivates it and reports resumed. With true the
            // active state still changes on the call itself, and these later entries start at
            // index 4.
            screen.Resume(true);
            Assert.True(Active(path));
            Run(0.5f);
            screen.Pause(true);
            Assert.False(Active(path));
            screen.Show(null, true);
            Assert.True(Active(path));
            Run(0.5f);
            screen.Dismiss(true);
            Assert.False(Active(path));
            Assert.Equal(new[] { "resumed", "paused", "shown", "dismissed" }, listener.Calls.GetRange(4, 4));
        }
    }
}
