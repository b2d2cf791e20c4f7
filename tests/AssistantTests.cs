// The game assistant in level1: the guide prompt at the title, a walkthrough step that waits for its
// tap or its swipe, steps that stop the game mid-jump, the upgrade walkthrough through the pause menu
// (the other buttons off meanwhile), the revive offer at game over, and the enough-experience ending with
// its level-up.
using System;
using System.Text.RegularExpressions;
using Play;
using UnityEngine;
using Xunit;

public class AssistantTests
{
	/// <summary>Launched today with this level and experience (as GameInit leaves it), the guide wanted
	/// or not (a level-up wants it), then level1 up to its title.</summary>
	static Host Level1(int level, long exp = 0, bool guideWanted = false)
	{
		Host host = Launched.NewHost();
		GameAssistant.AssistantWanted = guideWanted;
		Launched.AtLevel(level);
		GameManager.myGameSaveData.SetGameExp(exp);
		GameManager.dateLastLaunched = DateTime.Now;
		DailyChallenge.Initialize();
		Launched.Map(host, "level1");
		Assert.True(host.WaitFor(() => GameManager.myState == GameManager.State.TITLE, 5));
		return host;
	}

	static WindowGameAssistant Window() { return Host.FindComponent<WindowGameAssistant>(); }

	static string Line() { return Regex.Replace(Host.Text("text_assistant") ?? "", @"\s+", " ").Trim(); }

	/// <summary>Waits until the assistant shows this line and waits for the player's input.</summary>
	static bool Shows(Host host, string line, float seconds = 10)
	{
		return host.WaitFor(() => Window() != null && Line() == line
			&& Window().myState == WindowGameAssistant.State.WAIT_FOR_INPUT, seconds);
	}

	/// <summary>Declines the guide at the title and starts the run.</summary>
	static void DeclineAndStart(Host host)
	{
		Assert.True(Shows(host, "Do you want me to guide you?", 3));
		Assert.True(host.Press("button_no"));
		Assert.Null(Window());
		host.Tap();
		Assert.Equal(GameManager.State.NORMAL, GameManager.myState);
	}

	[Fact]
	public void TapStepWaitsForATapThenCloses()
	{
		Host host = Level1(1, 0, true);
		host.Tap();
		Assert.True(Shows(host, "Hi, I'm Paru! Let's help you escape the jungle."));
		WindowGameAssistant step = Window();
		host.Wait(2);
		Assert.True(step != null && Line() == "Hi, I'm Paru! Let's help you escape the jungle.");

		host.Tap();
		Assert.True(step == null);
		Assert.True(Shows(host, "This is your tree. Tap to jump to the next one!"));
	}

	[Fact]
	public void SwipeStepAcceptsOnlyItsSwipe()
	{
		Host host = Level1(4, 0, true);
		host.Tap();
		Assert.True(Shows(host, "You've got a new move: Dash!"));
		host.Tap();
		Assert.True(Shows(host, "Swipe right to dash forward!"));
		WindowGameAssistant step = Window();

		host.Swipe("up");
		host.Swipe("down");
		host.Tap();
		Assert.True(step != null && step.myState == WindowGameAssistant.State.WAIT_FOR_INPUT);
		host.Swipe("right");
		Assert.True(step == null);
		Assert.False(GameManager.Paused);
	}

	[Fact]
	public void UpgradeWalkthroughLeavesOnlyTheButtonItAsksForUntilItEnds()
	{
		Host host = Level1(9, 0, true);
		int f = 0;
		Assert.True(host.WaitFor(() => { if (f++ % 60 == 0) host.Tap(); return Line() == "You can now upgrade your skills!"; }, 15));
		Assert.True(Shows(host, "You can now upgrade your skills!"));
		host.Tap();
		Assert.True(Shows(host, "Tap the Pause button."));
		Assert.True(host.Press("button_pause"));
		Assert.True(Shows(host, "Now tap the Upgrade button."));
		Assert.False(host.Press("button_shop"));
		Assert.True(host.Press("button_upgrade"));
		Assert.True(Shows(host, "Here you can spend golden bugs on upgrades."));
		Assert.False(host.Press("button_back"));
		host.Tap();
		Assert.True(Shows(host, "Each upgrade makes a skill stronger or last longer."));
		host.Tap();
		Assert.True(Shows(host, "Come back whenever you have enough golden bugs!"));
		host.Tap();

		Assert.True(host.WaitFor(() => Host.Find("button_pause") != null && Window() == null, 5));
		Assert.True(host.Press("button_pause"));
		Assert.True(host.Press("button_shop"));
		Assert.Equal("SHOP_MENU", Host.GameState());
	}

