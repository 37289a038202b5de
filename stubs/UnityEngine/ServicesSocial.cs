// Stand-in for the Unity engine's social API (UnityEngine.Social and UnityEngine.SocialPlatforms):
// the calls go to the active platform; on this stand-in device that is the Play Games stand-in
// (stubs/GooglePlayGames), which signs in one local player and keeps the scores reported to it.
using System;

namespace UnityEngine
{
    public static class Social
    {
        static SocialPlatforms.ISocialPlatform s_active;

        public static SocialPlatforms.ISocialPlatform Active
        {
            get { return s_active ?? GooglePlayGames.PlayGamesPlatform.Instance; }
            set { s_active = value; }
        }

        public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }

        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
        string id { get; }
        string userName { get; }
        Texture2D image { get; }
        void Authenticate(Action<bool> callback);
    }
}
