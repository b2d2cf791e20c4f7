// The boss fights ("boss1" Razor Wings, "boss2" the Crab King Pincer): a dash hit lowers the HP and
// scores, zero HP ends in "Congratulations" with the win counted, five lost hearts end in game over,
// and a blade (a water bullet for the Pincer) that hits fails its avoid quest while a fight without
// one passes it.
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
	/// the crab standing at its spot (its weak spot over the monkey's jump).</summary>
	static bool AtPost(Boss boss)
	{
		BossBird bird = boss as BossBird;
		if (bird != null) return bird.myState == BossBird.State.IDLE;
		BossPincer crab = (BossPincer)boss;
		return crab.transform.position == crab.phase1Position.position && crab.GetComponent<Animator>().GetCurrentAnimatorStateInfo(2).IsTag("IDLE");
	}

	/// <summary>Frames until the condition holds, the monkey tapping to jump (unless told not to);
	/// objects named <paramref name="missing"/> are taken away as they come (they miss the monkey).</summary>
	static bool Until(Func<bool> condition, float seconds, bool jump = true, string missing = null)
	{
		Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
		for (int f = 0; f < seconds * 60; f++)
		{
			if (condition()) return true;
			if (missing != null)
				foreach (GameObject go in Engine.AllObjects())
					if (go.activeInHierarchy && go.name.StartsWith(missing)) { go.SetActive(false); UnityEngine.Object.Destroy(go); }
			if (jump && f % 15 < 2) Input.SetTouch(f % 15 == 0 ? TouchPhase.Began : TouchPhase.Ended, centre);
			Engine.Step();
		}
		return condition();
	}

	/// <summary>A power dash once the boss is in reach and the monkey at the weak spot's height.</summary>
	static void DashAt(Host host, Boss boss, string missing = null)
	{
		PlayerCharacter pc = Host.FindComponent<PlayerCharacter>();
		ButtonPowerUp dash = Host.Find("button_dash").GetComponent<ButtonPowerUp>();
		Assert.True(Until(() => AtPost(boss) && pc.transform.position.y > -0.3f && dash.GetState() == UIButton.State.ENABLED, 15, true, missing));
		Assert.True(host.Press("button_dash"));
	}

	/// <summary>HP down to one, then dashes until it falls: the escape starts.</summary>
	static void Beat(Host host, Boss boss, string missing = null)
	{
		boss.HP = 1;
		for (int i = 0; i < 3 && boss.HP > 0; i++)
		{
			DashAt(host, boss, missing);
			Until(() => boss.HP <= 0, 1.5f, true, missing);
		}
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
	public void ZeroHpEndsInCongratulationsAndCountsTheWin(string scene, string winKey)
	{
		Host host = Launched.NewHost();
		Boss boss = Fight(host, scene);

		Beat(host, boss);

		// jumps until the monkey lands on a tree and kicks off; a tap in that flight would turn it into a glide
		PlayerCharacter pc = Host.FindComponent<PlayerCharacter>();
		Assert.True(Until(() => pc.myState == PlayerCharacter.State.ESCAPE_SPECIAL_START, 20));
		Assert.True(Until(() => Host.Text("text_gameover") == "Congratulations!", 20, false));
		Assert.Equal(1, PlayerPrefs.GetInt(winKey));
	}

	[Fact]
	public void AllHeartsLostEndsInGameOver()
	{
		Host host = Launched.NewHost();
		Fight(host, "boss1");

		// no more jumps: the monkey drops onto the trees' spikes
		Assert.True(Until(() => Host.Find("button_skip") != null, 40, false));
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
		bool bird = scene == "boss1";
		string blade = bird ? GameConstants.NAME_BLACK_FEATHERBLADE : "PincerBullet";
		ID quest = bird ? ID.AVOIDATTACK_BLACKFEATHERBLADES : ID.AVOIDATTACK_WATERBULLET;

		boss.HP = boss.maxHP * 7 / 10;	// the second phase: volleys
		Assert.True(Until(() => Host.Find(blade + "(Clone)") != null, 40, true, hit ? null : blade));
		if (hit) Host.Find(blade + "(Clone)").transform.position = Host.Find("Player").transform.position;
		Beat(host, boss, hit ? null : blade);

		Assert.Equal(!hit, QuestManager.GetQuestData(quest).status);
	}
}
