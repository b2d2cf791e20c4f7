// Quests of map 1 and the daily challenge: a quest completed in a run is announced, then rewarded at
// game over and saved; the quest log's pages; the daily reward claimed once a day.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Play;
using UnityEngine;
using Xunit;

public class QuestTests
{
	/// <summary>Launched earlier today with this save (as GameInit leaves it), then level1 up to its title,
	/// the guide declined.</summary>
	static Host Level1(GameSaveData save)
	{
		Host host = new Host();
		StringTable.Initialize();
		SoundManager.Initialize();
		SkillTable.Initialize();
		GameManager.myGameSaveData = save;
		GameManager.dateLastLaunched = DateTime.Now;
		DailyChallenge.Initialize();
		QuestManager.mapIndex = 1;
		host.Load("level1");
		Assert.True(host.WaitFor(() => GameManager.myState == GameManager.State.TITLE, 5));
		Assert.True(host.WaitFor(() => Host.Find("button_no") != null, 3));
		Assert.True(host.Press("button_no"));	// no guide
		host.Frames(30);
		return host;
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
		Host host = Level1(new GameSaveData());
		host.Tap();
		host.Frames(30);
		host.Tap();	// the first jump brushes the bush
		Assert.True(host.WaitFor(() => Host.Text("text_quest_toast") == "Touch a bush.", 3));
		Assert.Equal("1", Host.Text("text_quests_completed"));

		Assert.True(host.WaitFor(() => Host.Find("button_skip") != null, 15), GameManager.myState + string.Join("\n", host.Log));
		host.Frames(30);
		Assert.Equal("1", Host.Text("text_quests_completed"));
		Assert.True(host.Press("button_skip"));
		Assert.True(host.WaitFor(() => Host.Find("button_quest_next") != null, 15));
		Assert.Equal("Touch a bush.", Host.Text("text_quest_complete"));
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
		save.SetQuestMap(0, "0001".PadRight(64, '0'));	// TOUCHBUSH done in an earlier run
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

		Assert.True(host.Press("button_questlog_back"));
		Assert.True(host.WaitFor(() => Host.FindComponent<MenuQuestLog>() == null, 3));
		Assert.Equal(GameManager.State.HELP, GameManager.myState);
		Assert.NotNull(Host.Find("button_quest"));
		Assert.Empty(Engine.Exceptions);
	}
}
