/*
 * Exercises gameplay objects through the fixture's engine: each test loads the scene, with Intro
 * adding 2.5 seconds of frames for the menu intro, then calls game methods or taps buttons and
 * advances time with Run before checking pools, transforms, animator states and texts. InUse reads
 * the active list of an ObjectPoolManager pool option, so counts show what is spawned and not yet
 * returned. ProbeBall subclasses Ball to capture what its overridable hooks receive. Saved values
 * go into PlayerPrefs before loading, and timed effects are checked on both sides of their
 * deadline.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PlayTests : GameTest
    {
        public PlayTests(AdServer server) : base(server) { }

        /// <summary>
        /// Keeps the last argument given to either physics hook, so a test can see whether Unity's
        /// trigger and collision messages reach the Ball overrides; OverUI exposes the inherited
        /// pointer check.
        /// </summary>
        class ProbeBall : Ball
        {
            public object hit;
            public override void OnTriggerZZ(Collider2D other) => hit = other;
            public override void OnCollisionZZ(Collision2D other) => hit = other;
            public bool OverUI() => IsPointerOverUIObject();
        }

        /// <summary>
        /// The tests treat the two Basket options as the two sides: the start basket sits in option
        /// 0 at x -1.5, and a basket for JumpKind.Right lands in option 1 at x 1.5.
        /// </summary>
        static List<GameObject> InUse(string pool, int option = 0) => ObjectPoolManager.instance._Pool[pool]._PoolOptions[option].active;
        /// <summary>
        /// The prefab is looked up under S.Prefabs by pool name, except that the Basket pool's
        /// prefab is named BasketLeft.
        /// </summary>
        GameObject Spawn(string pool, Vector3 at) => ObjectPoolManager.instance._Pool[pool].Spawn(S.Prefabs.transform.Find(pool == "Basket" ? "BasketLeft" : pool).gameObject, at, Quaternion.identity);

        /// <summary>
        /// 2.5 seconds lets the menu intro finish: the mode button shows by 0.7 seconds, and the
        /// ball preview and bottom banner by 2.5.
        /// </summary>
        void Intro()
        {
            Load();
            Run(2.5f);
        }

        /// <summary>
        /// starPercent is set before OnInit because the star is decided there: with 100 a star is
        /// attached, and with 0 none is, even over 1000 calls.
        /// </summary>
        Obstacle Hoop(int starPercent)
        {
            GameConfig.Instance.starPercent = starPercent;
            var hoop = Spawn("Basket", new Vector3(2, 3, 0)).GetComponent<Obstacle>();
            hoop.OnInit();
            return hoop;
        }

        [Fact]
        public void TapModeStartsRoundWithBallAndBasketOnJumpSide()
        {
            // Saved before Load so the game reads it on start and shows it in the in-game star
            // counter.
            PlayerPrefs.SetInt("STAR", 7);
            Intro();
            Tap("Canvas/MenuPanel/TapMode");
            // Tap already runs half a second; the extra half second lets the round set up its ball
            // and basket.
            Run(0.5f);
            Assert.Equal(GameState.PLAYING, Main.instance.GameState);
            Assert.Equal("7", TextOf("Canvas/TopBanner/StarIngame"));
            // One ball at (0, 3, 0) and one basket in the left option at x -1.5, with the right
            // option empty.
            Assert.Equal(new Vector3(0, 3, 0), Assert.Single(InUse("Ball")).transform.position);
            Assert.Equal(-1.5f, Assert.Single(InUse("Basket", 0)).transform.position.x, 3);
            Assert.Empty(InUse("Basket", 1));
        }

        [Fact]
        public void ResetGameSlidesBasketInOnRightSideAndReturnsPreviousOnes()
        {
            Intro();
            // The first reset gives the round a ball and a basket, kept as oldBall and oldBasket
            // to see that the next reset returns them.
            GameController.instance.OnResetGame();
            Run(0.5f);
            GameObject oldBall = InUse("Ball")[0], oldBasket = InUse("Basket")[0];
            Main.instance.JumpKind = JumpKind.Right;
            // With JumpKind.Right the new basket comes from option 1, starting off to the right at
            // x 3.5 and a height of 6 to 6.5, then sliding 2 units in to x 1.5 within half a
            // second.
            GameController.instance.OnResetGame();
            var basket = Assert.Single(InUse("Basket", 1)).transform;
            Assert.Equal(3.5f, basket.position.x, 3);
            Assert.InRange(basket.position.y, 6f, 6.5f);
            Run(0.5f);
            Assert.Equal(1.5f, basket.position.x, 3);
            // Once the slide has run, the previous basket and ball are back in their pools and
            // only the new ball remains.
            Assert.False(oldBasket.activeSelf);
            Assert.False(oldBall.activeSelf);
            Assert.Empty(InUse("Basket", 0));
            Assert.Single(InUse("Ball"));
        }

        [Fact]
        public void BasketHitSpawnsNextBasketAfterHalfSecondOnlyWhilePlaying()
        {
            Intro();
            GameController.instance.OnResetGame();
            var spawner = Get<SpawnCrazyHope>("Spawner");
            var first = InUse("Basket")[0];
            Main.instance.JumpKind = JumpKind.Right;
            // The next basket is spawned on a delay: none at 0.4 seconds, one at 0.6, and by then
            // the first basket has been returned.
            spawner.TriggerWithBasket();
            Run(0.4f);
            Assert.Empty(InUse("Basket", 1));
            Run(0.2f);
            Assert.Single(InUse("Basket", 1));
            Assert.Empty(InUse("Basket", 0));
            Assert.False(first.activeSelf);
            // A second hit followed by a switch to GAMEPLAY spawns nothing even after a full
            // second, so the delayed spawn depends on the state still being PLAYING when it fires.
            Main.instance.JumpKind = JumpKind.Left;
            spawner.TriggerWithBasket();
            Main.instance.GameState = GameState.GAMEPLAY;
            Run(1f);
            Assert.Empty(InUse("Basket", 0));
        }

        [Fact]
        public void HoopCarriesStarAndDespawnsIt()
        {
            Load();
            var hoop = Hoop(100);
            var star = Assert.Single(InUse("Star"));
            // The star rides on the hoop 0.8 units up and is registered in GameController.Stars;
            // RemoveAndDespawnStar both unregisters it and returns it to the pool.
            Assert.Same(hoop.transform, star.transform.parent);
            Assert.Equal(0.8f, star.transform.localPosition.y, 3);
            Assert.Contains(star.GetComponent<StarInGame>(), GameController.instance.Stars);
            hoop.RemoveAndDespawnStar();
            Assert.False(star.activeSelf);
            Assert.Empty(InUse("Star"));
            Assert.Empty(GameController.instance.Stars);
        }

        [Fact]
        public void RemovedStarStaysOnHoopAndHitStarIsOnlyUnparented()
        {
            Load();
            var hoop = Hoop(100);
            var star = InUse("Star")[0];
            // RemoveStar only unregisters: the star stays parented to the hoop and active.
            hoop.RemoveStar();
            Assert.Empty(GameController.instance.Stars);
            Assert.Same(hoop.transform, star.transform.parent);
            Assert.True(star.activeSelf);
            hoop = Hoop(100);
            var hit = InUse("Star")[1];
            // A collider on an object named Ball entering the star's trigger counts as a hit;
            // DespawnStar then only unparents that star, which stays active and registered.
            hit.SendMessage("OnTriggerEnter2D", new GameObject("Ball").AddComponent<Collider2D>());
            hoop.DespawnStar();
            Assert.Null(hit.transform.parent);
            Assert.True(hit.activeSelf);
            Assert.Contains(hit.GetComponent<StarInGame>(), GameController.instance.Stars);
            hoop = Hoop(0);
            // With starPercent 0, repeated OnInit calls add no star, so the two earlier stars are
            // still the only ones in use.
            for (int i = 0; i < 1000; i++) hoop.OnInit();
            Assert.Equal(2, InUse("Star").Count);
        }

        [Fact]
        public void HoopHitShowsHitSpritesStraightensAndStretchesNetHoldingBall()
        {
            Load();
            var hoop = Hoop(-1);
            // The hoop is tilted 30 degrees so that OnCollision can be seen straightening it to 0
            // and swapping both sprites to their hit versions.
            hoop.transform.rotation = Quaternion.Euler(0, 0, 30);
            hoop.OnCollision(true);
            Assert.Equal(0f, hoop.transform.eulerAngles.z, 3);
            Assert.True(hoop.IsCollision);
            Assert.Equal("hoop_up_hit", hoop.transform.Find("Up").GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal("hoop_down_hit", hoop.transform.Find("Down").GetComponent<SpriteRenderer>().sprite.name);
            var net = hoop.transform.Find("Net");
            var ball = new GameObject("Ball").transform;
            int called = 0;
            // ScaleWhenCollision stretches the net to about 1.15 in y by 0.1 seconds and pins the
            // ball to the hoop at (2, 3, 0); moving the ball away midway shows it is held again at
            // the end, when the net is back to one and the callback has run once.
            hoop.ScaleWhenCollision(ball, () => called++);
            Run(0.1f);
            Assert.Equal(1.15f, net.localScale.y, 2);
            Assert.Equal(new Vector3(2, 3, 0), ball.position);
            Assert.Equal(0, called);
            ball.position = Vector3.zero;
            Run(0.2f);
            Assert.Equal(1, called);
            Assert.Equal(new Vector3(2, 3, 0), ball.position);
            Assert.Equal(Vector3.one, net.localScale);
        }

        [Fact]
        public void AimScaleGrowsNetHeightPerfectAnimPlaysAndReuseResetsHoop()
        {
            Load();
            var hoop = Hoop(-1);
            var net = hoop.transform.Find("Net");
            // A non-uniform start scale shows that aim scaling touches only y: 2 plus 0.3 gives
            // 2.3 while x stays 0.5.
            net.localScale = new Vector3(0.5f, 2f, 1f);
            hoop.RunAimScale(0.3f);
            Assert.Equal(2.3f, net.localScale.y, 3);
            Assert.Equal(0.5f, net.localScale.x);
            // A larger amount gives 3.3 rather than 2.3 + 3, so the height does not keep adding up
            // across calls.
            hoop.RunAimScale(3f);
            Assert.Equal(3.3f, net.localScale.y, 3);
            var perfect = hoop.transform.Find("Perfect");
            // false plays the perfect animation and true the combo one, on the same skeleton.
            hoop.RunPerfectAnim(false);
            Assert.True(perfect.gameObject.activeSelf);
            Assert.Equal("perfect", perfect.GetComponent<SkeletonGraphic>().AnimationState.GetCurrent(0).ToString());
            hoop.RunPerfectAnim(true);
            Assert.Equal("combo", perfect.GetComponent<SkeletonGraphic>().AnimationState.GetCurrent(0).ToString());
            // OnInit undoes a hit and its effects: Perfect hidden, net back to scale one,
            // IsCollision cleared and the plain hoop_up sprite restored, so a pooled hoop starts
            // over when reused.
            hoop.OnCollision(true);
            hoop.OnInit();
            Assert.False(perfect.gameObject.activeSelf);
            Assert.Equal(Vector3.one, net.localScale);
            Assert.False(hoop.IsCollision);
            Assert.Equal("hoop_up", hoop.transform.Find("Up").GetComponent<SpriteRenderer>().sprite.name);
        }

        [Fact]
        public void PendulumStartsTiltedAndFlingsBallAtHalfSwing()
        {
            Load();
            var pendulum = Get<Ball14Parent>("Pendulum");
            var ball = S.Object("Pendulum/Ball14").transform;
            // The ball is moved to the pivot first, to see OnStartGame put it 1.5 below it.
            ball.localPosition = Vector3.zero;
            // A Left start tilts the pendulum to 55 degrees and plays PendulumRight; after 1.1
            // seconds the animator is stopped and the ball has been flung at x velocity -10.
            pendulum.OnStartGame(Spawner.SpawnKind.Left);
            Assert.Equal(55f, pendulum.transform.localEulerAngles.z, 3);
            Assert.Equal("PendulumRight", Get<Animator>("Pendulum").CurrentState);
            Assert.Equal(new Vector3(0, -1.5f, 0), ball.localPosition);
            Run(1.1f);
            Assert.Equal(0f, Get<Animator>("Pendulum").speed);
            Assert.Equal(-10f, ball.GetComponent<Rigidbody2D>().velocity.x);
        }

        [Fact]
        public void PendulumRestartSwingsLeftAndFlingsRightBeforeAnyBorder()
        {
            Load();
            var pendulum = Get<Ball14Parent>("Pendulum");
            var body = S.Object("Pendulum/Ball14").GetComponent<Rigidbody2D>();
            pendulum.OnStartGame(Spawner.SpawnKind.Left);
            Run(1.1f);
            // Restarting from the other side after a fling gives 305 degrees, that is -55,
            // PendulumLeft, animator speed back to 1 and the ball's velocity cleared, so nothing
            // from the earlier swing carries over.
            pendulum.OnStartGame(Spawner.SpawnKind.Right);
            Assert.Equal(305f, pendulum.transform.localEulerAngles.z, 3);
            Assert.Equal("PendulumLeft", Get<Animator>("Pendulum").CurrentState);
            Assert.Equal(1f, Get<Animator>("Pendulum").speed);
            Assert.Equal(Vector2.zero, body.velocity);
            // HalfAnim is the half-swing step; called directly, it flings the ball to the right at
            // 10.
            pendulum.HalfAnim();
            Assert.Equal(10f, body.velocity.x);
        }

        [Fact]
        public void PhysicsMessagesReachBallHooksAndPointerOverUiIsDetected()
        {
            // Intro is needed so the canvas is up for the pointer check.
            Intro();
            var ball = new GameObject("Probe").AddComponent<ProbeBall>();
            var rim = new GameObject("Rim").AddComponent<Collider2D>();
            // SendMessage delivers the messages the engine sends on contact; each must reach its
            // OnTriggerZZ or OnCollisionZZ override.
            ball.SendMessage("OnTriggerEnter2D", rim);
            Assert.Same(rim, ball.hit);
            var collision = new Collision2D { collider = rim };
            ball.SendMessage("OnCollisionEnter2D", collision);
            Assert.Same(collision, ball.hit);
            // A pointer at (540, 960) is over a UI element and one at (100, 100) is not.
            Input.mousePosition = new Vector3(540, 960, 0);
            Assert.True(ball.OverUI());
            Input.mousePosition = new Vector3(100, 100, 0);
            Assert.False(ball.OverUI());
        }

        [Fact]
        public void ShadowFollowsBallAndWidensWithItsHeight()
        {
            Load();
            var ball = new GameObject("Ball").transform;
            ball.position = new Vector3(1, 2, 0);
            // The shadow follows the ball: for a ball at (1, 2, 0) it sits at (1, 1, 0), and when
            // the ball rises to y 7 it moves to x -2 and grows wider.
            GameController.instance.ApplyShadow(ball);
            var shadow = S.Object("ShadowBall").transform;
            Run(0.1f);
            Assert.Equal(new Vector3(1, 1, 0), shadow.position);
            float low = shadow.localScale.x;
            ball.position = new Vector3(-2, 7, 0);
            Run(0.1f);
            Assert.Equal(-2f, shadow.position.x);
            Assert.True(shadow.localScale.x > low, shadow.localScale.x + " vs " + low);
        }

        [Fact]
        public void IntroRunsByItselfAndModeTapStartsOneRound()
        {
            Load();
            var gift = S.Object("Canvas/MenuPanel/BottomBanner/FreeGift").transform;
            // The gift is pushed 300 down so that the intro can be seen moving it back onto
            // FreeGiftPlace.
            gift.position += new Vector3(0, -300, 0);
            var tap = Get<Animator>("Canvas/MenuPanel/TapMode");
            // The mode button's Show animation has not started at 0.5 seconds but has by 0.7.
            Run(0.5f);
            Assert.Null(tap.CurrentState);
            Run(0.2f);
            Assert.Equal("Show", tap.CurrentState);
            Run(1.8f);
            Assert.Equal("ball_2", Get<Image>("Canvas/MenuPanel/BallPreview/Avatar").sprite.name);
            var particle = Get<ParticleSystem>("Canvas/MenuPanel/BallPreview/Avatar/BallParticle");
            // The preview's particle system is the single object taken from the BallParticle pool.
            Assert.Same(particle.gameObject, Assert.Single(InUse("BallParticle")));
            Assert.Equal("Show", Get<Animator>("Canvas/MenuPanel/BottomBanner").CurrentState);
            Assert.Equal(S.Object("Canvas/MenuPanel/BottomBanner/FreeGiftPlace").transform.position, gift.position);
            // Tapping the preview plays its particles; after Tap's half second and 0.6 seconds
            // more they have stopped.
            Tap("Canvas/MenuPanel/BallPreview");
            Assert.True(particle.isPlaying);
            Run(0.6f);
            Assert.False(particle.isPlaying);
            // Leaving the menu: the preview plays End, the menu panel is hidden and the round is
            // PLAYING.
            Tap("Canvas/MenuPanel/TapMode");
            Assert.Equal("End", Get<Animator>("Canvas/MenuPanel/BallPreview").CurrentState);
            Assert.False(Active("Canvas/MenuPanel"));
            Assert.Equal(GameState.PLAYING, Main.instance.GameState);
        }

        [Fact]
        public void PreviewParticlesAreDrawnToTheBallPreview()
        {
            Intro();
            var particle = Get<ParticleSystem>("Canvas/MenuPanel/BallPreview/Avatar/BallParticle");
            // The particle system is moved 200 below its place; after the tap all maxParticles are
            // alive and the first sits at y 900 to 959, drawn toward the preview.
            particle.transform.localPosition = new Vector3(0, -200, 0);
            Tap("Canvas/MenuPanel/BallPreview");
            var buffer = new ParticleSystem.Particle[particle.main.maxParticles];
            Assert.Equal(buffer.Length, particle.GetParticles(buffer));
            Assert.InRange(buffer[0].position.y, 900f, 959f);
        }

        [Fact]
        public void FlyingTextRisesAndReturnsToPoolAfterFlyTime()
        {
            Load();
            var fly = Spawn("TextFly", Vector3.zero);
            // RunAnim sets the text and starts the rise: after 1 second the text is near y 5 and
            // still shown, and after 2.1 seconds it is back in its pool.
            fly.GetComponent<TextFlyAnim>().RunAnim("+2");
            Assert.Equal("+2", fly.GetComponent<Text>().text);
            Run(1f);
            Assert.InRange(fly.transform.position.y, 4.5f, 5.5f);
            Assert.True(fly.activeSelf);
            Run(1.1f);
            Assert.False(fly.activeSelf);
            Assert.Empty(InUse("TextFly"));
        }

        [Fact]
        public void StarFliesToCounterCallsBackAndReturnsToPool()
        {
            Load();
            var star = Spawn("StarFly", Vector3.zero);
            int called = 0;
            // The callback fires between 0.5 and 0.8 seconds, by which time the star has reached
            // starInGamePos and gone back to the pool.
            star.GetComponent<StarFly>().Fly(() => called++);
            Run(0.5f);
            Assert.Equal(0, called);
            Run(0.3f);
            Assert.Equal(1, called);
            Assert.Equal(Main.instance.starInGamePos.position, star.transform.position);
            Assert.False(star.activeSelf);
            Assert.Empty(InUse("StarFly"));
        }

        [Fact]
        public void ButtonPressScalesUpAndBackThenCallsBack()
        {
            Load();
            var button = S.Object("Canvas/DebugButton");
            int called = 0;
            // The press scales the button to 1.1 by 0.1 seconds and back to one by 0.25, with the
            // callback running once at the end.
            MyTween.AninButtonClickScaleUpToDown(button, () => called++);
            Run(0.1f);
            Assert.Equal(1.1f, button.transform.localScale.x, 2);
            Assert.Equal(0, called);
            Run(0.15f);
            Assert.Equal(1, called);
            Assert.Equal(Vector3.one, button.transform.localScale);
        }

        [Fact]
        public void DebugButtonTogglesLogThatDebugWritesAndClearLogEmpties()
        {
            Load();
            Assert.False(Active("Canvas/Log"));
            // The debug button toggles the log panel; DEBUG.Log appends the tag, a colon, the
            // message and a newline.
            Tap("Canvas/DebugButton");
            Assert.True(Active("Canvas/Log"));
            DEBUG.Log("Tag", "hello");
            Assert.EndsWith("Tag: hello\n", TextOf("Canvas/Log/Text"));
            ManageAdsGame.instance.ClearLog();
            Assert.Equal("", TextOf("Canvas/Log/Text"));
            // Initialised with false, DEBUG writes nothing, not even errors.
            DEBUG.Init(Get<Text>("Canvas/Log/Text"), false);
            DEBUG.LogError("hidden");
            Assert.Equal("", TextOf("Canvas/Log/Text"));
            Tap("Canvas/DebugButton");
            Assert.False(Active("Canvas/Log"));
        }
    }
}
