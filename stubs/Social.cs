// Stand-in for Unity's Social API backed by Google Play Games sign-in, achievements and leaderboards
// (UnityEngine.Social, GooglePlayGames): one signed-in local player; reports are kept in memory and call
// back with success; the two Show calls print what was reported.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine
{
    public static class Social
    {
        public class LocalUser
        {
            public bool authenticated = true;
        }

        public static readonly LocalUser localUser = new LocalUser();
        public static readonly List<string> achievements = new List<string>();
        public static readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!bestScores.TryGetValue(board, out long best) || score > best) bestScores[board] = score;
            Engine.Print(null, "[social] score " + score + " reported to " + board);
            callback(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!achievements.Contains(achievementID)) achievements.Add(achievementID);
            Engine.Print(null, "[social] achievement " + achievementID + " " + progress + "%");
            callback(true);
        }

        public static void ShowAchievementsUI() =>
            Engine.Print(null, "[social] achievements: " + (achievements.Count == 0 ? "none" : string.Join(", ", achievements)));
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public void ShowLeaderboardUI(string leaderboardId) =>
            Engine.Print(null, "[social] leaderboard " + leaderboardId + ": best score " +
                (Social.bestScores.TryGetValue(leaderboardId, out long best) ? best.ToString() : "none"));
    }
}
