// The engine stand-in is one static world: tests run one at a time.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What GameInit's INIT leaves behind for a scene loaded directly.</summary>
static class Launched
{
	/// <summary>A host over statics put back as a fresh process has them.</summary>
	public static Play.Host NewHost(string prefsFile = null, bool offline = false)
	{
		GameStatics.Reset();
		return new Play.Host(prefsFile, offline);
	}

	/// <summary>The string, sound and skill tables, and a new save at this level.</summary>
	public static GameSaveData AtLevel(int level)
	{
		StringTable.Initialize();
		SoundManager.Initialize();
		SkillTable.Initialize();
		GameManager.myGameSaveData = new GameSaveData();
		GameManager.myGameSaveData.SetGameLevel(level);
		return GameManager.myGameSaveData;
	}

	/// <summary>A new host and save at this level with this purse and experience, the first-run notice
	/// and today's daily reward behind; "level1" loaded with the guide declined.</summary>
	public static Play.Host Level1(int level, long coins = 0, long gems = 0, long exp = 0)
	{
		Play.Host host = NewHost();
		PlayerPrefs.SetInt(GameConstants.RELEASE_FIRST_RUN, 1);
		GameSaveData save = AtLevel(level);
		save.SetCoinPurse(coins);
		save.SetGemPurse(gems);
		save.SetGameExp(exp);
		DailyChallenge.IsRewardsClaimed = true;
		Level1GuideDeclined(host);
		return host;
	}

	/// <summary>Loads a map scene directly, in the slot the map select gives it.</summary>
	public static void Map(Play.Host host, string scene)
	{
		QuestManager.mapIndex = Array.IndexOf(new[] { "level1", "boss1", "level2", "boss2" }, scene) + 1;
		host.Load(scene);
	}

	/// <summary>Loads "level1" and answers No to the guide's prompt, until the game takes input.</summary>
	public static void Level1GuideDeclined(Play.Host host)
	{
		Map(host, "level1");
		Assert.True(host.WaitFor(() => Play.Host.Find("button_no") != null, 3));
		Assert.True(host.Press("button_no"));
		Assert.True(host.WaitFor(() => GameManager.listenToInput, 3));
	}
}
