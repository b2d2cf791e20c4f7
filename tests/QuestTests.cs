// Quests of map 1 and the daily challenge: a quest completed in a run is announced, then rewarded at
// game over and saved; the quest log's pages, from a save made when the map had fewer quests; the
// daily reward claimed once a day.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Play;
using UnityEngine;
using Xunit;

public class QuestTests
{
	/// <summary>
	/// Launched earlier today (as GameInit leaves it: the save loaded from the prefs file when none is
	/// given, the daily challenge set up), then level1 up to its title with the guide declined. From
	/// level 10 the assistant leaves deaths to the game (no free revives).
	/// </summary>
	static Host Level1(GameSaveData save, string prefsFile = null)
	{
		Host host = Launched.NewHost(prefsFile);
		PlayerPrefs.SetInt("RELEASEFIRSTRUN", 1);
		StringTable.Initialize();
		SoundManager.Initialize();
		SkillTable.Initialize();
		GameManager.myGameSaveData = save ?? GameSaveData.LoadFromPlayerPref();
		GameManager.dateLastLaunched = GameManager.myGameSaveData.GetDateLastLaunched();
		DailyChallenge.Initialize();
		Launched.Level1GuideDeclined(host);
		return host;
	}

	/// <summary>Tap to start, fall to a spike, skip the continue prompt, tap through quest windows.</summary>
	static void RunToGameOver(Host host, Func<bool> stopAt)
	{
		host.Tap();
		Assert.True(host.WaitFor(() => Host.Find("button_skip") != null, 15));
		Assert.True(host.Press("button_skip"));
		Assert.True(host.WaitFor(() =>
		{
			if (GameManager.myState == GameManager.State.COMPLETE_QUEST) host.Tap();
			return stopAt();
		}, 20));
		host.Frames(2);
	}

	/// <summary>The descriptions of the quest log's rows on screen.</summary>
	static List<string> Rows()
	{
		List<string> rows = new List<string>();
		foreach (GameObject go in Engine.AllObjects())
		{
			WindowQuestDescription d = go.GetComponent<WindowQuestDescription>();
			if (d != null && go.activeInHierarchy) rows.Add(Regex.Replace(d.textQuestDescription.text, @"\s+", " ").Trim() + " | " + d.textLevelRequirement.text);
		}
		return rows;
	}

