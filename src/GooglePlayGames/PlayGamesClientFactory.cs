namespace GooglePlayGames
{
    using Android;
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.Native;

    /// <summary>Factory that produces the appropriate IPlayGamesClient.</summary>
    ///
    /// <remarks>Factory that returns the platform-specific IPlayGamesClient.</remarks>
    internal class PlayGamesClientFactory
    {
        internal static IPlayGamesClient GetPlatformPlayGamesClient(
            PlayGamesClientConfiguration config)
        {
            if (UnityEngine.Application.isEditor)
            {
                OurUtils.Logger.d("Creating IPlayGamesClient in editor, using DummyClient.");
                return new GooglePlayGames.BasicApi.DummyClient();
            }

            // This is executed on Android platform
            OurUtils.Logger.d("Creating Android IPlayGamesClient Client");
            return new NativeClient(config, new AndroidClient());
        }
    }
}
