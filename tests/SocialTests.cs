// Jobs of the social part: the cloud save merged on an online boot, the Pokkt offerwall's free
// coins, and at a run's game over the leaderboard post, the Facebook share (hidden offline)
// and the ads (none with the save's no-ads flag; each loads again after a failed load).
using System.Text.RegularExpressions;
using GoogleMobileAds.Api;
using GooglePlayGames;
using Play;
using UnityEngine;
using Xunit;

public class SocialTests
{
	static Host Boot(bool offline = false)
	{
		Host host = Launched.NewHost(null, offline);
		PlayGamesPlatform.Reset();
		return host;
	}

	static void ToTitle(Host host)
	{
		host.Load(0);
		Assert.True(host.WaitFor(() => Engine.SceneName == "title", 20f), string.Join("\n", host.Log));
		host.Frames(2);
	}

	/// <summary>From the boot's title into level1 with the save at level 10 (the guide then leaves deaths
	/// to the game), a tap to start, no more taps, no paid continue, each quest reward acknowledged.</summary>
	static void PlayToGameOver(Host host)
	{
		GameManager.myGameSaveData.SetGameLevel(10);
		Launched.Map(host, "level1");
		Assert.True(host.WaitFor(() => Host.Find("button_no") != null, 10f));
		Assert.True(host.Press("button_no"));
		Assert.True(host.WaitFor(() => GameManager.listenToInput, 3f));
		host.Tap();
		Assert.True(host.WaitFor(() =>
		{
			if (Host.Find("button_skip") != null) host.Press("button_skip");
			else if (Host.Find("button_quest_next") != null) host.Press("button_quest_next");
			return GameManager.myState == GameManager.State.GAME_OVER_WAIT && Host.Find("button_map") != null;
		}, 40f), Host.Status() + "\n" + string.Join("\n", host.Log));
	}

	[Fact]
	public void GameOverPostsTheHighscoreSavesToTheCloudAndAShareCompletesTheShareQuest()
	{
		Host host = Boot();
		ToTitle(host);
		PlayToGameOver(host);
		Assert.Contains(host.Log, l => l == "PlayGames: achievement " + GPGSIds.achievement_test1 + " unlocked");
		Assert.Contains(host.Log, l => l.StartsWith("PlayGames: score " + GameManager.HighScore + " posted to " + GameConstants.LEADERBOARD_IDS[0]));
		host.Frames(2);
		Assert.Contains(host.Log, l => l.StartsWith("Ads: interstitial") && l.EndsWith(" closed"));	// the first run's
		byte[] slot = null;
		PlayGamesPlatform.LoadGame(GameConstants.CLOUD_FILENAME, (ok, data) => slot = data);
		Assert.Equal(GameManager.CoinPurse, GameSaveData.FromBytes(slot).GetCoinPurse());

		Assert.True(host.Press("button_share"));
		Assert.Contains(host.Log, l => l.StartsWith("Facebook: shared '") && l.Contains(" " + GameManager.Score + "!\""));	// the run's score
		Assert.True(host.WaitFor(() => Host.Find("button_quest_next") != null, 10f));
		Assert.Equal("Share the game on Facebook.", Regex.Replace(Host.Text("text_quest_complete"), @"\s+", " ").Trim());
		Assert.True(host.Press("button_quest_next"));
		Assert.True(host.WaitFor(() => GameManager.myState == GameManager.State.GAME_OVER_WAIT, 10f));
		Assert.Equal('1', GameSaveData.LoadFromPlayerPref().GetQuestMap(0)[2]);	// SHAREONFB, the third quest of map 1
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void OfflineGameOverShowsNoShareButton()
	{
		Host host = Boot(true);
		ToTitle(host);
		PlayToGameOver(host);
		Assert.NotNull(Host.Find("button_retry"));
		Assert.Null(Host.Find("button_share"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void WithTheSavesNoAdsFlagNoAdIsLoaded()
	{
		Host host = Boot();
		GameSaveData save = new GameSaveData();
		save.SetIsNoAds(true);
		GameSaveData.SaveToPlayerPref(save);
		ToTitle(host);
		Launched.Map(host, "level1");
		Assert.True(host.WaitFor(() => GameManager.myState == GameManager.State.TITLE, 5f));
		Assert.Contains(host.Log, l => l == "Ads disabled");
		Assert.DoesNotContain(host.Log, l => l.StartsWith("Ads: "));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AfterAFailedLoadTheNextRunsInterstitialAndTheBannerAreShown()
	{
		Host host = Boot();
		ToTitle(host);
		AdRequest.FailNextLoadForTest();	// the first run's interstitial
		PlayToGameOver(host);
		Assert.DoesNotContain(host.Log, l => l.StartsWith("Ads: interstitial") && l.EndsWith(" shown"));
		PlayToGameOver(host);
		Assert.Contains(host.Log, l => l.StartsWith("Ads: interstitial") && l.EndsWith(" shown"));
		host.Wait(1.5f);	// closed, and its time kept
		AdRequest.FailNextLoadForTest();	// the third run's banner, an interstitial having been shown
		PlayToGameOver(host);
		Assert.Matches(" shown$", host.Log.FindLast(l => l.StartsWith("Ads: banner")));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void OnlineBootKeepsTheLocalCoinsAndTakesTheQuestsDoneInTheCloud()
	{
		Host host = Boot();
		// written from another device: fewer coins, a quest of map 1 and one of map 3 done
		GameSaveData cloud = new GameSaveData();
		cloud.SetCoinPurse(100);
		cloud.SetQuestMap(0, "00100");
		cloud.SetQuestMap(2, "10000");
		PlayGamesPlatform.Authenticate(null);
		PlayGamesPlatform.SaveGame(GameConstants.CLOUD_FILENAME, cloud.ToBytes(), null);
		PlayGamesPlatform.SignOut();
		// this device: more coins, map 1 played without that quest
		GameSaveData local = new GameSaveData();
		local.SetCoinPurse(500);
		local.SetQuestMap(0, "00000");
		GameSaveData.SaveToPlayerPref(local);

		ToTitle(host);
		GameSaveData merged = GameSaveData.LoadFromPlayerPref();
		Assert.Equal(500, merged.GetCoinPurse());
		Assert.Equal("00100", merged.GetQuestMap(0));
		Assert.Equal("10000", merged.GetQuestMap(2));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void FreeCoinsAskThePokktOfferwallOncePerWaitAndItsCoinsReachThePurse()
	{
		Host host = Boot();
		ToTitle(host);
		Assert.Contains(host.Log, l => l.EndsWith(".PokktManagerHandler.instance()"));
		host.Wait(1.1f);	// the first wait is over
		Assert.True(host.Press("button_free_coins"));
		Assert.True(host.Press("button_free_coins"));
		Assert.Single(host.Log, l => l.EndsWith(".PokktManagerHandler.getfreecoinsFromPokkt()"));
		Assert.Equal(GameConstants.OFFERWALL_TIMER_TRESHOLD, VideoOfferwallTimer.GetFreeCoinTimer());

		Assert.True(host.Send("PokketDemo coinsResponseListener 25"));
		Assert.Equal(25, GameManager.CoinPurse);
		Assert.Equal(25, GameSaveData.LoadFromPlayerPref().GetCoinPurse());
		Assert.Empty(Engine.Exceptions);
	}
}
