// Stand-in for the AdMob plugin and ad service (ads can't be had here): an interstitial becomes
// ready when loaded and closes when shown, a banner loads when shown; each writes a line and
// raises its event as the plugin would.
using System;

namespace admob
{
    public class Admob
    {
        public delegate void AdmobEventHandler(string eventName, string msg);

        public event AdmobEventHandler bannerEventHandler;
        public event AdmobEventHandler interstitialEventHandler;

        static readonly Admob instance = new Admob();
        bool interstitialReady;

        public static Admob Instance() { return instance; }

        public void initAdmob(string bannerID, string fullID) { Console.WriteLine("[ads] admob init " + bannerID + " " + fullID); }

        public void loadInterstitial()
        {
            Console.WriteLine("[ads] interstitial loaded");
            interstitialReady = true;
            interstitialEventHandler?.Invoke(AdmobEvent.onAdLoaded, "");
        }

        public bool isInterstitialReady() { return interstitialReady; }

        public void showInterstitial()
        {
            interstitialReady = false;
            Console.WriteLine("[ads] interstitial shown");
            interstitialEventHandler?.Invoke(AdmobEvent.onAdClosed, "");
        }

        public void showBannerRelative(AdSize size, int position, int marginY, string instanceName)
        {
            Console.WriteLine("[ads] banner " + size.width + "x" + size.height + " shown at " + position);
            bannerEventHandler?.Invoke(AdmobEvent.onAdLoaded, "");
        }
    }

    public class AdmobEvent
    {
        public const string onAdLoaded = "onAdLoaded";
        public const string onAdFailedToLoad = "onAdFailedToLoad";
        public const string onAdClosed = "onAdClosed";
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public readonly int width, height;
        AdSize(int width, int height) { this.width = width; this.height = height; }
    }
}
