/*
 * Plays the stages and the endless run end to end, with synthetic voices fed to the microphone.
 * Each test loads a scene (directly, or through Open and the start screen), moves the clock with
 * Wait or Until and checks the capsule, the grounds, the obstacles, the result panel, saved data
 * and printed lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PlayTests : Play
{
    /// <summary>
    /// The capsule is looked up by name on each call, because a stage reload replaces it.
    /// </summary>
    static GameObject Man() { return Find("man"); }
    static Rigidbody2D Body(GameObject go) { return go.GetComponent<Rigidbody2D>(); }

    /// <summary>Signs in on the start screen, then opens the stage.</summary>
    void Open(int stage)
    {
        // The current stage is saved before the start screen loads, so startGame opens it. The
        // short wait gives the new scene a frame.
        Data.saveLevelCurrent(stage);
        Load(Constants.Scene.START);
        Program.Click("startGame");
        Wait(0.02f);
    }

    [Fact]
    public void QuietStandsTalkingRunsShoutingJumpsAndAHeldShoutFloats()
    {
        // The voice is 1 s silent, 1.5 s at 0.33, 1 s silent and then 0.4 s at 0.95. The checks
        // below follow these parts in that order.
        Voice(1, 0, 1.5f, 0.33f, 1, 0, 0.4f, 0.95f);
        Load(Constants.Scene.GAME + 1);
        Wait(1);
        Assert.Equal(0, Man().transform.position.x);
        Wait(1.5f);
        Assert.InRange(Man().transform.position.x, 3, 5);
        // Talking moves the capsule along the ground without lifting it.
        Assert.Equal(-3.4f, Man().transform.position.y, 2);
        Wait(1);
        Assert.Equal(0, Body(Man()).velocity.x);
        Assert.Equal(0, Man().GetComponent<Animator>().GetInteger("status"));
        // Clears the captured text so the next check sees only what the shout prints.
        Output();
        Wait(0.2f);
        Assert.Contains("[speaker] play jump", Output());
        Assert.True(Body(Man()).velocity.y > 0);
        // The held shout leaves the body rising with gravity scale 0.3.
        Assert.Equal(0.3f, Body(Man()).gravityScale);
    }

    [Fact]
    public void WithoutAMicrophoneTheStageRunsAndTheCapsuleStands()
    {
        Microphone.devices = new string[0];
        // Runs on a background thread with a 10 s join, so a hang fails the test instead of
        // blocking the run.
        var run = new System.Threading.Thread(() => { Load(Constants.Scene.GAME + 1); Wait(1); }) { IsBackground = true };
        run.Start();
        Assert.True(run.Join(10000));
        // After 1 s the clock reads 0.9x s, so the stage runs even without a microphone.
        Assert.Matches("^00:00:9[0-9]$", Text("Time"));
        Assert.Equal(0, Man().transform.position.x);
    }

    [Fact]
    public void SliderStartsAtTheModesValueAndMovesTheThresholds()
    {
        Data.saveSensitive(0.2f);
        // A quiet voice at 0.06 loudness: below the threshold at sensitivity 0.2, so the capsule
        // stays put, but enough after the slider reaches 0.9.
        Voice(5, 0.06f);
        Load(Constants.Scene.GAME + 1);
        Wait(1);
        Assert.Equal(0.2f, One<UnityEngine.UI.Slider>().value);
        Assert.Equal(0, Man().transform.position.x);
        Program.Slide(0.9f);
        Wait(1);
        Assert.True(Man().transform.position.x > 2);
        Assert.Equal(0.9f, Data.getSensitive());
        // The slider on a stage saves only the stage sensitivity; the endless one keeps its
        // default of 0.8.
        Assert.Equal(0.8f, Data.getSensitiveEndless());
    }

    [Fact]
    public void TimerShowsTheElapsedTimeAndStopsOnSuccess()
    {
        Voice(20, 0.33f);
        Load(Constants.Scene.GAME + 1);
        Wait(2);
        Assert.Matches("^00:01:9[0-9]$", Text("Time"));
        Wait(6);
        string stopped = Text("Time");
        Wait(1);
        // By 8 s the stage is won and the clock has stopped, so a further second leaves its text
        // unchanged.
        Assert.Equal(stopped, Text("Time"));
    }

    [Fact]
    public void WinningAStageShowsTheResultUnlocksTheNextAndReportsTheBest()
    {
        Voice(20, 0.33f);
        Open(1);
        Assert.True(Until(() => Said("[speaker] play success")));
        // The result panel appears between 3.7 and 3.9 s after the success sound.
        Wait(3.7f);
        Assert.Null(Find("ResultTitle"));
        Wait(0.2f);
        Assert.Equal("YOU WIN ", Text("ResultTitle"));
        float best = Data.getBestScore(1);
        // On the first win, last and best are the same value.
        Assert.Equal("LAST SCORE: " + best, Text("LastScore"));
        Assert.Equal("BEST SCORE: " + best, Text("BestScore"));
        Assert.Equal(new[] { 1, 2 }, Data.getLevel());
        // Stage bests are reported in hundredths: for example, 12.34 gives 1234.
        Assert.Contains("[Play Games] report score " + Mathf.Round(best * 100) + " to " + GPGSIds.leaderboard_stage_1, Output());
        Assert.NotNull(Find("next"));
    }

    [Fact]
    public void WinningTheLastStageHidesNextAndCentresReplay()
    {
        Voice(20, 0.33f);
        Data.saveLevelCurrent(6);
        // Stage 6 is loaded directly and the capsule is placed at x 26, so it wins without
        // unlocking anything; levels stay {1}.
        Load(Constants.Scene.GAME + 6);
        Man().transform.position = new Vector3(26, -3.4f, 0);
        Assert.True(Until(() => Find("ResultTitle") != null));
        Assert.Null(Find("next"));
        // With next hidden, replay's anchor moves to the horizontal centre.
        Assert.Equal(0.5f, Find("replay").GetComponent<RectTransform>().anchorMin.x);
        Assert.Equal(new[] { 1 }, Data.getLevel());
    }

    [Fact]
    public void FallingIntoAGapReloadsTheStage()
    {
        Voice(20, 0.33f);
        Open(2);
        GameObject man = Man();
        Assert.True(Until(() => Said("[speaker] play dead")));
        Wait(0.1f);
        // The old capsule is destroyed (== null through Unity's equality), and the reloaded one
        // starts near x 0.
        Assert.True(man == null);
        Assert.InRange(Man().transform.position.x, 0, 1);
    }

    [Fact]
    public void TheFirstFailAndThenEverySecondShowAnInterstitialLaterAndANewOneLoads()
    {
        // The 60 s voice keeps the capsule running into the gap across three deaths. Play resets
        // failCount before each test.
        Voice(60, 0.33f);
        Open(2);
        Assert.True(Until(() => Said("play dead")));
        Output();
        Wait(1.2f);
        // The first death shows an ad between 1.2 and 1.4 s later, and a new one is loaded after
        // it. The second death shows none within 2 s, and the third shows one again.
        Assert.DoesNotContain("interstitial shown", Output());
        Wait(0.2f);
        Assert.Matches("interstitial shown(.|\\n)*interstitial loaded", Output());
        Assert.True(Until(() => Said("play dead")));
        Wait(2);
        Assert.DoesNotContain("interstitial shown", Output());
        Assert.True(Until(() => Said("play dead")));
        Wait(1.4f);
        Assert.Contains("interstitial shown", Output());
    }

    [Fact]
    public void FailingTheEndlessRunShowsDistanceAndBestAndReportsIt()
    {
        Voice(20, 0.33f);
        // The saved best of 5000 is above any distance reached here, so it stays. The seed fixes
        // the generated ground.
        Data.saveEndlessBestScore(5000);
        Random.InitState(1);
        Load(Constants.Scene.START);
        Program.Click("startGameEndless");
        Assert.True(Until(() => Find("LastScore") != null));
        float distance = Data.getLastScore();
        Assert.True(distance > 100);
        // Endless scores are distances in metres, and the best is reported as is, without scaling.
        Assert.Equal("LAST SCORE: " + distance + "m", Text("LastScore"));
        Assert.Equal("BEST SCORE: 5000m", Text("BestScore"));
        Assert.Null(Find("next"));
        Assert.Contains("[Play Games] report score 5000 to " + GPGSIds.leaderboard_endless, Output());
    }

    [Fact]
    public void AnObstacleKillsTheCapsuleAndStopsFallingGround()
    {
        Voice(20, 0.33f);
        Load(Constants.Scene.GAME + 5);
        // The capsule is placed at x 10, near the auto-falling ground, which starts it falling
        // below its rest height of -4.5.
        Man().transform.position = new Vector3(10, -3.4f, 0);
        Ground drop = Object.FindObjectsOfType<Ground>().Single(g => g.autoFall);
        Wait(0.5f);
        Assert.True(drop.transform.position.y < -4.5f);
        Output();
        // An obstacle one unit to the right of the capsule kills it.
        Object.Instantiate(Resources.Load<GameObject>("Prefabs/obstacle"), Man().transform.position + new Vector3(1, 0, 0), Quaternion.identity);
        Wait(0.1f);
        Assert.Contains("[speaker] play dead", Output());
        Assert.Equal(Vector2.zero, Body(Man()).velocity);
        Assert.Equal(3, Man().GetComponent<Animator>().GetInteger("status"));
        float stoppedAt = drop.transform.position.y;
        Wait(1);
        // After the death the falling ground stops where it was.
        Assert.Equal(stoppedAt, drop.transform.position.y);
    }

    [Fact]
    public void ResultPanelButtons()
    {
        Open(1);
        // The fail panel is opened directly, so its buttons can be clicked without playing.
        One<Controller>().FailPanel.SetActive(true);
        Output();
        Program.Click("share");
        Assert.Contains("[share] I have found a super funny game", Output());
        // Share writes a screenshot. Bytes 16 to 23 are the PNG width and height fields and are
        // compared as a whole.
        Assert.Equal(new byte[] { 0, 0, 7, 128, 0, 0, 4, 56 }, System.IO.File.ReadAllBytes(Application.persistentDataPath + "/Screenshot.png").Skip(16).Take(8));
        Program.Click("rate");
        Assert.Contains("[browser] open http://fanpage.example/examplegames", Output());
        Program.Click("gp");
        Assert.Contains("[browser] open https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier, Output());
        Program.Click("showRank");
        Assert.Contains("[Play Games] show leaderboard " + GPGSIds.leaderboard_stage_1, Output());
        // Next makes stage 2 current; stage 2 is recognised by its horizontally moving ground.
        Program.Click("next");
        Wait(0.02f);
        Assert.Equal(2, Data.getLevelCurrent());
        Assert.Contains(Object.FindObjectsOfType<Ground>(), g => g.moveH);
        One<Controller>().FailPanel.SetActive(true);
        Program.Click("replay");
        Wait(0.02f);
        Assert.Contains(Object.FindObjectsOfType<Ground>(), g => g.moveH);
        One<Controller>().FailPanel.SetActive(true);
        // Back returns to the start screen, which shows the saved stage 2.
        Program.Click("back");
        Wait(0.02f);
        Assert.Equal("STAGE 2", Text("Stage"));
    }

    [Fact]
    public void GroundsMoveFallAndCarryTheCapsule()
    {
        Load(Constants.Scene.GAME + 2);
        Ground ride = Object.FindObjectsOfType<Ground>().Single(g => g.moveH);
        // The capsule is placed 1.1 above the moving ground. Once it lands, it becomes the
        // ground's child, and its offset to the ground then holds to 2 decimals.
        Man().transform.position = ride.transform.position + new Vector3(0, 1.1f, 0);
        Wait(0.5f);
        Assert.Same(ride.transform, Man().transform.parent);
        float offset = Man().transform.position.x - ride.transform.position.x;
        Wait(0.5f);
        Assert.Equal(offset, Man().transform.position.x - ride.transform.position.x, 2);

        Load(Constants.Scene.GAME + 3);
        Ground lift = Object.FindObjectsOfType<Ground>().Single(g => g.moveY);
        Wait(1);
        Assert.True(lift.transform.position.y > -4);

        Load(Constants.Scene.GAME + 4);
        Ground fall = Object.FindObjectsOfType<Ground>().Single(g => g.fall);
        Man().transform.position = fall.transform.position + new Vector3(0, 1.1f, 0);
        // Stood on, the falling ground still has no Rigidbody2D after 2.9 s, but by 3.4 s it has
        // dropped below -4.6.
        Wait(2.9f);
        Assert.Null(fall.GetComponent<Rigidbody2D>());
        Wait(0.5f);
        Assert.True(fall.transform.position.y < -4.6f);

        Load(Constants.Scene.GAME + 5);
        Ground drop = Object.FindObjectsOfType<Ground>().Single(g => g.autoFall);
        Wait(1);
        // With no capsule near, the auto-falling ground stays at -4.5.
        Assert.Equal(-4.5f, drop.transform.position.y);
    }

    [Fact]
    public void ObstaclesWaitThenFallSlideStopOnThePlayerAndVanish()
    {
        Load(Constants.Scene.GAME + 6);
        Obstacle obstacle = One<Obstacle>();
        Wait(1);
        // Positions are compared as strings, which Vector3.ToString rounds, so float noise cannot
        // fail the test.
        Assert.Equal(new Vector3(16, -1, 0).ToString(), obstacle.transform.position.ToString());
        Man().transform.position = new Vector3(12, -3.4f, 0);
        Wait(1.5f);
        // With the capsule at x 12, the obstacle falls and slides left at about 0.92 units per
        // second.
        Assert.Equal(-0.92f, Body(obstacle.gameObject).velocity.x, 2);
        Assert.True(obstacle.transform.position.y < -1);
        Assert.True(Until(() => Said("[speaker] play dead"), 5));
        Wait(0.1f);
        Assert.Equal(Vector2.zero, Body(obstacle.gameObject).velocity);
        Man().transform.position = new Vector3(60, -3.4f, 0);
        // Once the capsule is far off, the obstacle stays for at least 3 s and is gone within 3.5
        // s more.
        Wait(3);
        Assert.NotNull(obstacle);
        Assert.True(Until(() => obstacle == null, 3.5f));
    }

    [Fact]
    public void EndlessMakesGroundAheadAndRemovesWhatIsBehind()
    {
        GameMode.mode = GameMode.MODE_ENDLESS;
        // Loading the endless scene directly keeps this count. Going through the start screen
        // would reset it to 0.
        Ground.groundGenNum = 40;
        Random.InitState(1);
        Load(Constants.Scene.GAME_ENDLESS);
        Wait(0.1f);
        float right = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
        Ground[] grounds = Object.FindObjectsOfType<Ground>();
        Assert.True(grounds.Length > 1);
        // At least one piece of ground reaches past the right edge of the screen. Every piece
        // after the first is 1 to 15 wide.
        Assert.True(grounds.Max(g => g.transform.position.x + g.GetComponent<Renderer>().bounds.extents.x) > right);
        Assert.All(grounds.Skip(1), g => Assert.InRange(g.transform.localScale.x, 1, 15));
        Assert.True(Object.FindObjectsOfType<Mountain>().Length > 1);
        // Removing the microphone input and gravity holds the capsule at x 200, y 0 while the
        // ground generates ahead of it.
        Object.Destroy(Find("MicrophoneInput"));
        Wait(0.02f);
        Body(Man()).gravityScale = 0;
        Man().transform.position = new Vector3(200, 0, 0);
        Wait(3);
        Assert.True(Ground.groundGenNum > 50);
        Assert.DoesNotContain(Object.FindObjectsOfType<Ground>(), g => g.transform.position.x < 150);
        Assert.Contains(Object.FindObjectsOfType<Renderer>(), r => r.tag == Constants.Tag.TAG_OBSTACLE);
        // Ground behind x 150 is removed, obstacles have spawned, and the length reads 1990 to
        // 2000 m at x 200.
        Assert.Matches("^(199[0-9]|2000)m$", Text("Length"));
    }

    [Fact]
    public void CameraFitsTheScreenAndFollowsBetweenItsBounds()
    {
        Load(Constants.Scene.GAME + 1);
        Wait(0.02f);
        // At a screen width of 1920, the orthographic size is 6.48, so the world view is 12.96
        // high (2 × 6.48) and 23.04 wide.
        Assert.Equal(6.48f, Camera.main.orthographicSize, 3);
        Vector2 size = Util.getScreenSizeInWorld();
        Assert.Equal(23.04f, size.x, 2);
        Assert.Equal(12.96f, size.y, 2);
        Object.Destroy(Find("MicrophoneInput"));
        Wait(0.02f);
        Body(Man()).gravityScale = 0;
        Man().transform.position = new Vector3(20, 10, 0);
        Wait(3);
        Assert.Equal(20, Camera.main.transform.position.x, 1);
        // The camera follows the capsule to x 20, but its y stops at the bound of 3.
        Assert.Equal(3, Camera.main.transform.position.y, 2);
    }

    /// <summary>
    /// 8.64 is 6.48 × 1920 / 1440, so a narrower screen keeps the same world width. A wider screen
    /// keeps the size of 6.48.
    /// </summary>
    [Theory]
    [InlineData(1440, 8.64f)]
    [InlineData(2160, 6.48f)]
    public void CameraKeepsTheWholeViewOnNarrowerAndWiderScreens(int width, float size)
    {
        Screen.width = width;
        Load(Constants.Scene.GAME + 1);
        Wait(0.02f);
        Assert.Equal(size, Camera.main.orthographicSize, 3);
    }
}
