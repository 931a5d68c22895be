/*
 * Declares the callback delegates, ad sizes and settings interface used by the ad bridges. Each of
 * the three bridge families (ad view, interstitial, native) gets the same four shapes: a public
 * callback with no arguments, a public one with an error string, and internal versions of both
 * that also take an int uniqueId first. A native-ad validation callback reports a success flag,
 * and IAdSettingsBridge declares adding a test device and setting a URL prefix.
 */
namespace AudienceNetwork
{
    public delegate void FBAdViewBridgeCallback();
}
namespace AudienceNetwork
{
    public delegate void FBAdViewBridgeErrorCallback(string error);
}
namespace AudienceNetwork
{
    internal delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, string error);
}
namespace AudienceNetwork
{
    internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);
}
namespace AudienceNetwork
{
    /// <summary>
    /// The members have no explicit values, so they are 0, 1 and 2 in declaration order; reordering
    /// them changes those numbers.
    /// </summary>
    public enum AdSize
    {
        BANNER_HEIGHT_50,
        BANNER_HEIGHT_90,
        RECTANGLE_HEIGHT_250,
    }
}
namespace AudienceNetwork
{
    public delegate void FBInterstitialAdBridgeCallback();
}
namespace AudienceNetwork
{
    public delegate void FBInterstitialAdBridgeErrorCallback(string error);
}
namespace AudienceNetwork
{
    internal delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, string error);
}
namespace AudienceNetwork
{
    internal delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);
}
namespace AudienceNetwork
{
    public delegate void FBNativeAdBridgeCallback();
}
namespace AudienceNetwork
{
    public delegate void FBNativeAdBridgeErrorCallback(string error);
}
namespace AudienceNetwork
{
    internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error);
}
namespace AudienceNetwork
{
    internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);
}
namespace AudienceNetwork
{
    public delegate void FBNativeAdHandlerValidationCallback(bool success);
}
namespace AudienceNetwork
{
    internal interface IAdSettingsBridge
    {
        void addTestDevice(string deviceID);
        void setUrlPrefix(string urlPrefix);
    }
}
