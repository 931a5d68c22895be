/*
 * Checks the cross-promotion image, fetched through http_proxy from the local server that Play
 * starts: when it shows, how it is cached and how its buttons act. Real-time fetches need paced
 * Until loops, and Clone is the name Unity gives the instantiated promotion.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PromotionTests : Play
{
    const string Clone = "ImagePromotion(Clone)";

    static bool Shown() { return Find(Clone) != null; }

    [Fact]
    public void StartScreenShowsTheLandscapePromotionOnceAndOpensItsStore()
    {
        int clicks = 0;
        EventService.Instance.GetEvent<Messages.PROMOTION_CLICK>().Subscribe(() => clicks++);
        Load(Constants.Scene.START);
        // Paced, so the real-time fetch can finish while few frames pass.
        Assert.True(Until(Shown, 10, true));
        // The start screen uses the 192-wide image, placed under its Canvas without a reward.
        Assert.Equal(192, Find(Clone).GetComponent<Image>().sprite.rect.width);
        Assert.Same(Find("Canvas").transform, Find(Clone).transform.parent);
        Assert.Null(Find("Reward"));
        Program.Click("open");
        Assert.Contains("[browser] open https://play.google.com/store/apps/details?id=com.example.othergame", Output());
        Assert.False(Shown());
        // Open logs the other game's store page, hides the image and publishes PROMOTION_CLICK
        // once.
        Assert.Equal(1, clicks);
        Load(Constants.Scene.START);
        Until(Shown, 2, true);
        // Within one run the promotion shows once: a second start screen gets none in 2 s, and
        // Until's result is ignored.
        Assert.False(Shown());
    }

    [Fact]
    public void PromotionIsCachedAndTheOwnPackageGetsTheBackup()
    {
        Image loaded = null;
        System.Action<Image> onLoaded = image => loaded = image;
        EventService.Instance.GetEvent<Messages.PROMOTION_LOADED>().Subscribe(onLoaded);
        try
        {
            // Posing as the promoted game's own package makes the server give the backup image,
            // 108 wide.
            Application.bundleIdentifier = "com.example.othergame";
            PromotionHttp.instance.getPromotion(true);
            Assert.True(Until(() => loaded != null, 10, true));
            Assert.Equal(108, loaded.sprite.rect.width);
            Assert.Equal("https://play.google.com/store/apps/details?id=com.example.backupgame", loaded.GetComponent<PromotionCs>().url);
            // The cache file name is the URL's string hash plus .png. The hash is computed in the
            // same process, where it matches the one the game used.
            string cached = Application.persistentDataPath + "/" + "http://api.promo-server.example/ads/images/backup_portrait.png".GetHashCode() + ".png";
            Assert.True(File.Exists(cached));

            // The cached file is replaced with a 10 × 10 PNG, so a width of 10 proves the second
            // fetch reads the cache.
            File.WriteAllBytes(cached, ScreenCapture.CaptureScreenshot2(new Rect(0, 0, 10, 10)).EncodeToPNG());
            loaded = null;
            PromotionHttp.instance.getPromotion(true);
            Assert.True(Until(() => loaded != null, 10, true));
            Assert.Equal(10, loaded.sprite.rect.width);

            GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
            PromotionHttp.instance.showFullScreen(canvas.transform, loaded, "reward");
            Transform shown = canvas.transform.Find(Clone);
            // Showing on a fresh canvas fills in the reward text and sets offsetMax to (5, 5).
            Assert.Equal("reward", shown.Find("Reward").Find("Reward_txt").GetComponent<Text>().text);
            Assert.Equal(new Vector2(5, 5), shown.GetComponent<RectTransform>().offsetMax);
        }
        finally
        {
            // Application and EventService are shared by every test, so both are restored here.
            Application.bundleIdentifier = "com.example.voicecapsule";
            EventService.Instance.GetEvent<Messages.PROMOTION_LOADED>().Unsubscribe(onLoaded);
        }
    }

    [Fact]
    public void DemoShowsTheRewardAndLogsTheModulesEvents()
    {
        Load(Scenes.DEMO);
        Assert.True(Until(Shown, 10, true));
        Assert.Equal("download award 200 diamonds", Text("Reward_txt"));
        Program.Click("close");
        Assert.False(Shown());
        Ads.instance.start(new Ads.AdsInfo("banner-id", "interstitial-id", ""));
        string said = Output();
        Assert.Contains("onPromotionClose", said);
        Assert.Contains("onInterstitialLoaded", said);
        // The demo logs each module's event. Its timer completes within 60 s of play.
        Wait(60);
        Assert.Contains("onTimerComplete", Output());
    }
}
