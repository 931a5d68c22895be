namespace GooglePlayGames
{
    using UnityEngine;

    /// <summary>
    /// Plugin version allows us to keep constants which can be used for
    /// hard coded generated strings.
    /// </summary>
    public class PluginVersion
    {
        /// <summary>Version string that's useful for debuging.</summary>
        ///
        /// <remarks>
        /// A subset of these are exposed via the IPlayGamesClient interface.
        /// </remarks>
        public const string
                VersionKeyCPP = "00911",
                VersionKeyU5 = "00915",
                VersionKey27Patch = "00927a",
                VersionKeyJarResolver = "00928",
                VersionKeyNativeCRM = "00930",
                VersionKeyJNIStats = "00934",
                VersionKeyJarResolverDLL = "00935";

        public const int VersionInt = 2358;
        public const string VersionString = "0.9.36";
        public const string VersionKey = "00936";
        public const int MinGmsCoreVersionCode = 8487000;
        public const string PlayServicesVersionConstraint = "9+";
    }
}
