/*
 * Tests the game's modules one at a time on a fresh program: the frame timer, the event service,
 * saved data, screen capture, ads and Play Games sign-in. Each test drives frames with Wait and
 * checks the exact lines the modules print, read back through Output.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class ModuleTests : Play
{
    /// <summary>
    /// Event types used only as keys for EventService.GetEvent. Count carries an int payload and
    /// Ping carries none.
    /// </summary>
    class Ping : EventBase { }
    class Count : EventBaseArg<int> { }

    /// <summary>
    /// Reads width and height from the PNG's IHDR chunk. After the 8-byte signature, the 4-byte
    /// length and the 4-byte type, bytes 16 to 19 and 20 to 23 hold them big-endian. For example,
    /// 0, 0, 1, 44 gives 256 + 44 = 300.
    /// </summary>
    static int[] PngSize(string file)
    {
        byte[] b = File.ReadAllBytes(file);
        return new[] { b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23] };
    }

    [Fact]
    public void TimerReportsProgressEachFrameAndCompletesAtTheEnd()
    {
        var progress = new List<float>();
        int completed = 0;
        Timer timer = Timer.createTimer("Timer");
        // Only the fifth argument differs from the repeating test below. With it false, the timer
        // completes once and then its object is destroyed.
        timer.startTiming(1, () => completed++, progress.Add, true, false, true);
        Wait(0.5f);
        Assert.Equal(0, completed);
        // Progress is sampled once per frame, so halfway through a one-second run the last value
        // only lands near 0.5.
        Assert.InRange(progress[progress.Count - 1], 0.45f, 0.51f);
        Wait(1);
        Assert.Equal(1, completed);
        Assert.Equal(1f, progress[progress.Count - 1]);
        // Uses == rather than Assert.Null because Unity's overloaded equality reports a destroyed
        // object as null while the C# reference still exists.
        Assert.True(timer == null);
    }

    [Fact]
    public void RepeatingTimerStartsAgainAndKeepsItsObject()
    {
        int completed = 0;
        Timer timer = Timer.createTimer("Timer");
        timer.startTiming(0.2f, () => completed++, p => { }, true, true, true);
        Wait(0.7f);
        // A 0.2 s period within 0.7 s completes at 0.2, 0.4 and 0.6 s, hence 3.
        Assert.Equal(3, completed);
        Assert.True(timer != null);
    }

    [Fact]
    public void EventServicePublishesToSubscribersOnceEach()
    {
        int pings = 0, total = 0;
        System.Action ping = () => pings++;
        System.Action<int> add = n => total += n;
        EventService.Instance.GetEvent<Ping>().Subscribe(ping);
        // The same delegate is subscribed twice, yet it runs once per publish, as the count of 1
        // below requires.
        EventService.Instance.GetEvent<Ping>().Subscribe(ping);
        EventService.Instance.GetEvent<Count>().Subscribe(add);
        EventService.Instance.GetEvent<Ping>().Publish();
        EventService.Instance.GetEvent<Count>().Publish(5);
        Assert.Equal(1, pings);
        Assert.Equal(5, total);
        EventService.Instance.GetEvent<Ping>().Unsubscribe(ping);
        EventService.Instance.GetEvent<Ping>().Publish();
        Assert.Equal(1, pings);
        // Clear empties only the Count event, so the later publish of 5 leaves the total at 5.
        EventService.Instance.GetEvent<Count>().Clear();
        EventService.Instance.GetEvent<Count>().Publish(5);
        Assert.Equal(5, total);
        EventService.Instance.GetEvent<Ping>().Subscribe(ping);
        EventService.Instance.ClearAll();
        EventService.Instance.GetEvent<Ping>().Publish();
        Assert.Equal(1, pings);
    }

    [Fact]
    public void DataKeepsTheBestOfEachKindAcrossARestart()
    {
        // Stage bests keep the lower value (20 over 30, 10 over 40), while the endless best keeps
        // the higher (50 over 40). Level 2 is saved twice but stored once.
        Data.saveBestScore(1, 20);
        Data.saveBestScore(1, 30);
        Data.saveBestScore(3, 40);
        Data.saveBestScore(3, 10);
        Data.saveEndlessBestScore(50);
        Data.saveEndlessBestScore(40);
        Data.saveLastScore(40);
        Data.saveLevel(2);
        Data.saveLevel(2);
        Data.saveLevel(4);
        Data.saveLevelCurrent(4);
        Data.saveSensitiveEndless(0.3f);
        string saved = Application.persistentDataPath;
        // Pointing the data path at an empty directory shows the defaults, so the values above are
        // read from files under that path. Restoring the path brings them back, as after a
        // restart.
        Application.persistentDataPath = Path.Combine(saved, "other");
        Assert.Equal(new[] { 1 }, Data.getLevel());
        Assert.Equal(0.5f, Data.getSensitive());
        Assert.Equal(0.8f, Data.getSensitiveEndless());
        Application.persistentDataPath = saved;
        Assert.Equal(20, Data.getBestScore(1));
        Assert.Equal(10, Data.getBestScore(3));
        // A stage with no saved best reads 0.
        Assert.Equal(0, Data.getBestScore(2));
        Assert.Equal(50, Data.getEndlessBestScore());
        Assert.Equal(40, Data.getLastScore());
        Assert.Equal(new[] { 1, 2, 4 }, Data.getLevel());
        Assert.Equal(4, Data.getLevelCurrent());
        Assert.Equal(0.3f, Data.getSensitiveEndless());
    }

    [Fact]
    public void ScreenCaptureWritesThePngOfTheRectAndReleasesTheCameras()
    {
        Camera camera = new GameObject("camera").AddComponent<Camera>(), mark = new GameObject("mark").AddComponent<Camera>();
        // Every capture writes this same file, so each PngSize call reads the latest one.
        string file = Application.persistentDataPath + "/Screenshot.png";
        Assert.Equal(300, ScreenCapture.CaptureScreenshot2(new Rect(0, 0, 300, 200)).width);
        Assert.Equal(new[] { 300, 200 }, PngSize(file));
        Assert.Equal(120, ScreenCapture.CaptureCamera(camera, new Rect(0, 0, 160, 120)).height);
        Assert.Equal(new[] { 160, 120 }, PngSize(file));
        ScreenCapture.CaptureCamera(camera, mark, new Rect(0, 0, 64, 48));
        Assert.Equal(new[] { 64, 48 }, PngSize(file));
        // After a capture, both cameras and the active render texture are back to null, so the
        // cameras draw to the screen again.
        Assert.Null(camera.targetTexture);
        Assert.Null(mark.targetTexture);
        Assert.Null(RenderTexture.active);
    }

    [Fact]
    public void AdsStartLoadAndShowWithTheirEvents()
    {
        int interstitials = 0, banners = 0;
        EventService.Instance.GetEvent<Messages.ADS_INTERSTITIAL_LOADED>().Subscribe(() => interstitials++);
        EventService.Instance.GetEvent<Messages.ADS_BANNER_LOADED>().Subscribe(() => banners++);
        Ads.instance.start(new Ads.AdsInfo("banner-id", "interstitial-id", ""));
        // Starting twice must still work; the checks need only the init line and at least one
        // interstitial load.
        Ads.instance.start(new Ads.AdsInfo("banner-id", "interstitial-id", ""));
        Assert.Contains("[ads] admob init banner-id interstitial-id", Output());
        Assert.True(interstitials > 0);
        // Showing the banner raises its loaded event once.
        Ads.instance.showBanner(0);
        Assert.Equal(1, banners);
        // Reset so that only loads after the delayed show are counted.
        interstitials = 0;
        Ads.instance.showInterstitialDelay(1);
        // With a one-second delay, nothing is shown at 0.9 s, and the ad appears by 1.1 s.
        Wait(0.9f);
        Assert.DoesNotContain("interstitial shown", Output());
        Wait(0.2f);
        Assert.Contains("[ads] interstitial shown", Output());
        // Closing the shown ad leads to exactly one new interstitial load.
        Assert.Equal(1, interstitials);
    }

    [Fact]
    public void PlayGamesSignsInThroughTheClientOfThePlatform()
    {
        bool? signedIn = null;
        PlayGamesPlatform.Activate();
        // In the editor, sign-in fails through the dummy client. Outside it, the Android client is
        // created and sign-in succeeds.
        Application.isEditor = true;
        Social.localUser.Authenticate(ok => signedIn = ok);
        Assert.False(signedIn);
        Assert.Contains("using DummyClient", Output());
        Application.isEditor = false;
        Social.localUser.Authenticate(ok => signedIn = ok);
        Assert.True(signedIn);
        Social.ReportScore(77, "board", ok => { });
        PlayGamesPlatform.Instance.ShowLeaderboardUI("board");
        string said = Output();
        Assert.Contains("Creating Android IPlayGamesClient Client", said);
        Assert.Contains("[Play Games] report score 77 to board", said);
        Assert.Contains("[Play Games] show leaderboard board", said);
    }
}
