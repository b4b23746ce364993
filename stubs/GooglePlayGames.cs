// Stand-in for the Google Play Games service (GooglePlayGames). No account or server is reached:
// sign-in succeeds with a user id while the network is reachable and fails while it isn't, and
// reported scores and achievements are kept for the run, for the two UIs to print.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform s_Instance;
        readonly PlayGamesLocalUser m_LocalUser = new PlayGamesLocalUser();

        public readonly List<long> scores = new List<long>();
        public readonly List<string> achievements = new List<string>();

        public static PlayGamesPlatform Instance { get { return s_Instance ?? (s_Instance = new PlayGamesPlatform()); } }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return m_LocalUser; } }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool bSuccess = Reachable();
            if (bSuccess && progress >= 100.0 && !achievements.Contains(achievementID))
            {
                achievements.Add(achievementID);
            }
            callback(bSuccess);
        }

        /// <summary>
        /// The board argument is ignored and every score goes into one list, unlike Google Play
        /// Games, which reports to the named leaderboard.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool bSuccess = Reachable();
            if (bSuccess)
            {
                scores.Add(score);
            }
            callback(bSuccess);
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine("[Achievements] " + string.Join(", ", achievements));
        }

        public void ShowLeaderboardUI()
        {
            List<long> board = new List<long>(scores);
            board.Sort((a, b) => b.CompareTo(a));
            Console.WriteLine("[Leaderboard] " + string.Join(", ", board));
        }

        public void SignOut()
        {
            m_LocalUser.authenticated = false;
        }

        bool Reachable()
        {
            return m_LocalUser.authenticated && Application.internetReachability != NetworkReachability.NotReachable;
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public string id { get; private set; } = string.Empty;

        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = Application.internetReachability != NetworkReachability.NotReachable;
            if (authenticated)
            {
                id = "player1";
            }
            callback(authenticated);
        }
    }
}
