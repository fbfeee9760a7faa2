/*
 * Drives the menu screens through taps: the customize tabs and ball lists, the unlock popups for
 * star, mission and video balls, the challenge rows and the free gift. Saved state goes into
 * PlayerPrefs before Load so the game reads it on start. Results are checked in on-screen texts,
 * lock overlays, the star count and the JSON written back to PlayerPrefs. AgeKey backdates a
 * stored time so that waits of a day or ten minutes can be tested at once, and Restart reloads on
 * the same prefs. Tests that watch videos first wait for the ad server's config.
 */
using System;
using Script.Customize;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ScreenTests : GameTest
    {
        public ScreenTests(AdServer server) : base(server) { }

        /// <summary>
        /// Path prefixes for the ball lists and for the free-gift button, each used by several
        /// tests.
        /// </summary>
        const string Tab = "Canvas/HUD/Customize/TabBall/", Gift = "Canvas/MenuPanel/BottomBanner/FreeGift";

        /// <summary>
        /// Item is the i-th child of a ball list; Locked reads whether its Lock overlay is shown.
        /// </summary>
        Transform Item(string list, int i) => S.Object(Tab + list).transform.GetChild(i);
        bool Locked(string list, int i) => Item(list, i).Find("Lock").gameObject.activeSelf;

        /// <summary>
        /// List items are clicked directly, without Tap's on-screen check, then given half a second
        /// to answer.
        /// </summary>
        void TapItem(string list, int i)
        {
            Item(list, i).GetComponent<Button>().OnPointerClick(null);
            Run(0.5f);
        }

        /// <summary>
        /// Stars are saved before Load so the customize screen opens with that count.
        /// </summary>
        void OpenCustomize(int stars)
        {
            PlayerPrefs.SetInt("STAR", stars);
            Load();
            Tap("Canvas/MenuPanel/BottomBanner/Customize");
        }

        /// <summary>
        /// Stores the time seconds ago as DateTime.ToBinary text, the form the game reads back;
        /// 3600 makes a start an hour old.
        /// </summary>
        static void AgeKey(string key, double seconds) =>
            PlayerPrefs.SetString(key, DateTime.Now.AddSeconds(-seconds).ToBinary().ToString());

        [Fact]
        public void StarBallIsChosenSavedAndChosenAgainClosesTheScreen()
        {
            // The current ball is set elsewhere so that star ball 0 is not already chosen.
            PlayerPrefs.SetInt("KEY_INDEX_CURRENT_BALL", 24);
            OpenCustomize(0);
            Assert.Equal(15, S.Object(Tab + "StarBalls").transform.childCount);
            // Tapping a ball saves its index as current and greys the previous one with
            // bg_ball_off; tapping the current ball again closes the screen.
            TapItem("StarBalls", 0);
            Assert.Equal(0, PlayerPrefs.GetInt("KEY_INDEX_CURRENT_BALL"));
            TapItem("StarBalls", 1);
            Assert.Equal(1, PlayerPrefs.GetInt("KEY_INDEX_CURRENT_BALL"));
            Assert.Equal("bg_ball_off", Item("StarBalls", 0).GetComponent<Image>().sprite.name);
            Assert.True(Active("Canvas/HUD/Customize"));
            TapItem("StarBalls", 1);
            Assert.False(Active("Canvas/HUD/Customize"));
        }

        [Fact]
        public void LockedStarBallIsBoughtOnlyWithEnoughStars()
        {
            // With 100 stars, ball 4 at 150 costs too much and opens the shop with the stars
            // untouched, while ball 3 at 100 is bought, bringing the stars down to 0.
            OpenCustomize(100);
            Assert.Equal("150", Item("StarBalls", 4).Find("Text").GetComponent<Text>().text);
            TapItem("StarBalls", 4);
            Assert.True(Active("Canvas/HUD/Shop"));
            Assert.Equal(100, GameController.instance.Star);
            Tap("Canvas/HUD/Shop/Close");
            TapItem("StarBalls", 3);
            Assert.Equal(0, GameController.instance.Star);
            Assert.Equal("0", TextOf("Canvas/HUD/Customize/Star"));
            // The purchase is saved as JSON, but the lock stays until the unlock-success popup is
            // closed.
            Assert.Contains("{\"isOpen\":true,\"priceStar\":100}", PlayerPrefs.GetString("KEY_STAR_BALL"));
            Assert.True(Locked("StarBalls", 3));
            Tap("Canvas/HUD/PopupUnlockSuccess/Close");
            Assert.False(Locked("StarBalls", 3));
        }

        [Fact]
        public void LockedMissionBallShowsItsMissionAndIsBoughtForItsPrice()
        {
            PlayerPrefs.SetInt("KEY_INDEX_CURRENT_BALL", 24);
            OpenCustomize(300);
            // A mission ball's text is its progress toward its goal, here 0 of 500.
            Assert.Equal("0/500", Item("MissionBalls", 3).Find("Text").GetComponent<Text>().text);
            TapItem("MissionBalls", 0);
            Assert.Equal("Unlock with stars", TextOf("Canvas/HUD/PopupUnlockMission/Message"));
            Assert.Equal("300", TextOf("Canvas/HUD/PopupUnlockMission/Price"));
            // 300 stars is exactly the price: buying spends them all, closes the popup, and
            // unlocks and saves the ball.
            Tap("Canvas/HUD/PopupUnlockMission/Buy");
            Assert.Equal(0, GameController.instance.Star);
            Assert.False(Active("Canvas/HUD/PopupUnlockMission"));
            Assert.False(Locked("MissionBalls", 0));
            Assert.StartsWith("{\"listMissionBallData\":[{\"isOpen\":true", PlayerPrefs.GetString("KEY_MISSION_BALL"));
            TapItem("MissionBalls", 0);
            // Mission ball 0 has index 15, just after the 15 star balls at 0 to 14.
            Assert.Equal(15, PlayerPrefs.GetInt("KEY_INDEX_CURRENT_BALL"));
        }

        [Fact]
        public void MissionBallWithTooFewStarsStaysLockedAndOpensTheShop()
        {
            // One star short of the 300 price: Buy opens the shop, and the stars, the lock and the
            // saved data stay as they were.
            OpenCustomize(299);
            TapItem("MissionBalls", 0);
            Tap("Canvas/HUD/PopupUnlockMission/Buy");
            Assert.True(Active("Canvas/HUD/Shop"));
            Assert.Equal(299, GameController.instance.Star);
            Assert.True(Locked("MissionBalls", 0));
            Assert.False(Database.instance.listMissionBallData[0].isOpen);
        }

        [Fact]
        public void VideoBallOpensAfterItsTargetOfRewardedVideos()
        {
            // Index 25 keeps video ball 0, which is index 24, from being current.
            PlayerPrefs.SetInt("KEY_INDEX_CURRENT_BALL", 25);
            OpenCustomize(0);
            // Each watch waits until a video is ready, since the ad config comes from the AdServer
            // fixture.
            WaitForAds();
            TapItem("VideoBalls", 0);
            Assert.Equal("0/2", TextOf("Canvas/HUD/PopupUnlockVideo/Process"));
            // Each finished video adds one toward the 2 needed; the second unlocks the ball,
            // closes the popup and saves currentVideo 2.
            Tap("Canvas/HUD/PopupUnlockVideo/Watch");
            Assert.Equal("1/2", TextOf("Canvas/HUD/PopupUnlockVideo/Process"));
            Assert.True(Locked("VideoBalls", 0));
            WaitForAds();
            Tap("Canvas/HUD/PopupUnlockVideo/Watch");
            Assert.False(Active("Canvas/HUD/PopupUnlockVideo"));
            Assert.False(Locked("VideoBalls", 0));
            Assert.StartsWith("{\"listVideoBallData\":[{\"isOpen\":true,\"currentVideo\":2", PlayerPrefs.GetString("KEY_VIDEO_BALL"));
            TapItem("VideoBalls", 0);
            Assert.Equal(24, PlayerPrefs.GetInt("KEY_INDEX_CURRENT_BALL"));
        }

        [Fact]
        public void TabsSlideAndThemeItemsAnswerATap()
        {
            OpenCustomize(0);
            // Switching to themes slides the ball tab out to -1080 and hides it; a theme item
            // tapped then is scaled above 1.05 after 0.1 seconds.
            Tap("Canvas/HUD/Customize/TabThemeButton");
            Assert.False(Active("Canvas/HUD/Customize/TabBall"));
            Assert.Equal(-1080f, S.Object("Canvas/HUD/Customize/TabBall").transform.localPosition.x, 1);
            var themes = S.Object("Canvas/HUD/Customize/TabTheme/Themes").transform;
            Assert.Equal(6, themes.childCount);
            themes.GetChild(0).GetComponent<Button>().OnPointerClick(null);
            Run(0.1f);
            Assert.True(themes.GetChild(0).localScale.x > 1.05f);
            // Switching back slides the theme tab out to 1080 and marks the ball tab button with
            // tab_on.
            Tap("Canvas/HUD/Customize/TabBallButton");
            Assert.True(Active("Canvas/HUD/Customize/TabBall"));
            Assert.False(Active("Canvas/HUD/Customize/TabTheme"));
            Assert.Equal(1080f, S.Object("Canvas/HUD/Customize/TabTheme").transform.localPosition.x, 1);
            Assert.Equal("tab_on", Get<Image>("Canvas/HUD/Customize/TabBallButton").sprite.name);
            // Tapping themes and then, 0.1 seconds later, balls again must still leave the ball
            // tab shown at x 0, so a slide cut short is undone.
            Get<Button>("Canvas/HUD/Customize/TabThemeButton").OnPointerClick(null);
            Run(0.1f);
            Tap("Canvas/HUD/Customize/TabBallButton");
            Assert.True(Active("Canvas/HUD/Customize/TabBall"));
            Assert.Equal(0f, S.Object("Canvas/HUD/Customize/TabBall").transform.localPosition.x, 1);
        }

        [Fact]
        public void ChallengeRowsShowProgressAndAFinishedOneIsRefreshedByVideo()
        {
            const string Rows = "Canvas/HUD/Challenges/";
            Load();
            WaitForAds();
            Tap("Canvas/MenuPanel/BottomBanner/Challenges");
            // Row1 shows itemChallengesDatas[1]: 0 of 3, 10 stars and no Refresh button; tapping
            // an unfinished row explains its goal.
            Assert.Equal("0/3", TextOf(Rows + "Row1/Progress"));
            Assert.Equal("10", TextOf(Rows + "Row1/Star"));
            Assert.False(Active(Rows + "Row1/Refresh"));
            Tap(Rows + "Row1");
            Assert.Equal("Reach the score", TextOf("Canvas/HUD/PopupMessageChallenge/Message"));
            Tap("Canvas/HUD/PopupMessageChallenge/Close");
            Tap(Rows + "Close");
            // Progress is written straight into Database; reopening the screen redraws the rows
            // from it, now 3/3, with star texts of 30 and 20.
            Database.instance.itemChallengesDatas[1].currentProcess = 3;
            Database.instance.itemChallengesDatas[2].currentProcess = 1;
            Tap("Canvas/MenuPanel/BottomBanner/Challenges");
            Assert.Equal("3/3", TextOf(Rows + "Row1/Progress"));
            Assert.Equal("30", TextOf(Rows + "Row1/Star"));
            Assert.Equal("20", TextOf(Rows + "Row2/Star"));
            // A finished row opens no message popup.
            Tap(Rows + "Row1");
            Assert.False(Active("Canvas/HUD/PopupMessageChallenge"));
            ManageAdsGame.instance.SetVideoManageAdsGame(Get<ItemChallenge>(Rows + "Row1"));
            // A video finish with false leaves the row finished; only the Refresh button resets it
            // to 0/3, hides itself and saves currentProcess 0 under KEY_CHALLENGES.
            ManageAdsGame.instance.AdMobVideoFinished(false);
            Assert.Equal("3/3", TextOf(Rows + "Row1/Progress"));
            Tap(Rows + "Row1/Refresh");
            Assert.Equal("0/3", TextOf(Rows + "Row1/Progress"));
            Assert.False(Active(Rows + "Row1/Refresh"));
            Assert.Equal(0, JsonUtility.FromJson<ArrayChallengesData>(PlayerPrefs.GetString("KEY_CHALLENGES")).itemChallengesDatas[1].currentProcess);
        }

        [Fact]
        public void DailyChallengeCountsDownAndComesBack()
        {
            PlayerPrefs.SetInt(ItemChallenge.KEY_CHALLENGE_DAILY_ACTIVE_COMPLETED, 1);
            // The daily challenge is saved as done and started a day less 2 seconds ago, so one
            // second is left when the screen opens.
            AgeKey(ItemChallenge.KEY_SAVE_TIME_START, 86400 - 2);
            Load();
            Tap("Canvas/MenuPanel/BottomBanner/Challenges");
            Assert.True(Active("Canvas/HUD/Challenges/Row0/RefreshIn"));
            Assert.Equal("00:00:01", TextOf("Canvas/HUD/Challenges/Row0/TimeDaily"));
            // Once the countdown ends, the RefreshIn label goes, the done flag is cleared and the
            // row shows the daily goal again.
            Run(3f);
            Assert.False(Active("Canvas/HUD/Challenges/Row0/RefreshIn"));
            Assert.Equal(0, PlayerPrefs.GetInt(ItemChallenge.KEY_CHALLENGE_DAILY_ACTIVE_COMPLETED));
            Tap("Canvas/HUD/Challenges/Row0");
            Assert.Equal("Score 20 points in 60 seconds, once a day", TextOf("Canvas/HUD/PopupMessageChallenge/Message"));
        }

        [Fact]
        public void DailyWaitIsTheConfiguredTimeLessTheElapsedAndExpiresOnOpening()
        {
            PlayerPrefs.SetInt(ItemChallenge.KEY_CHALLENGE_DAILY_ACTIVE_COMPLETED, 1);
            // An hour into a 24-hour wait leaves 23:00:00, shown as 22:59:59 because the clock has
            // moved on since AgeKey.
            AgeKey(ItemChallenge.KEY_SAVE_TIME_START, 3600);
            Load();
            Tap("Canvas/MenuPanel/BottomBanner/Challenges");
            Assert.Equal("22:59:59", TextOf("Canvas/HUD/Challenges/Row0/TimeDaily"));
            Tap("Canvas/HUD/Challenges/Close");
            // A full elapsed day is handled on opening: no Refresh or timer, the flag cleared and
            // the start time deleted.
            AgeKey(ItemChallenge.KEY_SAVE_TIME_START, 86400);
            Tap("Canvas/MenuPanel/BottomBanner/Challenges");
            Assert.False(Active("Canvas/HUD/Challenges/Row0/Refresh"));
            Assert.False(Get<Text>("Canvas/HUD/Challenges/Row0/TimeDaily").enabled);
            Assert.Equal(0, PlayerPrefs.GetInt(ItemChallenge.KEY_CHALLENGE_DAILY_ACTIVE_COMPLETED));
            Assert.False(PlayerPrefs.HasKey(ItemChallenge.KEY_SAVE_TIME_START));
        }

        [Fact]
        public void FreeGiftCountsDownThenClaimingAddsStarsAndRestartsTheWait()
        {
            Load();
            // The gift waits 600 seconds; 4.5 seconds in, the button is off and shows 00:09:58.
            Run(4.5f);
            Assert.False(Get<Button>(Gift).interactable);
            Assert.Equal("00:09:58", TextOf(Gift + "/Time"));
            // 700 seconds is past the wait, so after Restart the gift is available with its timer
            // hidden.
            AgeKey("FreeGift", 700);
            Restart();
            WaitForAds();
            Run(5f);
            Assert.True(Get<Button>(Gift).interactable);
            Assert.False(Active(Gift + "/Time"));
            // A finished video with the gift manager as its target gives no stars and leaves the
            // gift claimable.
            ManageAdsGame.instance.SetVideoManageAdsGame(FreeGiftManager.instance);
            ManageAdsGame.instance.AdMobVideoFinished(false);
            Assert.Equal(0, GameController.instance.Star);
            Assert.True(Get<Button>(Gift).interactable);
            // Claiming counts the 50 stars up, partway at 0.25 seconds and at 50 on screen and
            // saved by 0.75, with time scale back at 1 and the wait restarted at 00:10:00, which
            // holds over a Restart.
            Get<Button>(Gift).OnPointerClick(null);
            Run(0.25f);
            Assert.InRange(int.Parse(TextOf("Canvas/TopBanner/StarMenu")), 1, 49);
            Run(0.5f);
            Assert.Equal("50", TextOf("Canvas/TopBanner/StarMenu"));
            Assert.Equal(50, PlayerPrefs.GetInt("STAR"));
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Get<Button>(Gift).interactable);
            Assert.Equal("00:10:00", TextOf(Gift + "/Time"));
            Restart();
            Run(4.5f);
            Assert.False(Get<Button>(Gift).interactable);
        }

        [Fact]
        public void FreeGiftIsDueExactlyAtItsWait()
        {
            Load();
            Run(1f);
            // 599 seconds elapsed is one second short: the button stays off and shows 00:00:01.
            AgeKey("FreeGift", 599);
            Run(0.6f);
            Assert.False(Get<Button>(Gift).interactable);
            Run(0.9f);
            Assert.Equal("00:00:01", TextOf(Gift + "/Time"));
            // At exactly 600 seconds the gift is due on the next start.
            AgeKey("FreeGift", 600);
            Restart();
            Run(1.6f);
            Assert.True(Get<Button>(Gift).interactable);
        }
    }
}
