// Stand-in for the Unity engine's social API (UnityEngine.Social and UnityEngine.SocialPlatforms):
// the sign-in and leaderboard service, shared with the Google Play stand-in. It answers from
// Application.internetReachability: sign-in succeeds when reachable.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        long value { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        IScore localUserScore { get; }
        void LoadScores(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            /// <summary>
            /// The stub gives a fixed name: any authenticated user is "Player", whereas Unity takes
            /// the name from the active social platform.
            /// </summary>
            public string userName { get { return authenticated ? "Player" : ""; } }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = Online;
                callback(authenticated);
            }
        }

        class Score : IScore
        {
            public long value { get; set; }
        }

        class Leaderboard : ILeaderboard
        {
            readonly Score score = new Score();
            public string id { get; set; }
            public IScore localUserScore { get { return score; } }

            public void LoadScores(Action<bool> callback)
            {
                bool ok = Online && user.authenticated;
                long best;
                if (ok && Scores.TryGetValue(id, out best)) score.value = best;
                callback(ok);
            }
        }

        static LocalUser user = new LocalUser();
        /// <summary>Best score reported to each leaderboard id.</summary>
        internal static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        /// <summary>Progress reported to each achievement id.</summary>
        internal static readonly Dictionary<string, double> Progress = new Dictionary<string, double>();
        internal static string Opened;

        static Social()
        {
            Engine.OnReset += () => { user = new LocalUser(); Scores.Clear(); Progress.Clear(); Opened = null; };
        }

        internal static bool Online { get { return Application.internetReachability != NetworkReachability.NotReachable; } }
        static bool Ready { get { return Online && user.authenticated; } }

        internal static void SignOut() { user.authenticated = false; }

        public static ILocalUser localUser { get { return user; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (Ready && (!Scores.TryGetValue(board, out best) || best < score)) Scores[board] = score;
            callback(Ready);
        }

        public static void ReportProgress(string id, double progress, Action<bool> callback)
        {
            double now;
            if (Ready) Progress[id] = Progress.TryGetValue(id, out now) ? Math.Max(now, progress) : progress;
            callback(Ready);
        }

        public static ILeaderboard CreateLeaderboard() { return new Leaderboard(); }

        public static void ShowLeaderboardUI() { Show("Leaderboard"); }
        public static void ShowAchievementsUI() { Show("Achievements"); }

        /// <summary>
        /// The stub only records the screen name and prints a line, whereas Unity opens the
        /// platform's own interface.
        /// </summary>
        static void Show(string screen)
        {
            Opened = screen;
            Console.WriteLine(screen + " screen opened");
        }
    }
}
