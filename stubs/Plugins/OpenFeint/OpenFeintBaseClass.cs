// Stand-in for the game's OpenFeint wrapper (OpenFeintBaseClass): prints what the game asks of OpenFeint.
using UnityEngine;

public static class OpenFeintBaseClass
{
	public static void Init() { Engine.Print("OpenFeint: init, player signed in"); }

	public static void ReportScore(int score, string leaderboardId) { Engine.Print("OpenFeint: score " + score + " to leaderboard " + leaderboardId); }

	public static void UpdateAchievement(int achievementId, float percentComplete, bool flag)
	{
		Engine.Print("OpenFeint: achievement " + achievementId + " at " + percentComplete + "%" + (flag ? " (flag set)" : ""));
	}

	public static void LaunchDashboardWithLeaderboardID(string leaderboardId) { Engine.Print("OpenFeint: dashboard for leaderboard " + leaderboardId); }

	public static void LaunchAchievements() { Engine.Print("OpenFeint: achievements dashboard"); }
}
