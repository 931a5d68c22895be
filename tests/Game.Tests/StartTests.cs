/*
 * Covers the start screen and the settings it feeds: stage choice, starting the game, Play Games
 * sign-in and score reports, language-dependent texts and thresholds, tips and background music.
 * Each test loads the start or a stage scene on the fresh state from Play and checks texts, saved
 * data and printed lines.
 */
using System.Globalization;
using System.Threading;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class StartTests : Play
{
    [Fact]
    public void StartScreenShowsTheSavedStageAndStartsTheServices()
    {
        Load(Constants.Scene.START);
        Assert.Equal("STAGE 1", Text("Stage"));
        Assert.Equal(LanguageInfo.title, Text("Title"));
        Assert.Equal(LanguageInfo.disable_tips, Text("DisableTips"));
        // With only stage 1 unlocked, neither arrow is shown.
        Assert.Null(Find("leftClick"));
        Assert.Null(Find("rightClick"));
        Assert.Same(PlayGamesPlatform.Instance, Social.Active);
        string said = Output();
        Assert.Contains("[analytics] start GP", said);
        Assert.Contains("[ads] admob init YOUR_AD_UNIT_ID_1 YOUR_AD_UNIT_ID_2", said);
        // Loading the start screen starts analytics, initialises ads with the placeholder unit ids
        // and loops the background music.
        Assert.Contains("[speaker] play background (looping)", said);

        Data.saveLevel(2);
        Load(Constants.Scene.START);
        // Unlocking stage 2 brings the right arrow.
        Assert.NotNull(Find("rightClick"));
    }

    [Fact]
    public void SignInReportsTheSavedBestsAndARefusalTriesAgainNextLoad()
    {
        Data.saveBestScore(2, 12.34f);
        Data.saveEndlessBestScore(226);
        Application.isEditor = true;
        // In the editor sign-in fails, so login stays false and nothing is reported.
        Load(Constants.Scene.START);
        Wait(0.1f);
        Assert.False(GameValue.login);
        Assert.DoesNotContain("report score", Output());

        Application.isEditor = false;
        Load(Constants.Scene.START);
        Wait(0.1f);
        Assert.True(GameValue.login);
        string said = Output();
        // On the next load outside the editor, sign-in succeeds and the saved bests are reported:
        // 12.34 as 1234 and the endless 226 as is.
        Assert.Contains("[Play Games] report score 1234 to " + GPGSIds.leaderboard_stage_2, said);
        Assert.Contains("[Play Games] report score 226 to " + GPGSIds.leaderboard_endless, said);
        // Stage 1 has no saved best, so nothing is reported for it.
        Assert.DoesNotContain(GPGSIds.leaderboard_stage_1, said);
    }

    [Fact]
    public void ArrowsChooseAmongUnlockedStagesAndSaveTheChoice()
    {
        Data.saveLevel(2);
        Load(Constants.Scene.START);
        Output();
        Program.Click("rightClick");
        Assert.Equal("STAGE 2", Text("Stage"));
        Assert.Equal(2, Data.getLevelCurrent());
        Assert.NotNull(Find("leftClick"));
        // At the last unlocked stage the right arrow goes, and a second right click leaves the
        // choice at 2.
        Assert.Null(Find("rightClick"));
        Assert.Contains("[speaker] play button", Output());
        Program.Click("rightClick");
        Assert.Equal(2, Data.getLevelCurrent());
        Program.Click("leftClick");
        Assert.Equal("STAGE 1", Text("Stage"));
        Assert.Equal(1, Data.getLevelCurrent());
    }

    [Fact]
    public void StartGameOpensTheChosenStageAndEndlessResetsTheGroundCount()
    {
        Data.saveLevel(2);
        Data.saveLevelCurrent(2);
        Load(Constants.Scene.START);
        Program.Click("startGame");
        Wait(0.02f);
        Assert.Equal(GameMode.MODE_LEVEL, GameMode.mode);
        // Stage 2 is recognised by its horizontally moving ground.
        Assert.Contains(Object.FindObjectsOfType<Ground>(), g => g.moveH);

        Load(Constants.Scene.START);
        Ground.groundGenNum = 7;
        Program.Click("startGameEndless");
        Wait(0.02f);
        Assert.Equal(GameMode.MODE_ENDLESS, GameMode.mode);
        // Starting the endless run resets the ground count from 7 to 0 and shows the Length text.
        Assert.Equal(0, Ground.groundGenNum);
        Assert.NotNull(Find("Length"));
    }

    [Fact]
    public void LanguageInfoChoosesTextsAndThresholdsByTheDeviceLanguage()
    {
        CultureInfo before = Thread.CurrentThread.CurrentUICulture;
        try
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-TW");
            // Runs the static initializer again, so LanguageInfo chooses its values for the
            // culture just set.
            typeof(LanguageInfo).TypeInitializer.Invoke(null, null);
            Assert.Equal("Images/shuiyin_fanti", LanguageInfo.water_mask_path);
            Assert.Equal(90, LanguageInfo.Jump_threshold_init);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("vi-VN");
            typeof(LanguageInfo).TypeInitializer.Invoke(null, null);
            Assert.Equal("Images/shuiyin_vn", LanguageInfo.water_mask_path);
            Assert.Equal(80, LanguageInfo.Jump_threshold_init);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr-FR");
            typeof(LanguageInfo).TypeInitializer.Invoke(null, null);
            // A culture that is neither zh-TW nor vi-VN gets the English tips.
            Assert.Equal("Keep walking with small voice. Jump with loud voice. ", LanguageInfo.tips);
        }
        finally
        {
            Thread.CurrentThread.CurrentUICulture = before;
            // Restores the culture and runs the initializer again, so later tests see the usual
            // values.
            typeof(LanguageInfo).TypeInitializer.Invoke(null, null);
        }
    }

    [Fact]
    public void TipsGoAfterFiveSecondsAndTheWatermarkFollowsTheLanguage()
    {
        Load(Constants.Scene.GAME + 1);
        Wait(0.1f);
        Assert.Equal(LanguageInfo.tips, Text("Tips"));
        Assert.Same(Resources.Load<Sprite>(LanguageInfo.water_mask_path), Find("water_mask").GetComponent<UnityEngine.UI.Image>().sprite);
        Wait(5);
        // The tips are removed once 5 more seconds have passed.
        Assert.Null(Find("Tips"));
    }

    [Fact]
    public void BackgroundStartsOnceAndGoesOnAcrossScenes()
    {
        Load(Constants.Scene.START);
        Program.Click("startGame");
        Wait(0.1f);
        Load(Constants.Scene.START);
        string said = Output();
        // Going from the start screen to a stage and back plays the background once; the click
        // adds the button sound.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(said, "play background"));
        Assert.Contains("[speaker] play button", said);
    }
}
