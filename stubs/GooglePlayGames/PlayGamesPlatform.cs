// Stand-in for the Google Play Games plugin: one local player signs in at once, and each
// leaderboard keeps the scores reported to it (readable by tests through StandInScores).
// ShowLeaderboardUI prints each board with the player's best on standard output.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform s_instance;

        /// <summary>board id -> every score reported to it, in the order reported.</summary>
        public static readonly Dictionary<string, List<long>> StandInScores = new Dictionary<string, List<long>>();

        readonly PlayGamesLocalUser m_user = new PlayGamesLocalUser();

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (s_instance == null)
                    s_instance = new PlayGamesPlatform();
                return s_instance;
            }
        }

        public static void Activate()
        {
            Social.Active = Instance;
        }

        public ILocalUser localUser { get { return m_user; } }

        public void SignOut()
        {
            m_user.m_authenticated = false;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = m_user.authenticated && !string.IsNullOrEmpty(board);
            if (ok)
            {
                List<long> scores;
                if (!StandInScores.TryGetValue(board, out scores))
                {
                    scores = new List<long>();
                    StandInScores[board] = scores;
                }
                scores.Add(score);
            }
            if (callback != null)
                callback(ok);
        }

        public void ShowLeaderboardUI()
        {
            if (StandInScores.Count == 0)
                Console.WriteLine("leaderboard: no scores");
            foreach (string board in StandInScores.Keys)
                ShowLeaderboardUI(board);
        }

        /// <summary>Prints the board: the one player's best score on it.</summary>
        public void ShowLeaderboardUI(string board)
        {
            List<long> scores;
            bool any = StandInScores.TryGetValue(board, out scores) && scores.Count > 0;
            Console.WriteLine("leaderboard " + board + ": " + (any ? "LocalPlayer " + scores.Max() : "no scores"));
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>The one player of this device.</summary>
    public class PlayGamesLocalUser : ILocalUser
    {
        internal bool m_authenticated;
        Texture2D m_image;

        public bool authenticated { get { return m_authenticated; } }
        public string id { get { return m_authenticated ? "local-player-1" : string.Empty; } }
        public string userName { get { return m_authenticated ? "LocalPlayer" : string.Empty; } }
        public Texture2D image { get { return m_authenticated ? m_image : null; } }

        public void Authenticate(Action<bool> callback)
        {
            m_authenticated = true;
            // The player's picture: a blank square, as no photo is set on this device.
            if (m_image == null)
                m_image = new Texture2D(96, 96);
            if (callback != null)
                callback(true);
        }
    }
}
