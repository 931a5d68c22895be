// Stand-in for the Audience Network interstitial (ads can't be had here): it loads when asked and
// closes when shown, writing a line and raising its callback as the SDK would.
using System;
using UnityEngine;

namespace AudienceNetwork
{
    public class InterstitialAd
    {
        public FBInterstitialAdBridgeCallback InterstitialAdDidLoad;
        public FBInterstitialAdBridgeErrorCallback InterstitialAdDidFailWithError;
        public FBInterstitialAdBridgeCallback interstitialAdDidClose;
        readonly string placementId;

        public InterstitialAd(string placementId) { this.placementId = placementId; }

        public void Register(GameObject gameObject) { }

        public bool LoadAd()
        {
            Console.WriteLine("[ads] fb interstitial " + placementId + " loaded");
            InterstitialAdDidLoad?.Invoke();
            return true;
        }

        public bool Show()
        {
            Console.WriteLine("[ads] fb interstitial " + placementId + " shown");
            interstitialAdDidClose?.Invoke();
            return true;
        }
    }
}
