/*
 * Play-mode tests for shooting the golf ball: stroke counting, shot sounds, travel and stopping,
 * hole completion, hazard respawns, slow motion, the menu auto-shooter and follow cameras. Level
 * builds one scene with the score manager, power bar, game script, hidden hazard banners, four
 * LevelMenu UI elements and a ball, and keeps the main pieces in the fields. Ready lets start-up
 * code and the first second pass before any shot. Shots go through PowerBarController.FireBall
 * with the slider set to the force, and the tests then read stroke counts, rigidbody velocity,
 * elapsed time and which menus are active.
 */
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GolfPlayTests : GameTest
{
    GameScript game;
    BallScript ball;
    PowerBarController bar;

    /// <summary>
    /// Makes a mono clip at 100 samples per second that is silent except for one sample of 1 at
    /// peakAt; Clip(1, 0.8f) has 100 samples with sample 80 set, and a peakAt of 0 sets no sample.
    /// </summary>
    static AudioClip Clip(float seconds, float peakAt = 0)
    {
        var c = AudioClip.Create("clip", (int)(seconds * 100), 1, 100, false);
        var d = new float[c.samples];
        if (peakAt > 0) d[(int)(peakAt * 100)] = 1;
        c.SetData(d, 0);
        return c;
    }

    internal static GameObject Solid(string name, Vector3 pos, Vector3 size, bool trigger = false)
    {
        var c = new GameObject(name).AddComponent<BoxCollider>();
        c.transform.position = pos;
        c.size = size;
        c.isTrigger = trigger;
        return c.gameObject;
    }

    /// <summary>
    /// Inactive with zero scale, the state both hazard banners start in; Job03 checks that the
    /// water banner grows to scale 1 and shrinks back to 0.
    /// </summary>
    static GameObject Hidden(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.localScale = Vector3.zero;
        return go;
    }

    BallScript Ball(float drag)
    {
        var go = new GameObject("Ball");
        go.AddComponent<SphereCollider>();
        go.AddComponent<Rigidbody>().drag = drag;
        go.AddComponent<AudioSource>();
        var b = go.AddComponent<BallScript>();
        // ballPower 20 scales the shot speed: Job01 expects force 0.9 to give 18 units per second,
        // and Job05 expects forces 0.5 to 0.6 to give 10 to 12.
        b.ballPower = 20;
        b.AimingObject = Engine.MakePrefab(new GameObject("Aimer"));
        // Clip lengths tell which clip played: 3 s full, 2 s half, 1 s low, as
        // Rule_ShotClipFollowsForceTier measures; only the low clip has a peak, at 0.8 s.
        b.fullPowerClip = Clip(3);
        b.halfPowerClip = Clip(2);
        b.lowPowerClip = Clip(1, 0.8f);
        return b;
    }

    void Level(int shots, float drag = 2)
    {
        Make<MoodScoreManager>();
        bar = Make<PowerBarController>();
        bar.powerSlider = Make<Slider>();
        game = Make<GameScript>();
        game.shotsAllowed = shots;
        game.splashSound = Engine.MakePrefab(new GameObject("Splash"));
        game.outOfBoundsSound = Engine.MakePrefab(new GameObject("OBSound"));
        game.waterHazard = Hidden("WaterBanner");
        game.outOfBounds = Hidden("OBBanner");
        foreach (var n in new[] { "ExtraShotsMenu", "PlayMenu", "LevelFailed", "LevelComplete" })
        {
            var e = Make<UIElement>(n);
            e.elementName = n;
            e.elementCategory = "LevelMenu";
            // Only PlayMenu starts active, so the other three count as not shown until the game
            // activates them.
            e.gameObject.SetActive(n == "PlayMenu");
        }
        ball = Ball(drag);
    }

    static void Ready() { Engine.Step(); Engine.RunFor(1.1f); }

    void Shoot(float force)
    {
        bar.powerSlider.value = force;
        Engine.Run(() => bar.FireBall());
    }

    /// <summary>
    /// In Unity GameObject.Find returns only active objects, so Shown tells whether a menu or
    /// spawned clone is currently active.
    /// </summary>
    static bool Shown(string n) => GameObject.Find(n) != null;
    GameObject Aimer => ball.transform.Find("Trail").gameObject;
    bool Stopped() => !ball.moving;

    [Fact]
    public void Job01_Shoot_CountsStrokePushesForwardThenStopsAndOffersExtraShots()
    {
        Level(3);
        // A yaw of 90 degrees turns the ball's forward to +x, so the shot must move along x with
        // no z.
        ball.transform.rotation = Quaternion.Euler(0, 90, 0);
        // The peak at 0.5 s delays the push: velocity is still zero right after the shot and
        // appears about 0.5 s later.
        ball.fullPowerClip = Clip(3, 0.5f);
        Ready();
        float t0 = Time.time;
        Shoot(0.9f);
        // One stroke is counted and shotsAllowed drops from 3 to 2 at the moment of the shot.
        Assert.Equal((1, 2), (game.currentNumberOfStrokes, game.shotsAllowed));
        Assert.Equal(Vector3.zero, ball.rb.velocity);
        Assert.True(Engine.RunUntil(() => ball.rb.velocity.x > 0, 1));
        Assert.Equal(0.5f, Time.time - t0, 1);
        // 0.9 force times ballPower 20 gives 18.
        Assert.Equal(18, ball.rb.velocity.x, 2);
        Assert.Equal(0, ball.rb.velocity.z, 2);
        Assert.False(Aimer.activeSelf);
        // After the speed falls to 1.75, the ball keeps moving for at least 0.9 s more and must
        // stop within 1.1 s; velocity is then zeroed and the aimer shown again.
        Assert.True(Engine.RunUntil(() => ball.rb.velocity.magnitude <= 1.75f, 5));
        Engine.RunFor(0.9f);
        Assert.True(ball.moving);
        Assert.True(Engine.RunUntil(Stopped, 0.2f));
        Assert.True(ball.transform.position.x > 5);
        Assert.Equal(Vector3.zero, ball.rb.velocity);
        Assert.True(Aimer.activeSelf);
        // With 2 shots left and the level not complete, the extra-shots menu replaces the play
        // menu.
        Assert.True(Shown("ExtraShotsMenu"));
        Assert.False(Shown("PlayMenu"));
    }

    [Fact]
    public void Job02_Hole_BallInHoleCompletesLevel()
    {
        Level(5, 1);
        // The trigger box is 4 wide and 2 deep around z 8; the crate at x 1.5 sits inside that
        // area but off the ball's line at x 0.
        Solid("Hole", new Vector3(0, 0, 8), new Vector3(4, 1, 2), true).AddComponent<VictoryTrigger>();
        Solid("Crate", new Vector3(1.5f, 0, 8), Vector3.one).AddComponent<Rigidbody>();
        Ready();
        Assert.False(game.isLevelComplete);
        Shoot(0.9f);
        Assert.True(Engine.RunUntil(() => game.isLevelComplete, 3));
        Assert.True(Shown("LevelComplete"));
        Assert.False(ball.moving);
        Assert.Equal(Vector3.zero, ball.rb.velocity);
        Assert.InRange(ball.transform.position.z, 6, 9);
    }

    [Fact]
    public void Job03_Hazards_WaterRespawnsAtLastShotStartWithSplashAndBanner()
    {
        Level(5);
        // Only the name differs from Rule_OtherTerrainRespawnsOutOfBoundsWithoutSplash: "water"
        // leads to a splash and the water banner, "Fence" to the out-of-bounds sound and banner.
        Solid("water", new Vector3(0, 0, 8), new Vector3(10, 1, 2)).AddComponent<TerrainHit>();
        Ready();
        // A weak first shot stops short of the water, so the second shot starts away from the
        // origin and the respawn point can be told apart from it.
        Shoot(0.3f);
        Assert.True(Engine.RunUntil(Stopped, 5));
        var start = ball.transform.position;
        Assert.True(start.z > 1);
        Shoot(1f);
        Assert.True(Engine.RunUntil(() => Shown("Splash(Clone)"), 3));
        // The ball returns exactly to where the second shot began and stands still.
        Assert.Equal(start, ball.transform.position);
        Assert.False(ball.moving);
        var banner = game.waterHazard.transform;
        Assert.True(game.waterHazard.activeSelf);
        // The banner grows to full scale within 0.8 s, then is back at scale 0 after another 0.8
        // s.
        Assert.True(Engine.RunUntil(() => banner.localScale.x > 0.99f, 0.8f));
        Engine.RunFor(0.8f);
        Assert.Equal(0, banner.localScale.x, 2);
    }

    [Fact]
    public void Job04_SlowMo_FastBallNearHoleSlowsTimeUntilStopped()
    {
        Level(5);
        // The hole is 5 units ahead; after a full-force shot the ball is near and fast enough for
        // SlowMo to set timeScale to 0.2, and StopSlowMo restores 1.
        Make<HoleTagger>().transform.position = new Vector3(0, 0, 5);
        Ready();
        Shoot(1f);
        Engine.Step();
        Engine.Run(() => ball.SlowMo());
        Assert.Equal(0.2f, Time.timeScale);
        Engine.Run(() => ball.StopSlowMo());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Job05_AutoShooter_ShootsFromStartEveryShootDelay()
    {
        MainMenuBallAutoShooter shooter = null;
        // The ball and auto-shooter are built by the scene's setup delegate, so they exist only
        // once LoadScene runs it.
        Engine.RegisterScene("MainMenu", () =>
        {
            ball = Ball(4);
            ball.gameObject.AddComponent<TrailRenderer>();
            shooter = ball.gameObject.AddComponent<MainMenuBallAutoShooter>();
            shooter.minShootForce = 0.5f;
            shooter.maxShotForce = 0.6f;
        });
        Engine.LoadScene("MainMenu");
        Assert.True(Engine.RunUntil(() => ball.moving, 4));
        float first = Time.time;
        // Forces 0.5 to 0.6 times ballPower 20 give 10 to 12 along z.
        Assert.InRange(ball.rb.velocity.z, 10, 12);
        Assert.True(Engine.RunUntil(Stopped, 3));
        Assert.True(ball.transform.position.z > 2);
        Assert.True(Engine.RunUntil(() => ball.moving, 3));
        // The next shot follows the first by shootDelay, to one decimal place, and starts again
        // near z 0 rather than where the ball stopped.
        Assert.Equal(shooter.shootDelay, Time.time - first, 1);
        Assert.InRange(ball.transform.position.z, 0, 0.3f);
    }

    [Fact]
    public void Job06_FollowCams_NearestCameraInRangeLooksAtBall()
    {
        Level(5);
        autoCam Cam(string n, Vector3 pos, float range = 20)
        {
            var c = new GameObject(n);
            c.AddComponent<Camera>();
            c.transform.position = pos;
            var a = c.AddComponent<autoCam>();
            a.maxDistance = range;
            return a;
        }
        // With the ball at the origin, A is 5 away, B 12 and OutOfRange 3 but with range 2, so
        // only A may be on, looking along +z; with the ball at z 10, B is 2 away and A 15, so B
        // takes over looking along -z.
        var a = Cam("A", new Vector3(0, 0, -5));
        var b = Cam("B", new Vector3(0, 0, 12));
        var near = Cam("OutOfRange", new Vector3(3, 0, 0), 2);
        bool On(autoCam c) => c.GetComponent<Camera>().enabled;
        Ready();
        Engine.RunFor(0.1f);
        Assert.True(On(a));
        Assert.False(On(b) || On(near));
        Assert.Equal(1, a.transform.forward.z, 3);
        ball.transform.position = new Vector3(0, 0, 10);
        Engine.RunFor(0.1f);
        Assert.True(On(b));
        Assert.False(On(a));
        Assert.Equal(-1, b.transform.forward.z, 3);
    }

    /// <summary>
    /// Force tiers: 0.9 plays the 3 s clip, 0.6 the 2 s clip, 0.3 the 1 s clip, and 0.2 plays none,
    /// so the wait ends at once; a stroke counts in every case.
    /// </summary>
    [Theory]
    [InlineData(0.9f, 3f)]
    [InlineData(0.6f, 2f)]
    [InlineData(0.3f, 1f)]
    [InlineData(0.2f, 0f)]
    public void Rule_ShotClipFollowsForceTier(float force, float clipSeconds)
    {
        Level(5);
        Ready();
        var audio = ball.GetComponent<AudioSource>();
        float t0 = Time.time;
        Shoot(force);
        Assert.Equal(1, game.currentNumberOfStrokes);
        Engine.RunUntil(() => !audio.isPlaying, 5);
        Assert.Equal(clipSeconds, Time.time - t0, 1);
    }

    [Fact]
    public void Rule_HitBallIgnoresTinyForceMovingBallAndShotBeforeClipPeak()
    {
        Level(5);
        Ready();
        // A force of 0.005 neither moves the ball nor counts a stroke, since the count is only 1
        // after the next shots.
        Shoot(0.005f);
        Assert.False(ball.moving);
        Shoot(0.3f);
        // Fired while the 0.3 shot is under way, so it is ignored.
        Shoot(0.9f);
        Assert.Equal(1, game.currentNumberOfStrokes);
        Engine.Run(() => ball.DoStopBall());
        // The ball is stopped, but the low clip's peak at 0.8 s has not been reached, so this shot
        // is ignored too; after 0.85 s more the next shot counts as the second stroke.
        Shoot(0.9f);
        Assert.Equal(1, game.currentNumberOfStrokes);
        Engine.RunFor(0.85f);
        Shoot(0.9f);
        Assert.Equal(2, game.currentNumberOfStrokes);
    }

    [Theory]
    [InlineData(0, false, false, true)]
    [InlineData(2, true, false, false)]
    public void Rule_StopOffersExtraShotsAtTwoAndFailsAtZero(int shots, bool complete, bool extra, bool failed)
    {
        Level(5);
        Ready();
        game.shotsAllowed = shots;
        game.isLevelComplete = complete;
        Engine.Run(() => ball.DoStopBall());
        Assert.Equal(extra, Shown("ExtraShotsMenu"));
        Assert.Equal(!extra, Shown("PlayMenu"));
        Assert.Equal(failed, Shown("LevelFailed"));
    }

    [Fact]
    public void Rule_HoleOnLastShotCompletesWithoutFailing()
    {
        // With one shot allowed, sinking it leaves no shots, yet the level must complete without
        // the failed menu.
        Level(1, 1);
        Solid("Hole", new Vector3(0, 0, 8), new Vector3(4, 1, 2), true).AddComponent<VictoryTrigger>();
        Ready();
        Shoot(0.9f);
        Assert.True(Engine.RunUntil(() => game.isLevelComplete, 3));
        Assert.True(Shown("LevelComplete"));
        Assert.False(Shown("LevelFailed"));
    }

    [Fact]
    public void Rule_OtherTerrainRespawnsOutOfBoundsWithoutSplash()
    {
        Level(5);
        Solid("Fence", new Vector3(0, 0, 8), new Vector3(10, 1, 2)).AddComponent<TerrainHit>();
        Ready();
        Shoot(1f);
        Assert.True(Engine.RunUntil(() => Shown("OBSound(Clone)"), 3));
        // The only shot started at the origin, so the respawn puts the ball back at zero.
        Assert.Equal(Vector3.zero, ball.transform.position);
        Assert.True(game.outOfBounds.activeSelf);
        Assert.False(game.waterHazard.activeSelf);
        Assert.False(Shown("Splash(Clone)"));
    }

    [Theory]
    [InlineData(20f, 1f)]
    [InlineData(5f, 0.5f)]
    public void Rule_SlowMoNeedsNearHoleAndFastBall(float holeZ, float force)
    {
        Level(5);
        // A hole 20 away at full force is too far and one 5 away at half force is too slow, so
        // SlowMo must leave timeScale at 1.
        Make<HoleTagger>().transform.position = new Vector3(0, 0, holeZ);
        Ready();
        Shoot(force);
        Engine.Run(() => ball.SlowMo());
        Assert.Equal(1f, Time.timeScale);
    }
}