	[Fact]
	public void QuestDoneInARunIsAnnouncedOnceThenRewardedAtGameOverAndSaved()
	{
		GameSaveData save = new GameSaveData();
		save.SetGameLevel(10);
		Host host = Level1(save);
		host.Tap();	// the run starts with a jump that brushes the bush
		Assert.True(host.WaitFor(() => Host.Text("text_quest_toast")?.Trim() == "Touch a bush.", 5));
		Assert.Equal("1", Host.Text("text_quests_completed"));

		Assert.True(host.WaitFor(() => Host.Find("button_skip") != null, 15));
		host.Frames(30);
		Assert.Equal("1", Host.Text("text_quests_completed"));
		Assert.True(host.Press("button_skip"));
		Assert.True(host.WaitFor(() => Host.Find("button_quest_next") != null, 15));
		Assert.Equal("Touch a bush.", Host.Text("text_quest_complete").Trim());
		Assert.Equal("10", Host.Text("text_quest_reward_coins"));
		Assert.Equal("1", Host.Text("text_quest_reward_gems"));
		Assert.True(host.Press("button_quest_next"));
		Assert.True(host.WaitFor(() => GameManager.myState == GameManager.State.GAME_OVER_WAIT, 15));

		GameSaveData saved = GameSaveData.LoadFromPlayerPref();
		Assert.Equal('1', saved.GetQuestMap(0)[3]);	// TOUCHBUSH, the fourth quest of map 1
		Assert.Equal(1, saved.GetQuestMap(0).Split('1').Length - 1);
		Assert.Equal(1, saved.GetGemPurse());
		Assert.True(saved.GetCoinPurse() >= 10);
		Assert.Equal(GameManager.CoinPurse, saved.GetCoinPurse());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void QuestLogListsTheSavedQuestUnderCompletedAndAHigherLevelOneUnderLocked()
	{
		GameSaveData save = new GameSaveData();
		save.SetQuestMap(0, "0001");	// TOUCHBUSH done in an earlier run, saved when map 1 had four quests
		Host host = Level1(save);
		Assert.True(host.Press("button_pause"));
		Assert.True(host.Press("button_quest"));
		Assert.True(host.WaitFor(() => Rows().Count > 0, 3));
		Assert.Contains("Jump on 20 trees in one run. | LEVEL1", Rows());
		Assert.DoesNotContain(Rows(), r => r.StartsWith("Touch a bush."));

		Assert.True(host.Press("button_questlog_completed"));
		Assert.Equal(new[] { "Touch a bush. | LEVEL1" }, Rows());
		Assert.Equal("10", Host.Text("text_questlog_reward_coins"));
		Assert.Equal("1", Host.Text("text_questlog_reward_gems"));

		Assert.True(host.Press("button_questlog_locked"));
		Assert.Contains("Glide 5 times in one run. | LEVEL2", Rows());
		Assert.DoesNotContain(Rows(), r => r.EndsWith("LEVEL1"));
		Func<string, float> tint = row => Host.Find(row).GetComponent<WindowQuestDescription>().darkTint.GetComponent<UnityEngine.UI.Image>().color.a;
		Assert.True(host.Press("quest_row2"));	// rows are named by place; a click lights the row up
		Assert.Equal(0f, tint("quest_row2"));
		Assert.NotEqual(0f, tint("quest_row1"));

		Assert.True(host.Press("button_questlog_back"));
		Assert.True(host.WaitFor(() => Host.FindComponent<MenuQuestLog>() == null, 3));
		Assert.Equal(GameManager.State.HELP, GameManager.myState);
		Assert.NotNull(Host.Find("button_quest"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ScoreAtTheDailyTargetClaimsTheRewardOnceADay()
	{
		string prefs = Path.Combine(Path.GetTempPath(), "questtests_daily.txt");
		File.Delete(prefs);
		GameSaveData save = new GameSaveData();
		save.SetGameLevel(10);
		Host host = Level1(save, prefs);
		Assert.Equal(20, DailyChallenge.TargetScore);	// day 1 of DailyChallenges.xml
		DailyChallenge.TargetScore = 2;	// today's target within the short run's reach
		RunToGameOver(host, () => Host.Find("button_challenge_ok") != null);
		Assert.True(GameManager.Score >= 2);
		Assert.Equal("50", Host.Text("text_challenge_coins"));
		Assert.Equal("1", Host.Text("text_challenge_gems"));
		long coins = GameManager.CoinPurse, gems = GameManager.GemPurse;
		Assert.True(host.Press("button_challenge_ok"));
		Assert.True(host.WaitFor(() => Host.Find("button_retry") != null, 5));
		Assert.Null(Host.Find("button_challenge_ok"));
		GameSaveData saved = GameSaveData.LoadFromPlayerPref();
		Assert.Equal(coins + 50, saved.GetCoinPurse());
		Assert.Equal(gems + 1, saved.GetGemPurse());
		Assert.Equal(2, saved.GetDailyChallengeLevel());	// tomorrow: day 2
		Assert.True(saved.IsDailyChallengeCompleted());

		// launched again the same day: a run past the target ends without the window
		host = Level1(null, prefs);
		DailyChallenge.TargetScore = 2;
		RunToGameOver(host, () => Host.Find("button_retry") != null || Host.Find("button_challenge_ok") != null);
		Assert.True(GameManager.Score >= 2);
		Assert.Null(Host.Find("button_challenge_ok"));
		Assert.Equal(2, GameSaveData.LoadFromPlayerPref().GetDailyChallengeLevel());
		Assert.Empty(Engine.Exceptions);
		File.Delete(prefs);
	}
}
