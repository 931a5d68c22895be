// Stand-in for the Play Games plugin and service (sign-in and leaderboards can't be had here):
// the platform signs in and reports through the client that the project's own
// PlayGamesClientFactory chooses; each client writes a line for what it would do.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
        IPlayGamesClient client;

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return this; } }

        public void Authenticate(Action<bool> callback)
        {
            client = PlayGamesClientFactory.GetPlatformPlayGamesClient(PlayGamesClientConfiguration.DefaultConfiguration);
            client.Authenticate(callback, false);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (client == null) callback(false);
            else client.SubmitScore(board, score, callback);
        }

        public void ShowLeaderboardUI(string board)
        {
            if (client != null) client.ShowLeaderboardUI(board);
        }
    }

    namespace OurUtils
    {
        public static class Logger
        {
            public static void d(string msg) { Debug.Log("[Play Games] " + msg); }
        }
    }

    namespace Android
    {
        /// <summary>The Android side of the client; nothing here calls its hooks.</summary>
        internal class AndroidClient : IClientImpl
        {
            public Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration() { return new Native.PInvoke.PlatformConfiguration(); }
            public TokenClient CreateTokenClient(string playerId, bool reset) { return null; }
            /// <summary>
            /// Gives success with empty stats at once in this stub, where the plugin asks the
            /// service for them.
            /// </summary>
            public void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback) { callback(CommonStatusCodes.Success, new PlayerStats()); }
        }
    }

    namespace Native
    {
        /// <summary>The device's client: sign-in succeeds, scores and boards are written.</summary>
        internal class NativeClient : IPlayGamesClient
        {
            bool signedIn;
            internal NativeClient(PlayGamesClientConfiguration config, IClientImpl clientImpl) { }

            /// <summary>
            /// Sign-in always succeeds at once in this stub, with no account or network, unlike the
            /// service, where it can fail or be cancelled.
            /// </summary>
            public void Authenticate(Action<bool> callback, bool silent)
            {
                signedIn = true;
                Debug.Log("[Play Games] signed in");
                callback(true);
            }

            public void SubmitScore(string board, long score, Action<bool> callback)
            {
                Debug.Log("[Play Games] report score " + score + " to " + board);
                // Sends no score anywhere; it reports success whenever Authenticate ran before,
                // unlike the service, which answers after the upload.
                callback(signedIn);
            }

            public void ShowLeaderboardUI(string board) { Debug.Log("[Play Games] show leaderboard " + board); }
        }

        namespace PInvoke
        {
            public class PlatformConfiguration { }
        }
    }

    namespace BasicApi
    {
        public interface IPlayGamesClient
        {
            void Authenticate(Action<bool> callback, bool silent);
            void SubmitScore(string board, long score, Action<bool> callback);
            void ShowLeaderboardUI(string board);
        }

        /// <summary>The editor's client: it refuses sign-in.</summary>
        public class DummyClient : IPlayGamesClient
        {
            public void Authenticate(Action<bool> callback, bool silent)
            {
                Debug.Log("[Play Games] sign-in refused in the editor");
                callback(false);
            }

            public void SubmitScore(string board, long score, Action<bool> callback) { callback(false); }
            public void ShowLeaderboardUI(string board) { }
        }

        public struct PlayGamesClientConfiguration
        {
            public static readonly PlayGamesClientConfiguration DefaultConfiguration = new PlayGamesClientConfiguration();
        }

        public enum CommonStatusCodes { Success = 0 }

        public class PlayerStats { }

        namespace Multiplayer
        {
            public class Invitation { }
        }
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class PendingResult<R> { }
    public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats { }
    public class Stats_LoadPlayerStatsResultObject { }
}
