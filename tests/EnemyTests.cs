// Jobs of the map scenes' dangers: eagles warn (on screen from any side), cross and kill, and drop
// bugs when shot; the falling nut kills only once it falls; caterpillar, crab and tree monkeys (whack
// and throw) kill on contact and die to a power dash, monkeys counted by type, and are all back when
// their cell comes round again; the net poacher's swing catches (the run ends)
// or misses (he gets mad); the tree poacher's grab misses (counted) or holds (the run ends).
// The stage is emptied (no trees, no spikes) and the enemy brought to the monkey (its cell moved, as
// the scroll would bring it), so each contact happens at a known frame.
using System;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

public class EnemyTests
{
	static PlayerCharacter Pc { get { return Host.FindComponent<PlayerCharacter>(); } }

	static Host StartRun(int level = 1, int coins = 0)
	{
		Host host = Launched.Level1(level, coins);
		host.Tap();
		Assert.Equal(GameManager.State.NORMAL, GameManager.myState);
		// an empty stage: no trees (nor their spikes), only the enemy a test brings
		CellGenerator cells = Host.FindComponent<CellGenerator>();
		cells.enabled = false;
		foreach (Cell c in cells.activeCellList) c.gameObject.SetActive(false);
		return host;
	}

	/// <summary>A scene object by name, active or not (the last one made).</summary>
	static GameObject Obj(string name) { return Engine.AllObjects().Last(go => go.name == name); }

	static Transform CellOf(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
			if (t.GetComponent<Cell>() != null) return t;
		return null;
	}

	/// <summary>Keeps the enemy (its whole cell, which it first wakes as the generator would) at the
	/// monkey's position plus offset, frame by frame, until the condition holds.</summary>
	static bool Hold(Host host, GameObject enemy, Vector3 offset, Func<bool> until, float seconds = 3f)
	{
		Transform root = CellOf(enemy) ?? enemy.transform;
		Cell cell = root.GetComponent<Cell>();
		if (cell != null && !cell.gameObject.activeSelf) { cell.active = true; cell.Activate(); host.Frames(2); }
		return host.WaitFor(() =>
		{
			root.position += Pc.transform.position + offset - enemy.transform.position;
			return until();
		}, seconds);
	}

	static bool Dead() { return Pc.myState == PlayerCharacter.State.GAMEOVER; }

	[Fact]
	public void EagleWarnsCrossesAndKillsOnContact()
	{
		Host host = StartRun();
		GameManager.Score = 15;
		Assert.True(host.WaitFor(() => Host.Find("EagleNotifier(Clone)") != null, 2));
		ObstacleRunAcrossScreen eagle = Host.FindComponent<ObstacleRunAcrossScreen>();
		Assert.Contains("ObsEagle", eagle.name);
		float x = eagle.transform.position.x;
		host.Wait(2.5f);
		Assert.Equal(x, eagle.transform.position.x);	// waits while the warning shows
		Assert.True(host.WaitFor(() => eagle.transform.position.x != x, 1));
		Assert.Null(Host.Find("EagleNotifier(Clone)"));
		Assert.True(Hold(host, eagle.gameObject, Vector3.zero, Dead, 1));
		Assert.True(host.WaitFor(() => GameManager.myState == GameManager.State.CONTINUE_PROMPT, 2));
	}

	[Fact]
	public void ANorthboundEagleWarnsOnScreen()
	{
		Host host = StartRun();
		foreach (GameObject prefab in Host.FindComponent<ObstacleGenerator>().obsPrefabs)
			prefab.GetComponent<ObstacleRunAcrossScreen>().myDirection = ObstacleRunAcrossScreen.Direction.NORTH;
		GameManager.Score = 15;
		GameObject warning = null;
		Assert.True(host.WaitFor(() => (warning = Host.Find("EagleNotifier(Clone)")) != null, 2));
		float bottom = Camera.main.ViewportToWorldPoint(Vector3.zero).y;
		Assert.InRange(warning.transform.position.y, bottom, bottom + 1f);	// just inside the bottom edge
	}

