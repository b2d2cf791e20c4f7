using UnityEngine;
using System;
using Facebook.Unity;
using GooglePlayGames;

/// <summary>
/// Sign-in, cloud saves, achievements and leaderboards through Play Games, and the Facebook feed
/// share. Every call answers through its callback or the is*Success flags, which the callers poll.
/// </summary>
public static class SocialPlatform
{
	// The quest data goes to a slot of its own beside the game data.
	private static string QuestFileName
	{
		get { return GameConstants.CLOUD_FILENAME + "_quest"; }
	}

	/// <summary>
	/// Signed in. ProcessSignIn and SignOut keep it up to date; GameInit also sets it.
	/// </summary>
	public static bool IsOnline
	{
		get;
		set;
	}

	public static bool isSigningIn
	{
		get;
		private set;
	}

	public static bool isLoadingSuccess
	{
		get;
		private set;
	}

	public static bool isSaveSuccess
	{
		get;
		private set;
	}

	public static bool isQuestSaveSuccess
	{
		get;
		private set;
	}

	public static void Initialize()
	{
		isSigningIn = false;
		Debug.Log("SocialPlatform initialized");
	}

	//========================================================================
	/// <summary>
	/// Always calls back, with whether the player is now signed in.
	/// </summary>
	public static void ProcessSignIn(Action<bool> callback)
	{
		isSigningIn = true;
		PlayGamesPlatform.Authenticate(success => {
			isSigningIn = false;
			IsOnline = success;
			if (callback != null) callback(success);
		});
	}

	public static void SignOut(Action<bool> callback)
	{
		PlayGamesPlatform.SignOut();
		IsOnline = false;
		if (callback != null) callback(true);
	}

	public static string GetUsername()
	{
		return PlayGamesPlatform.UserName ?? string.Empty;
	}

	public static bool CheckInternet()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	//========================================================================
	/// <summary>
	/// Writes the game data to the cloud; does nothing while offline.
	/// </summary>
	public static void SaveToCloud()
	{
		if (!IsOnline || !CheckInternet()) return;

		isSaveSuccess = false;
		GameManager.CloudSaveTriggered = true;
		PlayGamesPlatform.SaveGame(GameConstants.CLOUD_FILENAME, GameManager.myGameSaveData.ToBytes(), success => {
			isSaveSuccess = success;
		});
	}

	/// <summary>
	/// Merges the cloud game data into the local save (null when there is none yet) and takes the
	/// cloud quest data, then sets isLoadingSuccess. A failed read leaves it false.
	/// </summary>
	public static void LoadFromCloud()
	{
		isLoadingSuccess = false;
		PlayGamesPlatform.LoadGame(GameConstants.CLOUD_FILENAME, (success, data) => {
			if (!success) return;
			GameSaveData.ProcessCloudData(data);

			PlayGamesPlatform.LoadGame(QuestFileName, (questSuccess, questData) => {
				// Without cloud quest data the placeholder from GameInit stays.
				if (questSuccess && questData != null) {
					QuestManager.CloudQuestData = questData;
				}
				isLoadingSuccess = true;
			});
		});
	}

	/// <summary>
	/// Writes the quest data to the cloud; does nothing while offline.
	/// </summary>
	public static void QuestSaveState(byte[] data)
	{
		if (!IsOnline || !CheckInternet()) return;

		isQuestSaveSuccess = false;
		GameManager.CloudQuestSaveTriggered = true;
		PlayGamesPlatform.SaveGame(QuestFileName, data, success => {
			isQuestSaveSuccess = success;
		});
	}

	//========================================================================
	/// <summary>
	/// Reports all of the achievement's steps, which unlocks it.
	/// </summary>
	public static void UnlockAchievement(GameAchievement achievement)
	{
		if (achievement == null || !IsOnline) return;
		PlayGamesPlatform.IncrementAchievement(achievement.ID, achievement.maxSteps, achievement.maxSteps, null);
	}

	public static void UnlockAchievement(string achievementId)
	{
		if (string.IsNullOrEmpty(achievementId) || !IsOnline) return;
		PlayGamesPlatform.UnlockAchievement(achievementId, null);
	}

	public static void PostToLeaderboard(string leaderboardId, long score)
	{
		if (!IsOnline) return;
		PlayGamesPlatform.ReportScore(leaderboardId, score, null);
	}

	public static void ShowLeaderboardUI(string leaderboardId)
	{
		PlayGamesPlatform.ShowLeaderboardUI(leaderboardId);
	}

	public static void ShowAchievementsUI()
	{
		PlayGamesPlatform.ShowAchievementsUI();
	}

	//========================================================================
	/// <summary>
	/// Posts a feed story; the callback's result has a null Error on success.
	/// </summary>
	public static void FacebookShare(string name, string picture, string description, string caption, string link,
	                                 FacebookDelegate<IShareResult> callback)
	{
		FB.FeedShare(string.Empty, ToUri(link), name, caption, description, ToUri(picture), string.Empty, result => {
			if (callback != null) callback(result);
		});
	}

	private static Uri ToUri(string s)
	{
		Uri uri;
		return Uri.TryCreate(s, UriKind.Absolute, out uri) ? uri : null;
	}

	public static void LogException(Exception e)
	{
		Debug.LogError("SocialPlatform: " + e.GetType().Name + ": " + e.Message);
	}
}
