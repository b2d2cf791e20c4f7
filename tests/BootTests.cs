// Jobs of the start: the save created on a first launch and loaded on the next, the boot to the
// title online and offline, the options, sign-in on the title and the daily challenge window (also as
// the console's `screen` shows it).
using System.IO;
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BootTests
{
	static Host BootToTitle(string prefs = null, bool offline = false)
	{
		Host host = new Host(prefs, offline);
		host.Load(0);
		Assert.True(host.WaitFor(() => Engine.SceneName == "title", 20f), string.Join("\n", host.Log));
		host.Frames(2);
		Assert.Empty(Engine.Exceptions);
		return host;
	}

	[Fact]
	public void FirstLaunchCreatesTheSaveAndALaterLaunchLoadsIt()
	{
		new Host();
		SkillTable.Initialize();
		GameInit.InitializeGameSaveData();
		Assert.StartsWith("STMv1:", PlayerPrefs.GetString(GameConstants.GAMEDATA_SAVE));
		Assert.Equal(5, GameManager.myGameSaveData.GetGemPurse());
		Assert.Equal(1, PlayerPrefs.GetInt(GameConstants.OPTIONS_AUDIO));
		Assert.Equal(1, PlayerPrefs.GetInt(GameConstants.OPTIONS_VISUAL));

		GameManager.myGameSaveData.SetGemPurse(9);
		GameManager.SaveGame();
		GameManager.myGameSaveData = null;
		GameInit.InitializeGameSaveData();
		Assert.Equal(9, GameManager.myGameSaveData.GetGemPurse());
	}

	[Fact]
	public void BootReachesTheTitleWithTheSaveAndASecondBootLoadsIt()
	{
		string prefs = Path.GetTempFileName();
		File.Delete(prefs);
		try
		{
			Host first = BootToTitle(prefs);
			Assert.Contains(first.Log, l => l.Contains("loaded 'TME_save'"));
			Assert.Equal(5, GameManager.GemPurse);
			GameManager.myGameSaveData.SetCoinPurse(42);
			GameManager.SaveGame();

			BootToTitle(prefs);
			Assert.Equal(42, GameManager.myGameSaveData.GetCoinPurse());
		}
		finally { File.Delete(prefs); }
	}

	[Fact]
	public void OfflineBootReachesTheTitleWithoutACloudLoad()
	{
		Host host = BootToTitle(null, true);
		Assert.DoesNotContain(host.Log, l => l.Contains("loaded 'TME_save'"));
		Assert.False(SocialPlatform.IsOnline);
		Assert.NotNull(Host.Find("button_signin"));
	}

	[Fact]
	public void OptionsTogglesAreSavedAndSilenceSoundEffects()
	{
		Host host = BootToTitle();
		Assert.True(host.Press("button_options"));
		Assert.False(host.Press("button_play"));
		Assert.True(host.Press("toggle_audio"));
		Assert.Equal(0, PlayerPrefs.GetInt(GameConstants.OPTIONS_AUDIO));
		Assert.True(AudioListener.pause);
		AudioSource source = new GameObject("probe").AddComponent<AudioSource>();
		SoundManager.PlaySfx(SoundManager.SfxIndex.BEEP1, source);
		Assert.False(source.isPlaying);

		Assert.True(host.Press("toggle_visual"));
		Assert.Equal(0, PlayerPrefs.GetInt(GameConstants.OPTIONS_VISUAL));
		Assert.True(host.Press("toggle_audio"));
		Assert.Equal(1, PlayerPrefs.GetInt(GameConstants.OPTIONS_AUDIO));
		SoundManager.PlaySfx(SoundManager.SfxIndex.BEEP1, source);
		Assert.True(source.isPlaying);

		Assert.True(host.Press("button_close"));
		Assert.True(host.Press("button_about"));
		host.Frames(2);
		Assert.Equal("about", Engine.SceneName);
	}

	[Fact]
	public void SignOutThenSignInTogglesTheTitleButtons()
	{
		Host host = BootToTitle();
		Assert.NotNull(Host.Find("button_achievements"));
		Assert.Equal("Player", Host.Text("welcomeText"));
		Assert.True(host.Press("button_signout"));
		Assert.Null(Host.Find("button_signout"));
		Assert.Null(Host.Find("button_achievements"));
		Assert.Null(Host.Find("welcomeText"));
		Assert.True(host.Press("button_signin"));
		Assert.NotNull(Host.Find("button_signout"));
		Assert.Equal("Sign Out", Host.Text("signInLabel"));
	}

	[Fact]
	public void DailyChallengeWindowShowsTheFirstDaysTarget()
	{
		Host host = BootToTitle();
		Assert.Equal("20", Host.Text("challengePoints"));
		Assert.Equal("50", Host.Text("rewardTextCoins"));
		host.Log.Clear();
		Assert.True(host.Execute("screen"));	// the console shows it too, with the buttons to press
		Assert.Contains("challengePoints: 20", host.Log);
		Assert.Contains(host.Log, l => l.StartsWith("buttons: ") && l.Contains("button_ok"));
		Assert.True(host.Press("button_ok"));
		host.Wait(1f);
		Assert.Null(Host.Find("WindowDailyChallenge"));
	}
}
