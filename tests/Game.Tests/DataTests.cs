/*
 * Drives saved progress and pooling through the game's live singletons. It covers mission and
 * daily counters that open balls at their targets and show the new-ball popup, bought packs and
 * test mode, the pools' spawn and despawn rules, camera fitting on a tall screen, and the JSON
 * models. Each test seeds PlayerPrefs or config before Load and calls Database or
 * ObjectPoolManager directly. Restart then shows that the state was stored, not only held in
 * memory.
 */
using System;
using System.Globalization;
using System.Net.Http;
using Demo.Scripts;
using Example;
using Newtonsoft.Json;
using Script.Customize;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class DataTests : GameTest
    {
        public DataTests(AdServer server) : base(server) { }

        const string Popup = "Canvas/HUD/PopupNewBall";
        /// <summary>
        /// Read anew on every use, so after Restart it gives whatever Database.instance is then,
        /// not a reference held from before.
        /// </summary>
        static Database Db => Database.instance;

        /// <summary>
        /// Mission slot n shows sprite ball_(15+n), so slot 3 expects ball_18, and the message must
        /// be that slot's own text.
        /// </summary>
        void AssertNewBallPopup(int slot)
        {
            Assert.True(Active(Popup));
            Assert.Equal(Db.listMissionBallData[slot].message, TextOf(Popup + "/Message"));
            Assert.Equal("ball_" + (15 + slot), Get<Image>(Popup + "/Ball").sprite.name);
        }

        [Fact]
        public void ScoreMissionOpensItsBallAtTargetWithNewBallPopup()
        {
            Load();
            // 300 alone stays under the target and raises no popup; the next 200 brings the total
            // to 500, which opens slot 3 and plays the unlock sound.
            Db.UpdateScoreMissionBall4(300);
            Assert.False(Db.listMissionBallData[3].isOpen);
            Assert.Equal(300, Db.listMissionBallData[3].currentScore);
            Assert.False(Active(Popup));
            Db.UpdateScoreMissionBall4(200);
            Assert.True(Db.listMissionBallData[3].isOpen);
            AssertNewBallPopup(3);
            Assert.Contains("ev_Shop_PopUp_Unlocked_Appear", Get<AudioSource>("SoundManager/Effect").played);
            Restart();
            Assert.True(Db.listMissionBallData[3].isOpen);
        }

        [Fact]
        public void SecondScoreMissionSharesTheTotalAndCountingStopsWhenBothOpen()
        {
            // With 1999 seeded, a call adding 0 already opens slot 3 while slot 7 sits one short.
            // Adding 1 reaches 2000 and opens it, and a further 5 leaves the saved total at 2000.
            PlayerPrefs.SetInt("KEY_MISSION_BALL_4", 1999);
            Load();
            Db.UpdateScoreMissionBall4(0);
            Assert.True(Db.listMissionBallData[3].isOpen);
            Assert.False(Db.listMissionBallData[7].isOpen);
            Assert.Equal(1999, Db.listMissionBallData[7].currentScore);
            Db.UpdateScoreMissionBall4(1);
            Assert.True(Db.listMissionBallData[7].isOpen);
            AssertNewBallPopup(7);
            Db.UpdateScoreMissionBall4(5);
            Assert.Equal(2000, PlayerPrefs.GetInt("KEY_MISSION_BALL_4"));
        }

        [Fact]
        public void CountingMissionsOpenExactlyAtTargetThenStopCounting()
        {
            // Each seed is two below its target. For example, 48 becomes 49 after one call, which
            // is REQUEST_SCORE - 1, so the target is 50; likewise 8 and 98 give 10 and 100. A
            // third call after opening must leave the saved count at the target.
            PlayerPrefs.SetInt("KEY_MISSION_BALL_5", 48);
            PlayerPrefs.SetInt("KEY_MISSION_BALL_6", 8);
            PlayerPrefs.SetInt("KEY_MISSION_BALL_7", 98);
            Load();
            var m = Db.listMissionBallData;
            foreach (var (slot, key, call) in new (int, string, Action)[] {
                (4, "KEY_MISSION_BALL_5", Db.UpdatePerfectMissionBall5),
                (5, "KEY_MISSION_BALL_6", Db.UpdateSecondChangeWithVideoMissionBall6),
                (6, "KEY_MISSION_BALL_7", Db.UpdateTotalStarMissionBall7) })
            {
                call();
                Assert.False(m[slot].isOpen);
                Assert.Equal(m[slot].REQUEST_SCORE - 1, m[slot].currentScore);
                call();
                Assert.True(m[slot].isOpen);
                AssertNewBallPopup(slot);
                call();
                Assert.Equal(m[slot].REQUEST_SCORE, PlayerPrefs.GetInt(key));
            }
            Restart();
            Assert.True(Db.listMissionBallData[4].isOpen && Db.listMissionBallData[5].isOpen && Db.listMissionBallData[6].isOpen);
        }

        /// <summary>
        /// Dates are stored as yyyy/MM/dd in the invariant culture; Day(-3) is three days before
        /// now.
        /// </summary>
        static string Day(int days) => DateTime.Now.AddDays(days).ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);

        [Fact]
        public void ALaterDayOpensSlot2AndCountsOneDaySameOrFutureDayNothing()
        {
            // A date three days back opens slot 2 but counts only one day, 5 to 6, and stamps
            // today. A same-day Restart adds nothing and shows no popup. A future date is kept and
            // not counted, and yesterday then counts 6 to 7, opening slot 8.
            PlayerPrefs.SetString("KEY_CHALLENGES_DAILY_ACTIVE", Day(-3));
            PlayerPrefs.SetInt("KEY_MISSION_BALL_9", 5);
            Load();
            Assert.True(Db.listMissionBallData[2].isOpen);
            AssertNewBallPopup(2);
            Assert.Equal(6, PlayerPrefs.GetInt("KEY_MISSION_BALL_9"));
            Assert.Equal(Day(0), PlayerPrefs.GetString("KEY_CHALLENGES_DAILY_ACTIVE"));
            Assert.False(Db.listMissionBallData[8].isOpen);
            Restart();
            Assert.Equal(6, PlayerPrefs.GetInt("KEY_MISSION_BALL_9"));
            Assert.False(Active(Popup));
            PlayerPrefs.SetString("KEY_CHALLENGES_DAILY_ACTIVE", Day(2));
            Restart();
            Assert.Equal(6, PlayerPrefs.GetInt("KEY_MISSION_BALL_9"));
            Assert.Equal(Day(2), PlayerPrefs.GetString("KEY_CHALLENGES_DAILY_ACTIVE"));
            PlayerPrefs.SetString("KEY_CHALLENGES_DAILY_ACTIVE", Day(-1));
            Restart();
            Assert.Equal(7, PlayerPrefs.GetInt("KEY_MISSION_BALL_9"));
            Assert.True(Db.listMissionBallData[8].isOpen);
            AssertNewBallPopup(8);
        }

        [Fact]
        public void BoughtPackOpensItsBallsUnpaidPacksStayLocked()
        {
            PlayerPrefs.SetInt("KEY_SPECIAL_BALLS", 1);
            Load();
            // The -1 default tells a key that Load wrote as 0 apart from one never written.
            Assert.Equal(0, PlayerPrefs.GetInt("KEY_SUPER_HERO_BALLS", -1));
            Assert.Equal(0, PlayerPrefs.GetInt("KEY_YUMMY_FRUIT_BALLS", -1));
            Assert.Equal(1, PlayerPrefs.GetInt("KEY_SPECIAL_BALLS"));
            Db.OpenPackageBall();
            Restart();
            var m = Db.listMissionBallData;
            Assert.True(m[0].isOpen && m[1].isOpen && !m[2].isOpen);
            Assert.Equal(m[1].REQUEST_SCORE, m[1].currentScore);
            Assert.True(Db.IsOpenAllChallengeBall());
            Assert.False(Db.listStarBallData[3].isOpen);
            Assert.False(Db.listVideoBallData[0].isOpen);
        }

        [Fact]
        public void TestModeOpensEveryBall()
        {
            // Set before Load so the first start already sees it; the tuples below let one
            // Assert.Equal check the open flag and the count together.
            GameConfig.Instance.TestMode = true;
            Load();
            Restart();
            Assert.All(Db.listStarBallData, b => Assert.True(b.isOpen));
            Assert.All(Db.listMissionBallData, b => Assert.Equal((true, b.REQUEST_SCORE), (b.isOpen, b.currentScore)));
            Assert.All(Db.listVideoBallData, b => Assert.Equal((true, b.REQUEST_VIDEO), (b.isOpen, b.currentVideo)));
            Assert.True(Db.IsOpenAllChallengeBall());
        }

        [Fact]
        public void PoolReusesOldestFreeObjectGrowsWhenEmptyAndDespawns()
        {
            Load();
            // The Star pool holds three free objects here. a, b and c use them up, so the fourth
            // spawn builds a new one, named Star and parented under the pool.
            var pool = ObjectPoolManager.instance._Pool["Star"];
            var pos = new Vector3(1, 2, 0);
            var a = pool.Spawn("Star", pos, Quaternion.identity);
            var b = pool.Spawn("Star", pos, Quaternion.identity);
            var c = pool.Spawn("Star", pos, Quaternion.identity);
            Assert.Equal(pos, a.transform.position);
            Assert.True(a.activeSelf);
            var grown = pool.Spawn("Star", pos, Quaternion.identity);
            Assert.DoesNotContain(grown, new[] { a, b, c });
            Assert.Equal(("Star", pool.transform), (grown.name, grown.transform.parent));
            // b is freed before a, so the next Spawn hands back b, the oldest free object.
            pool.DeSpawn(b);
            pool.DeSpawn(a);
            pool.DeSpawn(a);
            Assert.False(b.activeSelf);
            Assert.Same(b, pool.Spawn("Star", pos, Quaternion.identity));
            var holder = new GameObject("Hoop").transform;
            // SpawnLocal takes the prefab itself, reuses the free a and places it under holder at
            // local (1,1,1); DeSpawn then moves a back under the pool.
            Assert.Same(a, pool.SpawnLocal(pool._PoolOptions[0].prefab, Vector3.one, Quaternion.identity, holder));
            Assert.Equal((holder, new Vector3(1, 1, 1)), (a.transform.parent, a.transform.localPosition));
            pool.DeSpawn(a);
            Assert.Equal(pool.transform, a.transform.parent);
            Assert.Same(a, pool.Spawn("Star", pos, Quaternion.identity));
            // Every earlier object is out again, so this spawn has to build a new one; a second
            // free entry for a, left by the double DeSpawn, would return a here instead.
            Assert.DoesNotContain(pool.Spawn("Star", pos, Quaternion.identity), new[] { a, b, c, grown });
        }

        [Fact]
        public void DespawnAllResetsSkipTheirIgnoredPools()
        {
            Load();
            var pools = ObjectPoolManager.instance;
            // Pools are looked up by pool name but spawn by prefab name, which differ for Ball
            // (DefaultBall) and Basket (BasketRight).
            GameObject One(string pool, string prefab) => pools._Pool[pool].Spawn(prefab, Vector3.zero, Quaternion.identity);
            var ball = One("Ball", "DefaultBall");
            var basket = One("Basket", "BasketRight");
            var basket2 = One("Basket", "BasketRight");
            var star = One("Star", "Star");
            var particle = One("BallParticle", "BallParticle");
            var text = One("TextFly", "TextFly");
            // The broad reset leaves the Star and BallParticle objects running; after it,
            // DeSpawnBall touches only the ball and DeSpawnStar only the star.
            pools.DeSpawnAllButIgnoreParticleAndStar();
            Assert.Equal((false, false, false, true, true, false), (ball.activeSelf, basket.activeSelf, basket2.activeSelf, star.activeSelf, particle.activeSelf, text.activeSelf));
            ball = One("Ball", "DefaultBall");
            pools.DeSpawnBall();
            Assert.Equal((false, true, true), (ball.activeSelf, star.activeSelf, particle.activeSelf));
            ball = One("Ball", "DefaultBall");
            pools.DeSpawnStar();
            Assert.Equal((true, false, true), (ball.activeSelf, star.activeSelf, particle.activeSelf));
        }

        [Fact]
        public void CameraFitsATallScreen()
        {
            // The screen size is set before Load so the camera is fitted to it; the aspect is
            // 1080/2400 = 0.45. The trailing 3 in each Assert.Equal compares to three decimal
            // places.
            Screen.width = 1080;
            Screen.height = 2400;
            Load();
            Assert.Equal(6.25f, Get<Camera>("Main Camera").orthographicSize, 3);
            Assert.Equal(0.8f, CameraController.instance.ScaleCurrentAspect(), 3);
        }

        [Fact]
        public void JsonModelsReadTheirJsonAndFormDataPrintsReadableJson()
        {
            // Fetches the ad configuration for this game's identifier from the server the test
            // class is given, blocking on Result.
            var config = JsonConvert.DeserializeObject<MyLibs.HttpBinResponse>(
                new HttpClient().GetStringAsync(Server.EndPoint + "Game/API/MANAGE_ADS_GAME/" + Scene.Identifier).Result);
            Assert.Equal((1, "OK"), (config.meta.success, config.meta.message));
            Assert.Equal("ADMOB,UNITY", config.data.advertisement.priority.video);
            Assert.Equal(("UNITY", "rewardedVideo"), (config.data.advertisement.adNetwork[1].nameAdNetwork, config.data.advertisement.adNetwork[1].video));
            // An echo response in httpbin's shape checks the renamed fields: args to queryArgs,
            // origin to originIp, User-Agent to userAgent.
            var echo = JsonConvert.DeserializeObject<HttpBinResponse>(@"{""args"":{""query1"":""a"",""query2"":""b""},""data"":""d"",""files"":{""file"":""f""},
                ""form"":{""form-data-field1"":""x"",""form-data-field2"":""y""},""headers"":{""Host"":""httpbin.org"",""User-Agent"":""UnityPlayer""},
                ""origin"":""10.0.0.1"",""url"":""https://httpbin.org/post""}");
            Assert.Equal(("a", "b", "d", "f"), (echo.queryArgs.arg1, echo.queryArgs.arg2, echo.data, echo.files.file));
            Assert.Equal(("httpbin.org", "UnityPlayer", "10.0.0.1", "https://httpbin.org/post"), (echo.headers.host, echo.headers.userAgent, echo.originIp, echo.url));
            // formData's ToString must print JSON that parses back into FormData with the same two
            // fields.
            var form = JsonConvert.DeserializeObject<FormData>(echo.formData.ToString());
            Assert.Equal(("x", "y"), (form.arg1, form.arg2));
        }
    }
}
