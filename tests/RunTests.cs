// A run in a map scene: the first tap starts it and landings score, a tap on each landing reaches the
// next tree and the ground bounces a dropped monkey back up, passed cells go though none is left to
// come, the large bug pattern goes when its time is up, a hazard brings the continue
// prompt, Continue spends a gem and revives, Skip ends in the game over window and the save, a
// level-up's unlock notification waits for a tap, pause hides the power buttons and Play resumes after
// the countdown.
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

public class RunTests
{
	/// <summary>
	/// Loads "level1" with a save at this level, declines the assistant's title prompt and taps to
	/// start. From level 10 the assistant leaves deaths to the game (no free revive first).
	/// </summary>
	static Host StartRun(int level, long exp = 0, long gems = 0)
	{
		Host host = Launched.Level1(level, 0, gems, exp);
		host.Tap();
		Assert.Equal("NORMAL", Host.GameState());
		return host;
	}

	/// <summary>No more taps: the monkey drops to the floor and bounces until a trunk spike gets it.</summary>
	static void DieAtASpike(Host host)
	{
		Assert.True(host.WaitFor(() => Host.Find("button_continue") != null, 20));
	}

	/// <summary>Game over: dismisses the windows of quests done on the way with a tap.</summary>
	static void ToGameOverWindow(Host host)
	{
		Assert.True(host.WaitFor(() =>
		{
			if (Host.GameState() == "COMPLETE_QUEST") host.Tap();
			return Host.Find("button_retry") != null;
		}, 30));
	}

	[Fact]
	public void TapStartsTheRunAndALandingScores()
	{
		Host host = StartRun(1);
		Transform startTree = Host.Find("cell_start").transform;
		float x = startTree.position.x;

		Assert.True(host.WaitFor(() => GameManager.Score == 1, 2));
		Assert.Equal("1", Host.Text("text_score"));
		Assert.True(startTree.position.x < x - 2f);
	}

	[Fact]
	public void ATapOnEachLandingReachesTheNextTreeAndTheGroundBouncesTheMonkeyBackUp()
	{
		Host host = StartRun(1);
		PlayerCharacter pc = Host.FindComponent<PlayerCharacter>();
		GameObject missed = null;
		float lowest = 0f;

		// a tap as the monkey lands on each tree, but for the first tree without a spike past the
		// fifth: the monkey drops to the ground, bounces back onto a tree and goes on from there
		Assert.True(host.WaitFor(() =>
		{
			Assert.Equal("NORMAL", Host.GameState());
			lowest = System.Math.Min(lowest, pc.transform.position.y);
			if (missed == null && GameManager.Score >= 5 && pc.clearForJump && !pc.CurrentPlatform.GetComponentInParent<GameTree>().treeSpike.activeSelf)
				missed = pc.CurrentPlatform;
			if (pc.clearForJump && pc.CurrentPlatform != missed) host.Tap();
			return GameManager.Score >= 14;
		}, 25));
		Assert.True(lowest < -3f, "lowest " + lowest);
	}

