/*
 * Picks and drives one ad network, Admob or Facebook Audience Network, behind a persistent
 * singleton component. start records the ad unit ids and starts Admob at once. onResponse, fed
 * with a fetched or cached JSON config by the GET coroutine, instead picks the network from the
 * device country, and requestFail falls back to Admob. Each start method sets inited and preloads
 * an interstitial, and the event handlers load a new one after a close or failure. showBanner and
 * showInterstitial act only after a start, dispatch on ADS_TYPE, and loads are announced through
 * EventService.
 */
using System;
using System.Collections;
using System.Reflection;
using AudienceNetwork;
using UnityEngine;
using UnityEngine.UI;
using admob;

public class Ads : MonoBehaviour
{

    private const string key_cache = "ads_cache";
    public static Ads instance;

    /// <summary>
    /// Runs on first access to Ads, so instance exists before any caller uses it; DontDestroyOnLoad
    /// keeps the object alive across scene loads.
    /// </summary>
    static Ads()
    {
        var instanceObj = new GameObject("Ads");
        DontDestroyOnLoad(instanceObj);
        instance = instanceObj.AddComponent<Ads>();
    }


	/// <summary>
	/// Set by startAdmob or startFB; until then showBanner and showInterstitial do nothing.
	/// </summary>
	private bool inited=false;
    private AdsInfo adsInfo;


    #region admob

    private static Admob.AdmobEventHandler bannerHandler;
    private static Admob.AdmobEventHandler interstitialHandler;

    #endregion

    #region facebook
    private InterstitialAd interstitialAd = null;
    private bool fbAdsLoaded = false;

    #endregion

    #region analyse
    private const int ADS_TYPE_ADMOB = 0;
    private const int ADS_TYPE_FB = 1;
    /// <summary>
    /// Active network: 0 Admob, 1 Facebook, -1 before any start; onResponse may copy in any other
    /// integer from the config's defaultAds, which matches neither show branch.
    /// </summary>
    private int ADS_TYPE = -1;
    #endregion

    /// <summary>
    /// adsInfo must be set before onResponse or requestFail run, because both read the ids from it.
    /// </summary>
    public void start(AdsInfo info)
    {
        this.ADS_TYPE = ADS_TYPE_ADMOB;
        adsInfo = info;

        this.startAdmob(adsInfo.admobBannerId, adsInfo.admobInterstitialId);
    }

    /// <summary>
    /// On a network error the copy cached by the last success is handed to action instead, and
    /// requestFail runs only when that lookup yields null; a successful body is cached before
    /// action runs.
    /// </summary>
    IEnumerator GET(Action<string> action)
    {
        string url = "http://api.promo-server.example/ads/data/adconfig.json";
        WWW request = new WWW(url);
        yield return request;
        if (request.error != null)
        {
            string info = PlayerPrefs.GetString(key_cache, null);
            if(info == null)
            {
                this.requestFail();
            }else{
                action(info);
            }
        }
        else
        {
            PlayerPrefs.SetString(key_cache, request.text);
            action(request.text);
        }
    }


    /// <summary>
    /// Android only; other platforms and any exception, such as bad JSON, a missing list or a null
    /// country, fall back to Admob through requestFail.
    /// </summary>
    private void onResponse(string result)
    {
        try {
            if (Application.platform == RuntimePlatform.Android)
            {
                var adConfigInfo = JsonUtility.FromJson<AdsConfigInfo>(result);

                string country = AndroidAPI.getCountry();
                bool found = false;
                // Matching ignores case and the admob list is checked first, so a country listed
                // as "US" in admob and "us" in fb gets Admob.
                foreach (string c in adConfigInfo.adconfig.admob)
                {
                    if (c.ToLower() == country.ToLower())
                    {
                        found = true;
                        this.ADS_TYPE = ADS_TYPE_ADMOB;
                        this.startAdmob(adsInfo.admobBannerId,adsInfo.admobInterstitialId);
                        break;
                    }
                }

                if (!found)
                {
                    foreach (string c in adConfigInfo.adconfig.fb)
                    {
                        if (c.ToLower() == country.ToLower())
                        {
                            found = true;
                            this.ADS_TYPE = ADS_TYPE_FB;
                            this.startFB(adsInfo.fbInterstitialId);
                            break;
                        }
                    }
                }

                // No list names the country, so defaultAds decides: 0 starts Admob, 1 starts
                // Facebook, and any other value starts nothing here.
                if (!found)
                {
                    this.ADS_TYPE = adConfigInfo.adconfig.defaultAds;
                    if (this.ADS_TYPE == ADS_TYPE_FB)
                    {
                        this.startFB(adsInfo.fbInterstitialId);
                    }
                    else if (this.ADS_TYPE == ADS_TYPE_ADMOB)
                    {
                        this.startAdmob(adsInfo.admobBannerId, adsInfo.admobInterstitialId);
                    }
                }
            }
            else
            {
                this.requestFail();
            }
        } catch (Exception)
        {
            this.requestFail();
        }
    }


    private void requestFail()
    {
        this.ADS_TYPE = ADS_TYPE_ADMOB;
        this.startAdmob(adsInfo.admobBannerId,adsInfo.admobInterstitialId);
    }


