// The boss fights ("boss1" Razor Wings, "boss2" the Crab King Pincer): a dash hit lowers the HP and
// scores, a fight won with dashes passes every phase and its escape (no bird to ride takes the monkey
// then), tapped on past the cells' trees, ends in "Congratulations" with the win counted, beaten
// Razor Wings falls from one push, a monkey thrown up past the screen's top falls back, five lost
// hearts end in game over, a blade (a water bullet for the Pincer) that hits fails its avoid quest
// while a fight without one passes it, and a monkey revived in the Pincer's third phase still reaches
// its weak spot.
using System;
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ID = QuestManager.QUEST_ID;

public class BossTests
{
	/// <summary>The scene from its map's level (boss1 opens at 11, boss2 at 21), the run started and ten
	/// trees behind, until the boss waits at its post.</summary>
	static Boss Fight(Host host, string scene)
	{
		Launched.AtLevel(scene == "boss1" ? 11 : 21);
		GameManager.myGameSaveData.SetCoinPurse(500);
		GameManager.myGameSaveData.SetGemPurse(20);	// for a continue
		DailyChallenge.IsRewardsClaimed = true;
		PlayerPrefs.SetInt(GameConstants.RELEASE_FIRST_RUN, 1);
		Launched.Map(host, scene);
		Assert.True(host.WaitFor(() => GameManager.myState == GameManager.State.TITLE, 10));
		host.Tap();
		GameManager.TreesPassed = 11;
		Boss boss = Host.FindComponent<Boss>();
		Assert.True(Until(() => AtPost(boss), 12));
		return boss;
	}

	/// <summary>Where a dash can reach it: the bird idle at its post (it flies at a dashing monkey),
	/// the crab standing at its phase 1 or phase 3 spot (its weak spot over the monkey's jump).</summary>
	static bool AtPost(Boss boss)
	{
		BossBird bird = boss as BossBird;
		if (bird != null) return bird.myState == BossBird.State.IDLE;
		BossPincer crab = (BossPincer)boss;
		return (crab.transform.position == crab.phase1Position.position || crab.transform.position == crab.phase3Position.position) && crab.GetComponent<Animator>().GetCurrentAnimatorStateInfo(2).IsTag("IDLE");
	}

	/// <summary>Frames until the condition holds, the monkey tapping to jump (unless told not to);
	/// objects named <paramref name="missing"/> are taken away as they come (they miss the monkey), or
	/// with <paramref name="hit"/> put on the monkey.</summary>
	static bool Until(Func<bool> condition, float seconds, bool jump = true, string missing = null, bool hit = false)
	{
		Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
		for (int f = 0; f < seconds * 60; f++)
		{
			if (condition()) return true;
			if (missing != null)
				foreach (GameObject go in Engine.AllObjects())
					if (go.activeInHierarchy && go.name.StartsWith(missing))
					{
						if (hit) go.transform.position = Host.Find("Player").transform.position;
						else { go.SetActive(false); UnityEngine.Object.Destroy(go); }
					}
			if (jump && f % 15 < 2) Input.SetTouch(f % 15 == 0 ? TouchPhase.Began : TouchPhase.Ended, centre);
			Engine.Step();
		}
		return condition();
	}

	/// <summary>What the boss shoots in its second phase: black blades, water bullets.</summary>
	static string Blade(string scene)
	{
		return scene == "boss1" ? GameConstants.NAME_BLACK_FEATHERBLADE : "PincerBullet";
	}

	/// <summary>A power dash once the boss is in reach and the monkey at the weak spot's height (off the
	/// bird to ride, where the dash button is).</summary>
	static void DashAt(Host host, Boss boss, string missing = null)
	{
		PlayerCharacter pc = Host.FindComponent<PlayerCharacter>();
		Assert.True(Until(() =>
		{
			if (pc.myState == PlayerCharacter.State.RIDE_IDLE) host.Press("button_eject");
			GameObject dash = Host.Find("button_dash");
			return AtPost(boss) && pc.transform.position.y > -0.3f && dash != null && dash.GetComponent<ButtonPowerUp>().GetState() == UIButton.State.ENABLED;
		}, 20, true, missing));
		Assert.True(host.Press("button_dash"));
	}

