// Jobs of the social part: the cloud save merged on an online boot, the Pokkt offerwall's coins
// callback, and at a run's game over the leaderboard post, the Facebook share (hidden offline)
// and the ads (none with the save's no-ads flag).
using GooglePlayGames;
using Play;
using UnityEngine;
using Xunit;

public class SocialTests
{
	static Host Boot(bool offline = false)
	{
		Host host = new Host(null, offline);
		PlayGamesPlatform.Reset();
		return host;
	}

	static void ToTitle(Host host)
	{
		host.Load(0);
		Assert.True(host.WaitFor(() => Engine.SceneName == "title", 20f), string.Join("\n", host.Log));
		host.Frames(2);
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
	public void PokktHandlerStartsThroughTheAndroidBridgeAndItsCallbackParsesTheCoins()
	{
		Host host = Boot();
		ToTitle(host);
		Assert.Contains(host.Log, l => l == "AndroidJava com.pelrera.PelreRaMovies.PokktManagerHandler.instance()");
		Assert.True(host.Send("PokketDemo coinsResponseListener 25"));
		Assert.Equal(25, PokketDemo.SharedInstance.coinsEarned);
		Assert.Empty(Engine.Exceptions);
	}
}
