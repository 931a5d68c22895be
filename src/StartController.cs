/*
 * Drives the start scene. Awake starts analytics, ads and a promotion request, activates Play
 * Games and background music, and reads the unlocked and selected stages from Data to set the
 * stage label and the arrow buttons. Start signs the player in once per process and, if that
 * succeeds, uploads saved best scores. Buttons call leftClick and rightClick to change and save
 * the selected stage, or startGame and startGameEndless to set GameMode.mode and load the matching
 * scene. A loaded promotion image is shown full screen at most once per process.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GooglePlayGames.BasicApi;
using System.Collections.Generic;

public class StartController : MonoBehaviour
{
    public GameObject left, right;
    public Text levelTxt, title, diable_tips;

    private int levelCurrent;
    private int[] levels;

    /// <summary>
    /// Static, so the promotion shows at most once per process even when the start scene is loaded
    /// again.
    /// </summary>
    static bool showPromotioned = false;

    void Awake()
    {

        Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "GP");


        Ads.AdsInfo ads = new Ads.AdsInfo("YOUR_AD_UNIT_ID_1", "YOUR_AD_UNIT_ID_2", string.Empty);
        Ads.instance.start(ads);

        // Paired with the Unsubscribe in OnDestroy so a destroyed controller gets no more
        // callbacks.
        EventService.Instance.GetEvent<Messages.PROMOTION_LOADED>().Subscribe(onPromotionLoaded);

        PromotionHttp.instance.getPromotion(false);

        GooglePlayGames.PlayGamesPlatform.Activate();
        SoundManager.instance.playBgMusic();

        levels = Data.getLevel();

        levelCurrent = Data.getLevelCurrent();

        // The left arrow hides on stage 1, and the right arrow shows only while more stages are
        // unlocked than the current number: with levels [1, 2, 3], stage 2 shows it and stage 3
        // hides it.
        left.SetActive(levelCurrent != 1);
        right.SetActive(levels.Length > levelCurrent);

        levelTxt.text = Constants.String.STAGE + levelCurrent;

        title.text = LanguageInfo.title;
        diable_tips.text = LanguageInfo.disable_tips;
    }

    void OnDestroy()
    {
        EventService.Instance.GetEvent<Messages.PROMOTION_LOADED>().Unsubscribe(onPromotionLoaded);
    }

    void onPromotionLoaded(Image image)
    {
        if (!showPromotioned)
        {

            showPromotioned = true;

            // Attaches the promotion to the object named "Canvas" in the current scene.
            PromotionHttp.instance.showFullScreen(GameObject.Find("Canvas").GetComponent<Transform>(), image, null);
        }
    }

    void Start()
    {
        // A failed sign-in leaves login false, so a later Start in the same process tries again.
        if (!GameValue.login)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                GameValue.login = success;

                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("success", GameValue.login ? "true" : "false");
                Umeng.Analytics.Event("14", dic);

                if (success)
                {

                    string[] id = { GPGSIds.leaderboard_stage_1, GPGSIds.leaderboard_stage_2, GPGSIds.leaderboard_stage_3, GPGSIds.leaderboard_stage_4, GPGSIds.leaderboard_stage_5, GPGSIds.leaderboard_stage_6 };

                    // Stages run from 1 to 6 while the id array starts at 0, hence id[i - 1].
                    for (int i = 1; i <= Constants.Value.STAGE_COUNT; i++)
                    {
                        if (Data.getBestScore(i) > 0)
                        {
                            // Stage times go up in hundredths through a string, so 12.5 becomes
                            // "1250" and then 1250; stages with no record (0) are skipped.
                            Social.ReportScore(long.Parse(Data.getBestScore(i) * 100 + string.Empty), id[i - 1], (bool result) =>
                            {
                            });
                        }
                    }

                    if (Data.getEndlessBestScore() > 0)
                    {
                        // The endless score is sent without scaling.
                        Social.ReportScore(long.Parse(Data.getEndlessBestScore() + string.Empty), GPGSIds.leaderboard_endless, (bool result) =>
                        {
                        });
                    }
                }
            });
        }
    }

    void Update()
    {

    }

    public void startGame()
    {
        GameMode.mode = GameMode.MODE_LEVEL;
        // The mode is set before loading so the game scene can read it, and the stage number picks
        // the scene, e.g. "SceneGame3"; the load happens on the next frame, so the sound and
        // analytics calls below still run.
        SceneManager.LoadScene(Constants.Scene.GAME + levelCurrent);

        SoundManager.instance.playClick();

        Dictionary<string, string> dic = new Dictionary<string, string>();
        // This reads the saved selection, which the arrow buttons keep equal to levelCurrent.
        dic.Add("level", Data.getLevelCurrent() + string.Empty);
        Umeng.Analytics.Event("11", dic);
    }

    public void startGameEndless()
    {
        GameMode.mode = GameMode.MODE_ENDLESS;
        SceneManager.LoadScene(Constants.Scene.GAME_ENDLESS);

        SoundManager.instance.playClick();
        Umeng.Analytics.Event("12");

        if (GameMode.mode == GameMode.MODE_ENDLESS)
        {
            // Resets the static counter on Ground before the endless scene starts.
            Ground.groundGenNum = 0;
        }

    }

    public void leftClick()
    {

        // No lower bound is checked here; this relies on the left button being hidden at stage 1.
        levelCurrent--;

        SoundManager.instance.playClick();

        left.SetActive(levelCurrent != 1);
        right.SetActive(levels.Length > levelCurrent);
        levelTxt.text = Constants.String.STAGE + levelCurrent;

        // Saved so the start scene reopens on this stage.
        Data.saveLevelCurrent(levelCurrent);


        Umeng.Analytics.Event("1");

    }

    public void rightClick()
    {

        // This relies on the right button being hidden once no further stage is unlocked.
        levelCurrent++;

        SoundManager.instance.playClick();

        left.SetActive(levelCurrent != 1);
        right.SetActive(levels.Length > levelCurrent);
        levelTxt.text = Constants.String.STAGE + levelCurrent;

        Data.saveLevelCurrent(levelCurrent);

        Umeng.Analytics.Event("2");
    }

}
