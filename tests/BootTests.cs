// Jobs of the start: the save created on a first launch and loaded on the next, the boot to the
// title online and offline with its loading screen, the options, the music from the title to the
// maps and back after sound on, sign-in on the title (also one still running as it loads), the
// daily challenge window (also as the console's `screen` shows it) and the about screen.
using System.IO;
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BootTests
{
	/// <summary>
	/// Builds a host from an optional prefs file and offline flag, loads scene 0 and waits up to 20
	/// seconds for the title, with the host log as the failure message; two more frames run before
	/// it checks that no exception was recorded.
	/// </summary>
	static Host BootToTitle(string prefs = null, bool offline = false)
	{
		Host host = Launched.NewHost(prefs, offline);
		host.Load(0);
		Assert.True(host.WaitFor(() => Engine.SceneName == "title", 20f), string.Join("\n", host.Log));
		host.Frames(2);
		Assert.Empty(Engine.Exceptions);
		return host;
	}

	[Fact]
	public void FirstLaunchCreatesTheSaveAndALaterLaunchLoadsIt()
	{
		// Sets up the skill table, then creates the save from fresh prefs: a string with the
		// STMv1: prefix, 5 gems, and the audio and visual options both at 1.
		Launched.NewHost();
		SkillTable.Initialize();
		GameInit.InitializeGameSaveData();
		Assert.StartsWith("STMv1:", PlayerPrefs.GetString(GameConstants.GAMEDATA_SAVE));
		Assert.Equal(5, GameManager.myGameSaveData.GetGemPurse());
		Assert.Equal(1, PlayerPrefs.GetInt(GameConstants.OPTIONS_AUDIO));
		Assert.Equal(1, PlayerPrefs.GetInt(GameConstants.OPTIONS_VISUAL));

		GameManager.myGameSaveData.SetGemPurse(9);
		GameManager.SaveGame();
		// Dropping the in-memory save makes the next InitializeGameSaveData read it back from
		// PlayerPrefs, so 9 gems rather than a new save's 5 proves the SaveGame round trip.
		GameManager.myGameSaveData = null;
		GameInit.InitializeGameSaveData();
		Assert.Equal(9, GameManager.myGameSaveData.GetGemPurse());
	}

	[Fact]
	public void BootReachesTheTitleWithTheSaveAndTheCloudLoad()
	{
		Host host = BootToTitle();
		// The cloud load is seen only through its log line naming the cloud file.
		Assert.Contains(host.Log, l => l.Contains("loaded '" + GameConstants.CLOUD_FILENAME + "'"));
		Assert.Equal(5, GameManager.GemPurse);
	}

	[Fact]
	public void BootShowsTheLoadingScreenWhileSignInAndTheCloudLoadRun()
	{
		Host host = Launched.NewHost();
		host.Load(0);
		GameInit init = Host.FindComponent<GameInit>();
		SpriteRenderer face = init.monkeyFace.GetComponent<SpriteRenderer>();
		// The face sprite stepping from the first smile to the third, with the logo hidden and the
		// loading text shown in between, marks the loading screen running.
		Assert.True(host.WaitFor(() => face.sprite == init.monkeySmile1, 10));
		Assert.False(init.Logo.gameObject.activeSelf);
		Assert.Equal("Loading...", Host.Text("nowLoadingText"));
		Assert.True(host.WaitFor(() => face.sprite == init.monkeySmile3, 10));
	}

	[Fact]
	public void OfflineBootReachesTheTitleWithoutACloudLoad()
	{
		Host host = BootToTitle(null, true);
		Assert.DoesNotContain(host.Log, l => l.Contains("loaded '" + GameConstants.CLOUD_FILENAME + "'"));
		// Offline, the title keeps the sign-in button.
		Assert.False(SocialPlatform.IsOnline);
		Assert.NotNull(Host.Find("button_signin"));
	}

	[Fact]
	public void OptionsTogglesAreSavedAndSilenceSoundEffects()
	{
		Host host = BootToTitle();
		Assert.True(host.Press("button_options"));
		// With the options window open, pressing play does nothing, which Press reports as false.
		Assert.False(host.Press("button_play"));
		Assert.True(host.Press("toggle_audio"));
		Assert.Equal(0, PlayerPrefs.GetInt(GameConstants.OPTIONS_AUDIO));
		// A new source shows through isPlaying whether PlaySfx started a sound: not with audio
		// off, yes once it is back on.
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
	public void SoundTurnedOnBringsBackTheMusicOfATitleStartedSilent()
	{
		// Both boots share this temp prefs file, so the second title starts with the audio the
		// first turned off; finally deletes the file even when an assertion fails.
		string prefs = Path.GetTempFileName();
		try
		{
			Host first = BootToTitle(prefs);
			Assert.True(first.Press("button_options"));
			Assert.True(first.Press("toggle_audio"));

			Host host = BootToTitle(prefs);
			AudioSource music = Host.Find("MusicManager").GetComponent<AudioSource>();
			// Started silent, the music sits at volume 0 until sound is turned back on and the
			// options closed.
			Assert.Equal(0f, music.volume);
			Assert.True(host.Press("button_options"));
			Assert.True(host.Press("toggle_audio"));
			Assert.True(host.Press("button_close"));
			Assert.Equal(1f, music.volume);
		}
		finally { File.Delete(prefs); }
	}

	[Fact]
	public void AboutCreditsScrollBySwipeAndBackOrTheBackKeyReturnsToTheTitle()
	{
		Host host = BootToTitle();
		Assert.True(host.Press("button_about"));
		Transform credits = Host.Find("credits").transform;
		credits.localPosition = new Vector3(2f, 0, 0);	// a column right of the canvas centre
		// One upward swipe lifts the credits above y 1 within 30 frames.
		host.Swipe("up");
		host.Frames(30);
		Assert.True(credits.localPosition.y > 1f);
		for (int i = 0; i < 4; i++) host.Swipe("up");	// past the last line: held there, in its column
		host.Frames(120);
		Assert.Equal(new Vector3(2f, 6f, 0), credits.localPosition);
		Assert.True(host.Press("button_back"));
		Assert.Equal("title", Engine.SceneName);

		Assert.True(host.Press("button_about"));
		// The Escape key returns to the title as the back button does.
		host.Key("Escape");
		Assert.Equal("title", Engine.SceneName);
	}

	[Fact]
	public void MusicFollowsTheSceneAndSoundOffPausesIt()
	{
		Host host = BootToTitle();
		AudioSource music = Host.FindComponent<MusicManager>().GetComponent<AudioSource>();
		Assert.Equal("music_title", music.clip.name);
		Assert.True(music.isPlaying);
		Assert.True(host.Press("button_options"));
		Assert.True(host.Press("toggle_audio"));
		// Sound off also pauses the global AudioListener.
		Assert.True(AudioListener.pause);
		Assert.True(host.Press("button_close"));

		Assert.True(host.Press("button_play"));
		Assert.True(host.WaitFor(() => Engine.SceneName == "mapselect", 3));
		Assert.Equal("music_map", music.clip.name);
		Assert.True(music.isPlaying);
		Assert.Equal(0f, music.volume);	// sound off keeps the new clip silent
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

		// a title loaded while a sign-in started elsewhere runs shows the buttons once it ends
		Assert.True(host.Press("button_signout"));
		// A sign-in is started before the title loads: the first title frame shows no sign-in
		// button, and within a second the signed-in buttons appear.
		SocialPlatform.ProcessSignIn(null);
		host.Load("title");
		host.Frames(1);
		Assert.Null(Host.Find("button_signin"));
		Assert.True(host.WaitFor(() => Host.Find("button_signout") != null, 1));
		Assert.NotNull(Host.Find("button_achievements"));
		Assert.Equal("Sign Out", Host.Text("signInLabel"));
	}

	[Fact]
	public void DailyChallengeWindowShowsTheFirstDaysTarget()
	{
		Host host = BootToTitle();
		// The first day's challenge: 20 points for a reward of 50 coins.
		Assert.Equal("20", Host.Text("challengePoints"));
		Assert.Equal("50", Host.Text("rewardTextCoins"));
		// Clearing the log leaves only the console's output for the screen command to be checked
		// against.
		host.Log.Clear();
		Assert.True(host.Execute("screen"));	// the console shows it too, with the buttons to press
		Assert.Contains("challengePoints: 20", host.Log);
		Assert.Contains(host.Log, l => l.StartsWith("buttons: ") && l.Contains("button_ok"));
		Assert.True(host.Press("button_ok"));
		host.Wait(1f);
		Assert.Null(Host.Find("WindowDailyChallenge"));
	}
}
