// Power-ups and the ride in the map scene: the shield absorbs a hazard and loses endurance, the
// dash passes a hazard, a button that lacked coins comes back once bugs are collected, and the bird
// is mounted and steered, a crash drops the monkey back, the next bird comes back and Eject, after
// steering down, leaves it flying off (the eject button then waits out of reach).
using System;
using Play;
using UnityEngine;
using Xunit;

public class PowerTests
{
	static Host Run(int level, int coins, bool rideLessonsDone = false)
	{
		Host host = Launched.NewHost();
		Launched.AtLevel(level);
		GameManager.myGameSaveData.SetCoinPurse(coins);
		GameManager.dateLastLaunched = DateTime.Now;
		DailyChallenge.Initialize();
		if (rideLessonsDone) PlayerPrefs.SetInt("RIDETUTORIAL", 1);
		Launched.Map(host, "level1");
		Assert.True(host.WaitFor(() => GameManager.myState == GameManager.State.TITLE, 5));
		// the assistants' prompts ("do you want the guide?"): no
		Assert.True(host.WaitFor(() => Prompts() > 0, 3));
		while (Prompts() > 0)
		{
			int n = Prompts();
			Assert.True(host.Press("button_no"));
			Assert.True(host.WaitFor(() => Prompts() < n, 3));
		}
		host.Tap();
		host.Frames(30);
		host.Tap();
		Assert.Equal(GameManager.State.NORMAL, GameManager.myState);
		return host;
	}

	static int Prompts()
	{
		int n = 0;
		foreach (GameObject go in Engine.AllObjects()) if (go.name == "button_no" && go.activeInHierarchy) n++;
		return n;
	}

	static PlayerCharacter Player { get { return Host.FindComponent<PlayerCharacter>(); } }

	/// <summary>A KillsPlayer trigger there (over the monkey unless told), then taken away.</summary>
	static void HazardPasses(Host host, Vector3? at = null, float w = 1f, float h = 1f)
	{
		GameObject spike = Kit.Obj("test_spike", null, at ?? Player.transform.position);
		spike.tag = "KillsPlayer";
		Kit.Box(spike, w, h);
		host.Frames(6);
		spike.transform.position = new Vector3(0, -50f, 0);
		host.Frames(6);
	}

	[Fact]
	public void ShieldAbsorbsAHazardAndLosesEndurance()
	{
		Host host = Run(6, 100);
		long coins = GameManager.CoinPurse;
		Assert.True(host.Press("button_shield"));
		Assert.InRange(GameManager.CoinPurse, coins - 10, coins - 7);	// bugs may come in meanwhile
		Assert.True(host.WaitFor(() => Player.Shield.myShieldState == ShieldPowerUp.ShieldState.IDLE, 2));
		float endurance = Player.powerEndurance;

		HazardPasses(host);

		Assert.Equal(endurance - 1, Player.powerEndurance);
		Assert.NotEqual(PlayerCharacter.State.DIE, Player.myState);
		Assert.NotEqual(PlayerCharacter.State.GAMEOVER, Player.myState);
		// it fades and goes when its time runs out, and the meter runs the cooldown
		Assert.True(host.WaitFor(() => Player.Shield.myShieldState == ShieldPowerUp.ShieldState.INVISIBLE, 8));
		Assert.True(host.WaitFor(() => Host.Find("button_shield").GetComponent<ButtonPowerUp>().cooldownMeter.fillAmount > 0.5f, 1));
	}

	[Fact]
	public void DashPassesAHazard()
	{
		Host host = Run(7, 100);
		Assert.True(host.Press("button_dash"));
		Assert.True(host.WaitFor(() => Player.myState == PlayerCharacter.State.POWERDASH_TRAVEL, 1));

		HazardPasses(host);

		Assert.Equal(PlayerCharacter.State.POWERDASH_TRAVEL, Player.myState);
		Assert.True(host.WaitFor(() => Player.ActivePower == PlayerCharacter.PowerUp.NONE, 2));
		Assert.NotEqual(PlayerCharacter.State.GAMEOVER, Player.myState);
	}