	[Fact]
	public void ShotEagleFallsAndDropsBugs()
	{
		Host host = StartRun(8, 100);
		GameManager.Score = 15;
		ObstacleRunAcrossScreen eagle = null;
		Assert.True(host.WaitFor(() => (eagle = Host.FindComponent<ObstacleRunAcrossScreen>()) != null, 2));
		host.Wait(3.2f);	// past the warning: running
		Assert.True(host.Press("button_spitoon"));
		GameObject bullet = Host.Find("PlayerBullet(Clone)");
		Assert.NotNull(bullet);
		int before = Engine.AllObjects().Count(go => go.name == "Coin(Clone)");
		Assert.True(Hold(host, eagle.gameObject, bullet.transform.position - Pc.transform.position + Vector3.right,
			() => !eagle.GetComponent<Collider2D>().enabled, 1));
		Assert.True(bullet == null);
		Assert.Equal(before + 3, Engine.AllObjects().Count(go => go.name == "Coin(Clone)"));
		float y = eagle.transform.position.y;
		host.Wait(0.5f);
		Assert.True(eagle == null || eagle.transform.position.y < y);	// falls away
		// the spit meter runs its cooldown, and meanwhile no spit is taken
		Assert.True(Host.Find("button_spitoon").GetComponent<ButtonPowerUp>().cooldownMeter.fillAmount > 0.5f);
		Assert.False(host.Press("button_spitoon"));
	}

	[Fact]
	public void FallingNutShakesAndKillsOnlyWhileFalling()
	{
		Host host = StartRun();
		GameObject nut = Obj("FallingNut");
		GameObject hurt = Obj("nut_collider");
		Assert.True(Hold(host, nut, new Vector3(5f, 4f, 0), () => nut.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsTag("SHAKE"), 1));
		Assert.Equal("Untagged", hurt.tag);	// hanging: harmless
		Transform cell = CellOf(nut);
		Assert.True(host.WaitFor(() => { cell.position += new Vector3(Pc.transform.position.x - nut.transform.position.x, 0, 0); return Dead(); }, 2));
		Assert.Equal("KillsPlayer", hurt.tag);
	}

	[Fact]
	public void CaterpillarCurlsAndKillsOnContact()
	{
		Host host = StartRun();
		GameObject cat = Obj("Caterpillar");
		Assert.True(Hold(host, cat, new Vector3(3f, 0, 0), () => cat.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsTag("CURLED"), 1));
		Assert.True(Hold(host, cat, Vector3.zero, Dead, 1));
	}

	[Fact]
	public void CrabPincersKillWhileItSnaps()
	{
		Host host = StartRun();
		GameObject crab = Obj("Crab");
		GameObject pincer = Obj("pincer_west");
		Assert.True(Hold(host, crab, new Vector3(3f, 0, 0), () => pincer.tag == "KillsPlayer", 4));
		Assert.True(crab.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsTag("ATTACK2"));
		// the monkey meets the snapping west pincer (not the body)
		Assert.True(Hold(host, crab, new Vector3(0.9f, -0.1f, 0), Dead, 0.5f));
		Assert.True(crab.GetComponent<Collider2D>().enabled);	// the crab lives on
	}

	[Fact]
	public void MonkeyGetsAngryAndWhacks()
	{
		Host host = StartRun();
		GameObject monkey = Obj("MonkeyBrown");
		Animator anim = monkey.GetComponent<Animator>();
		Assert.True(Hold(host, monkey, new Vector3(1.2f, 0.2f, 0), () => anim.GetCurrentAnimatorStateInfo(0).IsTag("WHACK"), 2));
		Assert.True(Hold(host, monkey, new Vector3(1.2f, 0.2f, 0), Dead, 1));
	}

	[Fact]
	public void YellowMonkeyThrowsANutThatKills()
	{
		Host host = StartRun();
		GameObject monkey = Obj("MonkeyYellow");
		Assert.True(Hold(host, monkey, new Vector3(1.5f, 0, 0), () => Host.Find("MonkeyNut(Clone)") != null, 2));
		Assert.True(Hold(host, monkey, new Vector3(1.5f, 0, 0), Dead, 1));
	}