	[Fact]
	public void StepsShownMidJumpLeaveTheJumpToGoOnOnceClosed()
	{
		Host host = Level1(2, 0, true);
		PlayerCharacter pc = Host.FindComponent<PlayerCharacter>();
		host.Tap();
		// a tap on each landing, until the gliding lesson stops the game with the monkey rising
		float rising = 0f;
		Assert.True(host.WaitFor(() => { if (pc.clearForJump) host.Tap(); rising = pc.GetComponent<Rigidbody2D>().velocity.y; return GameManager.Paused; }, 10));
		Assert.True(rising > 1f);
		float y = pc.transform.position.y;

		// its steps close with a tap each; the last tap also glides, and meanwhile the monkey rises
		// on from where it stopped
		foreach (string line in new[] { "Nice jumping! Now let's learn to glide.", "While you're in the air, tap again to glide.",
			"Gliding keeps you in the air a little longer.", "Use it to reach trees that are far away.", "Let's try it!" })
		{
			Assert.True(Shows(host, line));
			Assert.Equal(y, pc.transform.position.y);
			host.Tap();
		}
		Assert.False(GameManager.Paused);
		Assert.True(pc.transform.position.y > y + 0.02f, "from " + y + " to " + pc.transform.position.y);
	}

	[Fact]
	public void YesAtTheGuidePromptStartsTheLevelsWalkthrough()
	{
		Host host = Level1(1);
		Assert.True(Shows(host, "Do you want me to guide you?", 3));
		Assert.True(host.Press("button_yes"));
		Assert.Null(Window());
		Assert.True(GameAssistant.AssistantWanted);

		host.Tap();
		Assert.True(Shows(host, "Hi, I'm Paru! Let's help you escape the jungle."));
	}

	[Fact]
	public void ReviveOfferAddsAGemAndContinues()
	{
		Host host = Level1(1);
		DeclineAndStart(host);
		Assert.True(Shows(host, "Oh no! Here's a butterfly to revive you. Tap to continue!", 15));
		Assert.Equal(0, GameManager.GemPurse);

		host.Tap();
		Assert.Equal(1, GameManager.GemPurse);
		Assert.True(host.WaitFor(() => GameManager.myState == GameManager.State.NORMAL, 10));
		Assert.NotEqual(PlayerCharacter.State.GAMEOVER, Host.FindComponent<PlayerCharacter>().myState);
		Assert.Equal(0, GameManager.GemPurse);	// the revive itself spends the gem
	}

	[Fact]
	public void EnoughExperienceEndsTheRunThroughTheEscapeAndTheLevelUp()
	{
		Host host = Level1(3, 149);	// one tree short of level 4
		DeclineAndStart(host);
		Assert.True(Shows(host, "Great run! You have enough experience to level up."));
		host.Tap();
		Assert.True(Shows(host, "Let's make your escape and claim your new level!"));
		host.Tap();	// also glides the monkey on to the next tree

		Assert.True(host.WaitFor(() => GameManager.myState == GameManager.State.GAME_OVER, 10));
		// the unlock notification tapped away, the experience counted past the new level fills the
		// bar toward level 4's requirement
		Assert.True(host.WaitFor(() =>
		{
			if (Host.Find("button_notification_next") != null) host.Tap();
			return GameManager.myState == GameManager.State.GAME_OVER_WAIT;
		}, 15));
		Assert.Equal(4, GameManager.Level);
		Assert.True(GameManager.Exp > 0);
		Assert.Equal((float)GameManager.Exp / GameConstants.EXP_REQ_TUTORIAL_2, Host.Find("exp_bar").GetComponent<UnityEngine.UI.Image>().fillAmount);
	}
}