	/// <summary>HP one over the given, then dashes until it is no more (a dash cut short by the bird to
	/// ride takes none).</summary>
	static void DashTo(Host host, Boss boss, int hp, string missing)
	{
		boss.HP = hp + 1;
		for (int i = 0; i < 3 && boss.HP > hp; i++)
		{
			DashAt(host, boss, missing);
			Until(() => boss.HP <= hp, 1.5f, true, missing);
		}
	}

	/// <summary>HP just over a phase's lower bound, then a dash: the boss shows the next phase within
	/// the time given. Its shots (blades; water bullets and bombs) miss the monkey.</summary>
	static void DashIntoNextPhase(Host host, Boss boss, float bound, Func<bool> shown, float seconds)
	{
		string shots = boss is BossBird ? "BossBirdProjectile" : "PincerB";
		DashTo(host, boss, (int)(boss.maxHP * bound), shots);
		Assert.True(Until(shown, seconds, true, shots));
	}

	/// <summary>HP down to one, then dashes until it falls: the escape starts.</summary>
	static void Beat(Host host, Boss boss, string missing = null)
	{
		DashTo(host, boss, 0, missing);
		Assert.True(Until(() => GameManager.myState == GameManager.State.ESCAPE_SPECIAL, 5, false, missing));
	}

	[Theory]
	[InlineData("boss1")]
	[InlineData("boss2")]
	public void DashHitLowersHpAndTheComboScores(string scene)
	{
		Host host = Launched.NewHost();
		Boss boss = Fight(host, scene);

		DashAt(host, boss);
		Assert.True(host.WaitFor(() => boss.HP < boss.maxHP, 2));
		Assert.True(host.WaitFor(() => boss.comboManager.comboCount == 0, 3));	// the chain ended and scored

		int damage = boss.maxHP - boss.HP;
		Assert.Equal((float)boss.HP / boss.maxHP, Host.Find("hp_bar_fill").GetComponent<Image>().fillAmount, 3);
		Assert.True(GameManager.Score > 1 + damage, "score " + GameManager.Score + " after " + damage + " damage");
	}

	[Theory]
	[InlineData("boss1", "BEATRAZORWINGS")]
	[InlineData("boss2", "BEATPINCER")]
	public void AFightWonWithDashesPassesEveryPhaseAndEndsInCongratulations(string scene, string winKey)
	{
		Host host = Launched.NewHost();
		Boss boss = Fight(host, scene);

		// no dash takes the boss past a phase: Razor Wings moves to a phase 2 post (its first one is
		// held 30 s), then casts whirlpools; the Pincer walks to the left for phase 3, brings the bird
		// to ride a minute on, and spits acid in phase 5
		BossBird bird = boss as BossBird;
		BossPincer crab = boss as BossPincer;
		if (bird != null)
		{
			DashIntoNextPhase(host, boss, 0.75f, () => Array.Exists(bird.positionsPhase2, m => bird.transform.position == m.position), 40);
			DashIntoNextPhase(host, boss, 0.3f, () => Host.Find(GameConstants.NAME_WHIRLPOOL + "(Clone)") != null, 30);
		}
		else
		{
			DashIntoNextPhase(host, boss, 0.6f, () => crab.transform.position == crab.phase3Position.position, 15);
			Assert.True(Until(() => crab.playerRide.gameObject.activeSelf, 70, true, "PincerB"));
			DashIntoNextPhase(host, boss, 0.2f, () => Host.Find("AcidSpit(Clone)") != null, 30);
		}
		Beat(host, boss);
		PlayerCharacter pc = Host.FindComponent<PlayerCharacter>();
		if (crab != null)
		{
			// the bird to ride, coming in again, meets the monkey jumping off: the escape has begun,
			// so it takes no rider
			PlayerRide ride = crab.playerRide;
			Assert.True(Until(() => ride.GetComponentInChildren<Collider2D>().enabled && (pc.myState == PlayerCharacter.State.JUMP_TRAVEL || pc.myState == PlayerCharacter.State.GLIDE), 10));
			Until(() => { ride.transform.position = pc.transform.position; return pc.GetRideMode(); }, 1);
			Assert.False(pc.GetRideMode());
		}

		// taps going on after the fall carry the monkey on past the cells' trees, down under the
		// platforms (where play left it after 16 more); left alone, it bounces up onto a tree of the
		// escape's path and kicks off, from tree to tree, past the screen's edge
		pc.transform.position = new Vector3(68f, -3.3f, 0);
		Assert.True(Until(() => pc.myState == PlayerCharacter.State.ESCAPE_SPECIAL_START, 10, false));
		Assert.True(Until(() => pc.myState != PlayerCharacter.State.ESCAPE_SPECIAL_START && pc.myState != PlayerCharacter.State.ESCAPE_SPECIAL_TRAVEL, 4, false));
		Assert.Equal(PlayerCharacter.State.GAMEOVER, pc.myState);
		Assert.True(pc.transform.position.x > pc.CameraBoundsX + 1f);
		Assert.True(Until(() => Host.Text("text_gameover") == "Congratulations!", 30, false));
		Assert.Equal(1, PlayerPrefs.GetInt(winKey));
	}