	[Fact]
	public void WithEveryUsedCellOnCooldownThePassedCellsStillGo()
	{
		Host host = StartRun(1);
		CellGenerator cells = Host.FindComponent<CellGenerator>();
		foreach (Cell c in cells.GetComponentsInChildren<Cell>(true)) c.cooldown = 100000;	// a used cell waits out the run

		// while the world scrolls, each first cell in turn past the vanish marker (moved on as the
		// scroll would): the two queued cells come in, then none is left to come, and the passed
		// cells still go
		for (int i = 0; i < 3; i++)
		{
			Assert.True(host.WaitFor(() => GameManager.ScrollSpeed > 0, 1));
			Cell passing = cells.activeCellList[0];
			float dx = passing.transform.position.x - cells.vanishMarker.position.x + 0.5f;
			foreach (Cell c in cells.activeCellList) c.transform.position += Vector3.left * dx;
			host.Frames(2);
			Assert.DoesNotContain(passing, cells.activeCellList);
		}
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheLargeBugPatternGoesWhenItsTimeIsUp()
	{
		Host host = StartRun(1);
		CollectibleGenerator bugs = Host.FindComponent<CollectibleGenerator>();
		bugs.preferredSpawn = CollectibleGenerator.SpawnType.CYNEREL;
		// no trees: the monkey bounces on the ground and the world scrolls on
		CellGenerator cells = Host.FindComponent<CellGenerator>();
		cells.enabled = false;
		foreach (Cell c in cells.activeCellList) c.gameObject.SetActive(false);
		GameManager.Score = 11;	// bugs come past 10

		Assert.True(host.WaitFor(() => bugs.collectibleList.Count > 0, 1));
		GameObject first = bugs.collectibleList[0];
		string name = first.name;
		host.Wait(13);	// its 12 s are up and the next pattern has come
		Assert.True(first == null);
		Assert.Equal(bugs.collectibleList.Count, Engine.AllObjects().Count(go => go.name == name));
	}

	[Fact]
	public void AHazardBringsTheContinuePrompt()
	{
		Host host = StartRun(10, 0, 2);

		DieAtASpike(host);

		Assert.Equal("CONTINUE_PROMPT", Host.GameState());
		Assert.Equal(PlayerCharacter.State.GAMEOVER, Host.FindComponent<PlayerCharacter>().myState);
		Assert.True(host.WaitFor(() => Host.Text("text_continue_gems") == "2", 1));
	}

	[Fact]
	public void ContinueSpendsOneGemAndRevives()
	{
		Host host = StartRun(10, 0, 2);
		DieAtASpike(host);

		Assert.True(host.Press("button_continue"));
		Assert.True(host.WaitFor(() => Host.GameState() == "COUNTDOWN_RESUME", 10));
		Assert.Equal(1, GameManager.GemPurse);
		Assert.NotNull(Host.FindComponent<Halo>());
		Assert.True(host.WaitFor(() => Host.GameState() == "NORMAL", 4));
		Assert.NotEqual(PlayerCharacter.State.GAMEOVER, Host.FindComponent<PlayerCharacter>().myState);
		Assert.Equal("1", Host.Text("text_gems"));
	}

	[Fact]
	public void SkipLeadsToTheGameOverWindowAndTheSaveKeepsHighscoreAndPurse()
	{
		Host host = StartRun(10, 0, 2);
		DieAtASpike(host);

		Assert.True(host.Press("button_skip"));
		ToGameOverWindow(host);

		Assert.Equal("GAME_OVER_WAIT", Host.GameState());
		Assert.True(GameManager.Score > 0);
		Assert.Equal(GameManager.Score.ToString(), Host.Text("text_gameover_score"));
		GameSaveData saved = GameSaveData.LoadFromPlayerPref();
		Assert.Equal(GameManager.Score, saved.GetHighscore(0));
		Assert.Equal(GameManager.CoinPurse, saved.GetCoinPurse());
		Assert.True(saved.GetCoinPurse() >= 3);	// the bugs over the first gap
	}

	[Fact]
	public void ALevelUpShowsItsUnlockNotificationUntilTapped()
	{
		Host host = StartRun(10, GameManager.CalculateRequiredExp(10) - 1);
		DieAtASpike(host);
		Assert.True(host.Press("button_skip"));

		Assert.True(host.WaitFor(() => Host.GameState() == "NOTIFY_UNLOCK", 10));
		Assert.Equal(11, GameManager.Level);
		host.Wait(2.5f);
		Assert.Equal("NOTIFY_UNLOCK", Host.GameState());
		Assert.NotNull(Host.Find("button_notification_next"));

		host.Tap();
		Assert.True(host.WaitFor(() => Host.FindComponent<WindowNotification>() == null, 1));
		Assert.NotEqual("NOTIFY_UNLOCK", Host.GameState());
	}

	[Fact]
	public void PauseThenPlayResumesAfterTheCountdown()
	{
		Host host = Launched.Level1(6, 100);
		host.Tap();
		host.Wait(0.3f);

		Assert.True(host.Press("button_pause"));
		Assert.Equal("HELP", Host.GameState());
		Assert.Equal(0f, Time.timeScale);
		// the power buttons hide with the pause: they take no click
		Assert.False(host.Press("button_shield"));
		Assert.False(host.Press("button_spitoon"));
		PlayerCharacter pc = Host.FindComponent<PlayerCharacter>();
		float y = pc.transform.position.y;
		host.Wait(1);
		Assert.Equal(y, pc.transform.position.y);

		Assert.True(host.Press("button_play"));
		Assert.Equal("COUNTDOWN_RESUME", Host.GameState());
		Assert.Equal("3", Host.Text("countdown(Clone)"));
		host.Wait(2);
		Assert.Equal("COUNTDOWN_RESUME", Host.GameState());
		Assert.True(host.WaitFor(() => Host.GameState() == "NORMAL", 1.5f));
		Assert.Equal(1f, Time.timeScale);
		host.Frames(5);
		Assert.Equal(PlayerCharacter.PowerUp.NONE, pc.ActivePower);
		Assert.True(GameManager.CoinPurse >= 100, "no power bought: " + GameManager.CoinPurse);	// bugs may add
	}
}