    /// <summary>
    /// inited is set first, so the show methods proceed as soon as this returns; the interstitial
    /// is preloaded so one can be ready by the first show.
    /// </summary>
    private void startAdmob(string bannerId,string interstitialId)
    {
        inited = true;
        Admob.Instance().initAdmob(bannerId, interstitialId);
        Admob.Instance().bannerEventHandler -= onBannerEvent;// once, however often the module starts
        Admob.Instance().interstitialEventHandler -= onInterstitialEvent;
        Admob.Instance().bannerEventHandler += onBannerEvent;
        Admob.Instance().interstitialEventHandler += onInterstitialEvent;
        Admob.Instance().loadInterstitial();
    }

    private void startFB(string interstitialId)
    {
        inited = true;
        // Each call builds a new ad object; the callbacks below call LoadAd after a failure or a
        // close, so a new ad is always requested, and fbAdsLoaded records that one is ready.
        interstitialAd = new InterstitialAd(interstitialId); 
        interstitialAd.Register(instance.gameObject);


        interstitialAd.InterstitialAdDidLoad = () => {
            Debug.Log("fb Interstitial ad loaded.");
            fbAdsLoaded = true;
            EventService.Instance.GetEvent<Messages.ADS_INTERSTITIAL_LOADED>().Publish();
        };

        interstitialAd.InterstitialAdDidFailWithError = (string error) => {
            Debug.Log("fb Interstitial ad failed to load with error: " + error);
            interstitialAd.LoadAd();
        };


        interstitialAd.interstitialAdDidClose = () => {
            Debug.Log("fb Interstitial ad closed.");
			interstitialAd.LoadAd();
        };

        interstitialAd.LoadAd();
    }

    /// <summary>
    /// adPosition is handed unchanged to showBannerRelative, with 0 as the offset.
    /// </summary>
    public void showBanner(int adPosition)
	{
        if (this.inited)
        {
            if (this.ADS_TYPE == ADS_TYPE_ADMOB)
            {
                Admob.Instance().showBannerRelative(admob.AdSize.Banner, adPosition, 0, "defaultBanner");
            }else if (this.ADS_TYPE == ADS_TYPE_FB)
            {
            }
        }
	}

    /// <summary>
    /// Invoke finds showInterstitial by name after delay seconds, so renaming that method breaks
    /// this without a compile error.
    /// </summary>
    public void showInterstitialDelay(float delay)
    {
        Invoke("showInterstitial", delay);
    }

    /// <summary>
    /// Only an ad that is already loaded is shown; otherwise the call is dropped, not queued.
    /// </summary>
    public void showInterstitial()
	{
        if (this.inited)
        {
            if (this.ADS_TYPE == ADS_TYPE_ADMOB)
            {
                if (Admob.Instance().isInterstitialReady())
                {
                    Admob.Instance().showInterstitial();
                    Umeng.Analytics.Event("showInterstitial");
                }
            }else if(this.ADS_TYPE == ADS_TYPE_FB)
            {
                if (this.fbAdsLoaded)
                {
                    // Cleared before Show so a second call cannot show the same ad; it is set
                    // again when the ad requested on close finishes loading.
                    this.fbAdsLoaded = false;
                    interstitialAd.Show();
                    Umeng.Analytics.Event("showInterstitial_fb");
                }
            }
        }
	}

    /// <summary>
    /// Loading again on close or on a failed load keeps one interstitial pending, and a failure is
    /// retried at once.
    /// </summary>
    private static void onInterstitialEvent(string eventName, string msg)
    {
        Debug.LogError("handler onAdmobEvent---" + eventName + "   " + msg);
        if (eventName.Equals(AdmobEvent.onAdLoaded)){
            EventService.Instance.GetEvent<Messages.ADS_INTERSTITIAL_LOADED>().Publish();
        } else if (eventName.Equals(AdmobEvent.onAdClosed) || eventName.Equals(AdmobEvent.onAdFailedToLoad))
        {
            Admob.Instance().loadInterstitial();
        }
    }

    private static void onBannerEvent(string eventName, string msg)
    {
        Debug.LogError("handler onAdmobBannerEvent---" + eventName + "   " + msg);
        if (eventName.Equals(AdmobEvent.onAdLoaded))
        {
            EventService.Instance.GetEvent<Messages.ADS_BANNER_LOADED>().Publish();
        }
    }






    /// <summary>
    /// JsonUtility needs [Serializable] and public fields named like the JSON keys: adconfig
    /// holding defaultAds, admob and fb.
    /// </summary>
    [Serializable]
    class AdsConfigInfo
    {
        public AdsConfig adconfig;
    }
    [Serializable]
    class AdsConfig
    {
        public int defaultAds;
        public string[] admob;
        public string[] fb;
	}



    /// <summary>
    /// Ad unit ids passed to start and read by every later start call.
    /// </summary>
    public class AdsInfo
    {
        public string admobBannerId;
        public string admobInterstitialId;
        public string fbInterstitialId;
        public AdsInfo(string admobBannerId,string admobInterstitialId,string fbInterstitialId)
        {
            this.admobBannerId = admobBannerId;
            this.admobInterstitialId = admobInterstitialId;
            this.fbInterstitialId = fbInterstitialId;
        }
    }
}
