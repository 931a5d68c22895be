/*
 * Runs the end of a round. It listens for the FAIL and SUCCESS events on EventService, saves
 * scores to Data and shows them in the result panel, and reports best scores to Play Games
 * leaderboards when GameValue.login is set. In level mode a failure reloads the level at once,
 * while endless failures and successes show FailPanel. The public handlers reload scenes, open
 * store pages or share a screenshot, and each handler sends an analytics event. Level scenes are
 * named Constants.Scene.GAME plus the stored current level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using Umeng;
using System.Collections.Generic;

public class Controller : MonoBehaviour {

    public GameObject FailPanel;
    public GameObject TimeValue;
    public GameObject shareBtn;
    public GameObject replayBtn;
    public GameObject nextBtn;

    public Text lastScore;
    public Text bestScore;
    public Text title;

    /// <summary>
    /// Static, so the count survives scene reloads. Each failure adds one, and an interstitial
    /// shows when the count equals Constants.Value.ads_show_onfail_count, after which it restarts
    /// from 0. With a threshold of 3, the first ad comes after two failures (1→2→3) and then after
    /// every three.
    /// </summary>
    private static int failCount = 1;

    private static Action<bool> pk;
    private static Action<bool> pl;

    /// <summary>
    /// Indexed by level - 1, so stage 1 maps to the first of the six leaderboards.
    /// </summary>
    private string[] leaderboards = new string[]{ GPGSIds.leaderboard_stage_1,
            GPGSIds.leaderboard_stage_2,
            GPGSIds.leaderboard_stage_3,
            GPGSIds.leaderboard_stage_4,
            GPGSIds.leaderboard_stage_5,
            GPGSIds.leaderboard_stage_6
        };

    void Awake() {
        EventService.Instance.GetEvent<MessageImp.FAIL>().Subscribe(fail);
        EventService.Instance.GetEvent<MessageImp.SUCCESS>().Subscribe(success);

        SoundManager.instance.playBgMusic();

        // share() only does anything on Android, so the button is hidden on every other platform.
        if (Application.platform != RuntimePlatform.Android) {
            shareBtn.SetActive(false);
        }
    }

    void OnDestroy() {
        EventService.Instance.GetEvent<MessageImp.FAIL>().Unsubscribe(fail);
        EventService.Instance.GetEvent<MessageImp.SUCCESS>().Unsubscribe(success);
    }

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void fail() {
        failCount += 1;
        if (failCount == Constants.Value.ads_show_onfail_count) {
            Debug.Log("==================");
            failCount = 0;
            Ads.instance.showInterstitialDelay(1.3f);
        }

        if (GameMode.mode == GameMode.MODE_ENDLESS) {//endless mode
            Ground.groundGenNum = 0;
            FailPanel.SetActive(true);
            // The follow length is cut to whole metres before it is saved and shown, so 123.7
            // becomes 123.
            float data = (int)Camera.main.GetComponent<FollowTarget>().getFollowLength();
            Data.saveEndlessBestScore(data);
            Data.saveLastScore(data);//for share
            lastScore.text = "LAST SCORE: " + data + "m";
            bestScore.text = "BEST SCORE: " + Data.getEndlessBestScore() + "m";
            nextBtn.SetActive(false);
            // Endless mode has no next button, so the replay button is anchored to the horizontal
            // centre instead.
            setInCenter(replayBtn.GetComponent<RectTransform>());

            if (GameValue.login) {
                // The best endless score goes through a string back to Int64, and the completion
                // callback ignores the result.
                Social.ReportScore(
                    Int64.Parse(Data.getEndlessBestScore() + ""),
                    GPGSIds.leaderboard_endless,
                    (bool result) => {
                    }
                );
            }
        } else {//level mode
            SceneManager.LoadScene(Constants.Scene.GAME + Data.getLevelCurrent());
        }

        // LoadScene only finishes later in the frame, so in level mode this object and TimeValue
        // still exist when the event data is read.
        Dictionary<string, string> eventValue = new Dictionary<string, string>();
        eventValue.Add("level", Data.getLevelCurrent() + "");
        if (GameMode.mode == GameMode.MODE_LEVEL) {
            eventValue.Add("time", (int)TimeValue.GetComponent<TimeCount>().getTimeCount() + "");
        } else {
            eventValue.Add("length", (int)Camera.main.GetComponent<FollowTarget>().getFollowLength() + "");
        }
        eventValue.Add("mode", GameMode.mode == GameMode.MODE_ENDLESS ? "endless" : "level");
        Umeng.Analytics.Event("8", eventValue);
    }

    void success() {
        // Invoke finds showResult by name 3.8 seconds later, so renaming that method silently
        // stops the result panel from appearing.
        Invoke("showResult",3.8f);
    }

    void showResult() {
        FailPanel.SetActive(true);
        float spendTime = TimeValue.GetComponent<TimeCount>().getTimeCount();
        int level = Data.getLevelCurrent();
        Data.saveBestScore(level, spendTime);
        Data.saveLastScore(spendTime);//for share
        lastScore.text = "LAST SCORE: " + spendTime;
        bestScore.text = "BEST SCORE: " + Data.getBestScore(level);
        if (title != null) {
            title.text = Constants.String.CONGRATULATIONS;
        }
        // Below the last stage, the next level is unlocked. On the final stage there is no next
        // level, so that button is hidden and replay is centred.
        if (level < Constants.Value.STAGE_COUNT) {
            Data.saveLevel(level + 1);
        } else {//last level to limit or move nextbtn to center
            nextBtn.SetActive(false);
            setInCenter(replayBtn.GetComponent<RectTransform>());
        }

        if (GameValue.login) {
            // The stored best is reported in hundredths and rounded, so 12.347 becomes 1235.
            Social.ReportScore(
                (long)Mathf.Round(Data.getBestScore(level) * 100),
                leaderboards[ level - 1 ],
                (bool result) => {
                }
            );
        }

        Dictionary<string, string> eventValue = new Dictionary<string, string>();
        eventValue.Add("level", Data.getLevelCurrent() + "");
        eventValue.Add("time", (int)TimeValue.GetComponent<TimeCount>().getTimeCount() + "");
        Umeng.Analytics.Event("9", eventValue);
        // Ground.groundGenNum sets the endless obstacle density, so it is reset here as well as in
        // fail.
        if (GameMode.mode == GameMode.MODE_ENDLESS) {//reset endless ground gen num while game over manually
            Ground.groundGenNum = 0;
        }
    }

    /// <summary>
    /// Only the horizontal anchors change, both to 0.5, and the vertical ones stay. anchorMin and
    /// anchorMax are structs, so they are copied, edited and assigned back.
    /// </summary>
    private void setInCenter(RectTransform txtRect) {
        Vector2 anchorMax = txtRect.anchorMax;
        Vector2 anchorMin = txtRect.anchorMin;
        anchorMax.x = 0.5f;
        anchorMin.x = 0.5f;
        txtRect.anchorMax = anchorMax;
        txtRect.anchorMin = anchorMin;
    }

    public void  replay() {
        if (GameMode.mode == GameMode.MODE_ENDLESS) {
            SceneManager.LoadScene(Constants.Scene.GAME_ENDLESS);
        } else {
            SceneManager.LoadScene(Constants.Scene.GAME + Data.getLevelCurrent());
        }

        Dictionary<string, string>  eventValue = new Dictionary<string, string>();
        eventValue.Add("mode", GameMode.mode == GameMode.MODE_ENDLESS ? "endless" : "level");
        Umeng.Analytics.Event("6",eventValue);
    }

    public void  next() {
        Data.saveLevelCurrent(Data.getLevelCurrent() + 1);
        SceneManager.LoadScene(Constants.Scene.GAME + Data.getLevelCurrent());
        Umeng.Analytics.Event("7");
    }

    public void  share() {
        SoundManager.instance.playClick();
        Umeng.Analytics.Event("4");

        if (Application.platform == RuntimePlatform.Android) {
            string shareContent = "I have found a super funny game that use voice to control, Lol! it's so amazing. Wanna try? Free download from: https://play.google.com/store/apps/details?id=" + AndroidAPI.getPackageName();
            // The multipliers 0 and 1 make the rectangle cover the whole screen from the
            // bottom-left corner.
            Rect captureRect = new Rect(Screen.width * 0, Screen.height * 0, Screen.width * 1, Screen.height * 1);
            // Requires a scene object named water_mask that has a Camera, which is passed to the
            // capture as a second camera. Sharing only happens when the capture returns non-null,
            // and it uses the file at persistentDataPath/Screenshot.png.
            GameObject waterMark = GameObject.Find("water_mask");
            if (ScreenCapture.CaptureCamera(Camera.main, waterMark.GetComponent<Camera>(), captureRect) != null) {
                AndroidAPI.Share(shareContent, Application.persistentDataPath + "/Screenshot.png");
            }
        }
    }

    public void  rate() {
        SoundManager.instance.playClick();
        Application.OpenURL("http://fanpage.example/examplegames");
        Umeng.Analytics.Event("3");
    }

    public void  gp() {
        SoundManager.instance.playClick();
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + AndroidAPI.getPackageName());
        Umeng.Analytics.Event("5");
    }

    public void  back() {
        SoundManager.instance.playClick();
        SceneManager.LoadScene(Constants.Scene.START);
        Umeng.Analytics.Event("10");
    }

    public void  showRank() {
        if (GameValue.login) {
            string leaderboard = GPGSIds.leaderboard_endless;
            // Mode 2 uses the endless board, and any other mode uses the current level's stage
            // board. The analytics event is sent whether or not the player is logged in.
            if (GameMode.mode != 2) {
                leaderboard = leaderboards[ Data.getLevelCurrent() - 1 ];
            }
            PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboard);
        }
        Dictionary<string, string> eventValue = new Dictionary<string, string>();
        eventValue.Add("login", GameValue.login ? "true" : "false");
        Umeng.Analytics.Event("13", eventValue);
    }

}
