/*
 * Declares internal Play Games plugin contracts: a client interface that creates platform
 * configuration and token clients and fetches player stats, a token client for email, access and
 * id tokens, and a progress-report delegate. It also defines public enums with fixed numbers for
 * data source and leaderboard collection, start and time span, plus interfaces mirroring Android
 * API types. A result callback is limited to types exposing getStatus, and the player-stats load
 * result is one such result type.
 */
namespace GooglePlayGames
{
    internal interface IClientImpl
    {
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();
        TokenClient CreateTokenClient(string playerId, bool reset);
        void GetPlayerStats(System.IntPtr apiClientPtr, System.Action<GooglePlayGames.BasicApi.CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);
    }
}
namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
}
namespace GooglePlayGames
{
    internal interface TokenClient
    {
        string GetEmail();
        /// <summary>
        /// Same name as the parameterless GetEmail, but this overload delivers the email with a
        /// status code through a callback rather than returning it.
        /// </summary>
        void GetEmail(System.Action<GooglePlayGames.BasicApi.CommonStatusCodes, string> callback);
        string GetAccessToken();
        void GetIdToken(string serverClientId, System.Action<string> idTokenCallback);
        void SetRationale(string rationale);
    }
}
namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        /// <summary>
        /// Values are set explicitly, so reordering members here or in the leaderboard enums keeps
        /// each member's number unchanged.
        /// </summary>
        ReadCacheOrNetwork = 0,
        ReadNetworkOnly = 1,
    }
}
namespace GooglePlayGames.BasicApi
{
    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
}
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardCollection
    {
        Public = 1,
        Social = 2,
    }
}
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2,
    }
}
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3,
    }
}
namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
        Status getStatus();
    }
}
namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// The constraint on R means every result passed to onResult exposes getStatus.
    /// </summary>
    public interface ResultCallback<R> where R : Result
    {
        void onResult(R arg_Result_1);
    }
}
namespace Com.Google.Android.Gms.Games.Stats
{
    public interface Stats
    {
        Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
    }
}
namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// Extending Result lets this type be used as R in ResultCallback.
    /// </summary>
    public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
    {
        PlayerStats getPlayerStats();
    }
}