	[Fact]
	public void BeatenRazorWingsFallsFromOnePush()
	{
		Host host = Launched.NewHost();
		BossBird bird = (BossBird)Fight(host, "boss1");
		DashTo(host, bird, 0, "BossBirdProjectile");
		Assert.True(Until(() => bird.myState == BossBird.State.DIE, 1, false));
		host.Frames(30);
		Assert.True(bird.GetComponent<Rigidbody2D>().velocity.y < -4f, "falling at " + bird.GetComponent<Rigidbody2D>().velocity.y);	// gravity's half second
	}

	[Fact]
	public void AMonkeyThrownUpIntoTheNorthBoundFallsBackOnScreen()
	{
		Host host = Launched.NewHost();
		Fight(host, "boss1");
		PlayerCharacter pc = Host.FindComponent<PlayerCharacter>();
		pc.transform.position = new Vector3(pc.transform.position.x, 4.2f, 0);
		pc.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 6f);

		Assert.True(host.WaitFor(() => pc.transform.position.y > 5f, 1));
		Assert.True(host.WaitFor(() => pc.transform.position.y < 4f, 3));
	}

	[Fact]
	public void AllHeartsLostEndsInGameOver()
	{
		Host host = Launched.NewHost();
		Boss boss = Fight(host, "boss1");

		// the second phase's volleys: every blade (water bullet) meets the monkey
		boss.HP = boss.maxHP * 7 / 10;
		Assert.True(Until(() => Host.Find("button_skip") != null, 60, true, Blade("boss1"), true));
		Assert.Null(Host.Find("heart1"));
		Assert.True(host.Press("button_skip"));

		Assert.True(host.WaitFor(() => Host.Text("text_gameover") == "Game Over", 10));
	}

	[Theory]
	[InlineData("boss1", true)]
	[InlineData("boss1", false)]
	[InlineData("boss2", true)]
	[InlineData("boss2", false)]
	public void ABladeHitFailsItsAvoidQuest(string scene, bool hit)
	{
		Host host = Launched.NewHost();
		Boss boss = Fight(host, scene);
		string blade = Blade(scene);
		ID quest = scene == "boss1" ? ID.AVOIDATTACK_BLACKFEATHERBLADES : ID.AVOIDATTACK_WATERBULLET;

		boss.HP = boss.maxHP * 7 / 10;	// the second phase: volleys
		Assert.True(Until(() => Host.Find(blade + "(Clone)") != null, 40, true, hit ? null : blade));
		if (hit) Host.Find(blade + "(Clone)").transform.position = Host.Find("Player").transform.position;
		Beat(host, boss, hit ? null : blade);

		Assert.Equal(!hit, QuestManager.GetQuestData(quest).status);
	}

	[Fact]
	public void ContinueAfterADeathInThePincersThirdPhaseStillReachesItsWeakSpot()
	{
		Host host = Launched.NewHost();
		BossPincer crab = (BossPincer)Fight(host, "boss2");
		DashIntoNextPhase(host, crab, 0.6f, () => crab.transform.position == crab.phase3Position.position, 15);

		// under 40 % the crab stays on the left, its eye over the monkey's spot 6 to the right; down
		// to its last heart, the monkey meets a water bomb
		crab.HP = crab.maxHP * 35 / 100;
		Host.FindComponent<PlayerCharacter>().life = 1;
		Assert.True(Until(() => Host.Find("button_continue") != null, 30, true, "PincerB", true));
		Assert.True(host.Press("button_continue"));
		Assert.True(host.WaitFor(() => GameManager.myState == GameManager.State.NORMAL, 10));

		int hp = crab.HP;
		DashAt(host, crab, "PincerB");
		Assert.True(Until(() => crab.HP < hp, 1.5f, true, "PincerB"));
	}
}