	[Fact]
	public void PowerButtonThatLackedCoinsComesBackWithBugs()
	{
		Host host = Run(8, 3);
		ButtonPowerUp spit = Host.Find("button_spitoon").GetComponent<ButtonPowerUp>();
		Assert.False(host.Press("button_spitoon"));

		Assert.True(host.WaitFor(() => { if (Player.clearForJump) host.Tap(); return GameManager.CoinPurse >= 5; }, 15));
		Assert.True(host.WaitFor(() => spit.myAnimator.GetCurrentAnimatorStateInfo(0).IsTag("GLOW"), 1));
		host.Wait(1f);	// it glows once, then stays ready
		Assert.True(spit.myAnimator.GetCurrentAnimatorStateInfo(0).IsTag("IDLE"));
		Assert.True(host.Press("button_spitoon"));
		Assert.NotNull(Host.Find("PlayerBullet(Clone)"));
	}

	static bool Appeared(PlayerRide bird) { return bird.GetComponent<Collider2D>().enabled; }

	/// <summary>Holds the bird in the monkey's way until the monkey sits on it, then waits for the ride.</summary>
	static void Mount(Host host, PlayerRide bird)
	{
		Assert.True(host.WaitFor(() =>
		{
			bird.transform.position = Player.transform.position + new Vector3(0.5f, 0.3f, 0);
			return Player.transform.parent == bird.riderPosition;
		}, 3));
		Assert.True(host.WaitFor(() => GameManager.myInputMode == GameManager.InputMode.MODE_RIDE, 6));
	}

	static void BackOnThePlatforms(Host host)
	{
		Assert.True(host.WaitFor(() => GameManager.myInputMode == GameManager.InputMode.MODE_PLATFORMS, 5));
		Assert.Equal(0f, Camera.main.transform.position.y, 1);
		Assert.Null(Player.transform.parent);
		Assert.True(Player.GetComponent<Collider2D>().enabled);
		Assert.Equal(GameManager.State.NORMAL, GameManager.myState);
		Assert.False(host.Press("button_eject"));	// parked off-screen again, out of a finger's reach
	}

	[Fact]
	public void MountSteerCrashThenTheNextBirdComesBackAndEjectEndsItsRide()
	{
		Host host = Run(8, 100, rideLessonsDone: true);
		PlayerRide bird = Host.FindComponent<PlayerRide>();
		GameManager.Score = 16;	// the bird comes after score 15
		Assert.True(host.WaitFor(() => Appeared(bird), 5));
		Mount(host, bird);
		Assert.Equal(10f, Camera.main.transform.position.y, 1);
		float y = bird.transform.position.y;
		host.Swipe("up");
		host.Frames(20);
		Assert.True(bird.transform.position.y > y + 1f);

		// a hazard under the seat brings the bird down and the monkey falls back to the platforms
		HazardPasses(host, bird.transform.position + new Vector3(0, -0.5f, 0), 0.6f, 0.2f);
		Assert.False(bird.GetComponent<Rigidbody2D>().isKinematic);	// it falls
		BackOnThePlatforms(host);

		// with no tree below it the monkey falls on, and taps take the guide's revive; the next bird
		// flies in level at the monkey's height, not on at the fallen one's speed
		int f = 0;
		Assert.True(host.WaitFor(() => { if (f++ % 15 == 0) host.Tap(); return Appeared(bird) && GameManager.myState == GameManager.State.NORMAL; }, 10));
		Assert.InRange(bird.transform.position.y, bird.spawnMarker.position.y - 3f, bird.spawnMarker.position.y + 3f);
		Mount(host, bird);
		host.Swipe("down");	// steered down, the ejected monkey still leaves the bird flying off
		Assert.True(host.Press("button_eject"));
		host.Frames(10);
		Assert.NotEqual(bird.vanishMarkerSky.position, bird.transform.position);
		BackOnThePlatforms(host);
	}
}
