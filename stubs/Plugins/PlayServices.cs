// Stand-in for the Play Games sign-in and leaderboard part of the Android native plugin. The
// service is not rebuilt: Connect connects at once, submitted scores and unlocked achievements are
// kept here, and the UI calls are logged.
using System.Collections.Generic;
using UnityEngine;

namespace SA.Common.Pattern
{
	public static class Singleton<T> where T : new()
	{
		public static readonly T Instance = new T();
	}
}

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }

public class GooglePlayConnection
{
	public static GPConnectionState State = GPConnectionState.STATE_DISCONNECTED;

	public void Connect()
	{
		State = GPConnectionState.STATE_CONNECTED;
		Debug.Log("Play Games: connected");
	}
}

public class GooglePlayManager
{
	public readonly Dictionary<string, long> SubmittedScores = new Dictionary<string, long>();
	public readonly List<string> UnlockedAchievements = new List<string>();

	public void ShowLeaderBoardsUI() { Debug.Log("Play Games: leaderboards shown"); }
	public void ShowAchievementsUI() { Debug.Log("Play Games: achievements shown"); }

	public void SubmitScoreById(string leaderboardId, long score)
	{
		SubmittedScores[leaderboardId] = score;
		Debug.Log("Play Games: score " + score + " submitted to " + leaderboardId);
	}

	public void UnlockAchievementById(string achievementId)
	{
		UnlockedAchievements.Add(achievementId);
		Debug.Log("Play Games: achievement " + achievementId + " unlocked");
	}
}
