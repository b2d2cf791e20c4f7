// Power-ups and the ride in the map scene: the shield absorbs a hazard and loses endurance, the
// dash passes a hazard, spit kills a run-across obstacle, a button that lacked coins comes back
// once bugs are collected, and the bird is mounted, steered and left by Eject (whose button then
// waits out of reach).
using System;
using Play;
using UnityEngine;
using Xunit;

public class PowerTests
{
	static Host Run(int level, int coins, bool rideLessonsDone = false)
	{
		Host host = new Host();
		Launched.AtLevel(level);
		GameManager.myGameSaveData.SetCoinPurse(coins);
		GameManager.dateLastLaunched = DateTime.Now;
		DailyChallenge.Initialize();
		QuestManager.mapIndex = 1;
		if (rideLessonsDone) PlayerPrefs.SetInt("RIDETUTORIAL", 1);
		host.Load("level1");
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

	/// <summary>A KillsPlayer trigger over the monkey, then taken away.</summary>
	static void HazardPasses(Host host)
	{
		GameObject spike = Kit.Obj("test_spike", null, Player.transform.position);
		spike.tag = "KillsPlayer";
		Kit.Box(spike, 1f, 1f);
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
	public void SpitKillsARunAcrossObstacle()
	{
		Host host = Run(8, 100);
		float y = Player.bulletMarker.position.y;
		GameObject lane = Kit.Obj("test_lane", null, new Vector3(0, y, 0));
		Kit.Box(lane, 20f, 1f);
		GameObject go = Kit.Obj("test_obstacle", lane.transform, new Vector3(4f, 0, 0), typeof(AudioSource));
		go.tag = "KillsPlayer";
		Kit.Box(go, 0.9f, 0.6f);
		Rigidbody2D body = Kit.Body(go, true, 1f);
		Kit.Anim(go, "IDLE; DIE");
		ObstacleRunAcrossScreen o = go.AddComponent<ObstacleRunAcrossScreen>();
		o.myDirection = ObstacleRunAcrossScreen.Direction.WEST;
		o.notifyOnSpawn = false;
		o.autoPositionSelf = false;
		o.hitPrefab = Kit.Prefab("test_hit");
		host.Frames(1);
		o.Run();

		long coins = GameManager.CoinPurse;
		Assert.True(host.Press("button_spitoon"));
		Assert.InRange(GameManager.CoinPurse, coins - 5, coins - 2);
		Assert.True(host.WaitFor(() => !body.isKinematic, 1));	// hit: it falls
		Assert.False(go.GetComponent<Collider2D>().enabled);
		Assert.Null(Host.Find("PlayerBullet(Clone)"));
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

	[Fact]
	public void MountSteerAndEjectBackToThePlatforms()
	{
		Host host = Run(8, 100, rideLessonsDone: true);
		PlayerRide bird = Host.FindComponent<PlayerRide>();
		GameManager.Score = 16;	// the bird comes after score 15
		Assert.True(host.WaitFor(() => bird.GetComponent<Collider2D>().enabled, 5));
		bird.transform.position = Player.transform.position + new Vector3(2f, 0.3f, 0);	// in the monkey's way

		Assert.True(host.WaitFor(() => GameManager.myInputMode == GameManager.InputMode.MODE_RIDE, 6));
		Assert.Equal(10f, Camera.main.transform.position.y, 1);
		Assert.Same(bird.riderPosition, Player.transform.parent);
		float y = bird.transform.position.y;
		host.Swipe("up");
		host.Frames(20);
		Assert.True(bird.transform.position.y > y + 1f);

		Assert.True(host.Press("button_eject"));
		Assert.True(host.WaitFor(() => GameManager.myInputMode == GameManager.InputMode.MODE_PLATFORMS, 5));
		Assert.Equal(0f, Camera.main.transform.position.y, 1);
		Assert.Null(Player.transform.parent);
		Assert.True(Player.GetComponent<Collider2D>().enabled);
		Assert.Equal(GameManager.State.NORMAL, GameManager.myState);
		Assert.False(host.Press("button_eject"));	// parked off-screen again, out of a finger's reach
	}
}
