/*
 * Sample component that wires a game to the promotion and ad messages: Awake starts analytics,
 * subscribes handlers through EventService, requests a portrait promotion and starts a timer, and
 * OnDestroy removes the same handlers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class demo : MonoBehaviour {

	void Awake () {
		Umeng.Analytics.StartWithAppKeyAndChannelId ("YOUR_UMENG_APP_KEY","GP");


        EventService.Instance.GetEvent<Messages.PROMOTION_LOADED>().Subscribe(onPromotionLoaded);
        EventService.Instance.GetEvent<Messages.PROMOTION_CLICK>().Subscribe(onPromotionClick);
        EventService.Instance.GetEvent<Messages.PROMOTION_CLOSE>().Subscribe(onPromotionClose);

        EventService.Instance.GetEvent<Messages.ADS_INTERSTITIAL_LOADED>().Subscribe(onInterstitialLoaded);
        EventService.Instance.GetEvent<Messages.ADS_BANNER_LOADED>().Subscribe(onBannerLoaded);
        // The handlers are already in place when this request starts, so PROMOTION_LOADED, which
        // is published after the image download, reaches onPromotionLoaded.
        PromotionHttp.instance.getPromotion(true);

        Timer timer = Timer.createTimer("Timer");
        timer.startTiming(60,onTimerComplete,onTimerProgress,true,false,true);
    }

    void OnDestroy()
    {
        // EventService outlives this object, so without these calls it would keep invoking
        // handlers of a destroyed component.
        EventService.Instance.GetEvent<Messages.PROMOTION_LOADED>().Unsubscribe(onPromotionLoaded);
        EventService.Instance.GetEvent<Messages.PROMOTION_CLICK>().Unsubscribe(onPromotionClick);
        EventService.Instance.GetEvent<Messages.PROMOTION_CLOSE>().Unsubscribe(onPromotionClose);
        EventService.Instance.GetEvent<Messages.ADS_INTERSTITIAL_LOADED>().Unsubscribe(onInterstitialLoaded);
        EventService.Instance.GetEvent<Messages.ADS_BANNER_LOADED>().Unsubscribe(onBannerLoaded);
    }

    

    /// <summary>
    /// image is the shared prefab from PromotionHttp; showFullScreen places a copy of it on screen.
    /// </summary>
    private void onPromotionLoaded(Image image)
    {
        // Needs a scene object named Canvas; Find returns null otherwise and this line throws.
        PromotionHttp.instance.showFullScreen(GameObject.Find("Canvas").GetComponent<Transform>(), image, "download award 200 diamonds");
    }

    private void onPromotionClick()
    {
        Debug.Log("onPromotionClick");
    }

    private void onPromotionClose()
    {
        Debug.Log("onPromotionClose");
    }

    private void onInterstitialLoaded()
    {
        Debug.Log("onInterstitialLoaded");
    }

    private void onBannerLoaded()
    {
        Debug.Log("onBannerLoaded");
    }

    private void onTimerComplete()
    {
        Debug.Log("onTimerComplete");
    }

    private void onTimerProgress(float p)
    {

    }
}