	[Fact]
	public void PowerDashKillsCaterpillarCrabAndMonkeyCountingTheMonkeyAndTheCellsResetBringsThemBack()
	{
		Host host = StartRun(8, 100);
		// a second caterpillar on the first one's platform
		GameObject first = Obj("Caterpillar");
		UnityEngine.Object.Instantiate(first).transform.SetParent(first.transform.parent, false);
		Assert.True(host.Press("button_dash"));
		Assert.True(host.WaitFor(() => Pc.myState == PlayerCharacter.State.POWERDASH_TRAVEL, 1));
		string[] names = { "Caterpillar", "Caterpillar(Clone)", "Crab", "MonkeyOrange" };
		foreach (string name in names)
		{
			GameObject enemy = Obj(name);
			Assert.True(Hold(host, enemy, Vector3.zero, () => !enemy.GetComponent<Collider2D>().enabled, 0.3f), name);
			Assert.False(enemy.GetComponent<Rigidbody2D>().isKinematic, name);	// falls away
		}
		Assert.NotEqual(PlayerCharacter.State.GAMEOVER, Pc.myState);
		Assert.Equal(new[] { 0, 0, 1 }, EnemyTreeMonkeyMonitor.deadCountPerType);
		Assert.Equal(1, EnemyTreeMonkeyMonitor.deadCountTotal);

		// the cells come round again, ahead of the monkey: every enemy is back on its platform, both
		// caterpillars too
		foreach (Cell cell in names.Select(n => CellOf(Obj(n)).GetComponent<Cell>()).Distinct())
		{
			cell.Deactivate();
			cell.transform.position += new Vector3(30f, 0, 0);
			cell.active = true;
			cell.Activate();
		}
		host.Frames(2);
		foreach (string name in names)
		{
			Assert.True(Obj(name).GetComponent<Collider2D>().enabled, name);
			Assert.True(Obj(name).GetComponent<Rigidbody2D>().isKinematic, name);
		}
	}

	/// <summary>A run at score 40: the net poacher has walked in (he stops 1.8 short of his marker on
	/// level 1) and swings.</summary>
	static Poacher SwingingPoacher(Host host)
	{
		Poacher poacher = Host.FindComponent<Poacher>();
		GameManager.Score = 40;
		Assert.True(host.WaitFor(() => poacher.myState == Poacher.State.APPEAR, 1));
		poacher.transform.position = poacher.targetMarker.transform.position + Vector3.left * 1.7f;
		Assert.True(host.WaitFor(() => poacher.myState == Poacher.State.CATCH, 1));
		return poacher;
	}

	[Fact]
	public void NetPoacherMissMakesHimMad()
	{
		Host host = StartRun();
		Poacher poacher = SwingingPoacher(host);
		// the monkey out of reach
		Assert.True(Hold(host, poacher.gameObject, new Vector3(-8f, 0, 0), () => Poacher.QuestCatchFail, 2));
		Assert.True(host.WaitFor(() => poacher.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsTag("MAD"), 1));
		Assert.Equal(GameManager.State.NORMAL, GameManager.myState);
	}

	[Fact]
	public void NetPoacherCatchEndsTheRun()
	{
		Host host = StartRun();
		Poacher poacher = SwingingPoacher(host);
		// the swing reaches the monkey
		Assert.True(Hold(host, poacher.gameObject, -poacher.myNet.transform.localPosition, Dead, 2));
		Assert.True(poacher.myNet.Status);
		Assert.False(Poacher.QuestCatchFail);
		Assert.True(host.WaitFor(() => GameManager.myState == GameManager.State.CONTINUE_PROMPT, 2));
	}

	[Fact]
	public void TreePoacherMissIsCountedAndHisGrabEndsTheRun()
	{
		Host host = StartRun();
		GameObject p2 = Obj("Poacher2");
		Animator anim = p2.GetComponent<Animator>();
		Assert.True(Hold(host, p2, new Vector3(3f, 0, 0), () => anim.GetCurrentAnimatorStateInfo(0).IsTag("IDLE"), 2));
		// the monkey comes near: he reaches out, but it is gone before his hands close
		Assert.True(Hold(host, p2, Vector3.zero, () => anim.GetCurrentAnimatorStateInfo(0).IsTag("CAPTURE"), 1));
		Assert.True(Hold(host, p2, new Vector3(3f, 0, 0), () => Poacher2.QuestCatchFail, 2));
		Assert.False(Dead());
		// back in reach once he is idle again: held, the run ends
		Assert.True(Hold(host, p2, new Vector3(3f, 0, 0), () => anim.GetCurrentAnimatorStateInfo(0).IsTag("IDLE"), 2));
		host.Frames(2);
		Assert.True(Hold(host, p2, Vector3.zero, Dead, 2));
		Poacher2 poacher = p2.GetComponent<Poacher2>();
		Assert.True(poacher.LeftHand.Status || poacher.RightHand.Status);
		Assert.True(host.WaitFor(() => GameManager.myState == GameManager.State.CONTINUE_PROMPT, 2));
	}
}
