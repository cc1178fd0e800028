// Stand-in for Google Play Games (GooglePlayGames) behind UnityEngine.Social, and for Unity
// Analytics: a local platform that signs in and keeps achievements and scores in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ILocalUser
    {
        public static PlayGamesPlatform Instance = new PlayGamesPlatform();
        public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public bool authenticated { get; private set; }

        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Social.Active = Instance;
            return Instance;
        }

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in always succeeds at once with no account, whereas Play Games can fail or ask
            // the player.
            authenticated = true;
            callback(true);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static GooglePlayGames.PlayGamesPlatform Active;
        static bool SignedIn => Active != null && Active.authenticated;
        public static ILocalUser localUser => Active;

        public static void ReportProgress(string id, double progress, Action<bool> callback)
        {
            if (SignedIn) Active.achievements[id] = progress;
            callback(SignedIn);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (SignedIn) Active.scores[board] = score;
            callback(SignedIn);
        }

        /// <summary>
        /// This logs the achievement ids instead of opening the Play Games screen.
        /// </summary>
        public static void ShowAchievementsUI() => Debug.Log("Play Games: achievements " + string.Join(", ", Active?.achievements.Keys ?? Enumerable.Empty<string>()));
        public static void ShowLeaderboardUI() => Debug.Log("Play Games: leaderboard " + string.Join(", ", Active?.scores.Select(s => s.Key + " " + s.Value) ?? Enumerable.Empty<string>()));
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string name, IDictionary<string, object> data) =>
            Debug.Log("Analytics: " + name + " " + string.Join(", ", data.Select(p => p.Key + p.Value)));
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
}
