// Social, ads and offerwall parts of the scenes, and the scripts no other part places: in the map
// scenes (AddSocial) the map's achievement, the tutorial meter, the game-over score's auto-scale,
// the combo counter, the player's trigger record, a start sign scrolling away and a one-shot start
// burst; on the title the self-scrolling forest, the welcome check, the on-screen log, the fitted
// background, the offerwall timers, the first-run tutorial with its free-coin and free-gem buttons
// and the beta players' reward window; the options window's sound and detail icons; the about
// scene's scrolling credits. The Pokkt handler is made in the loading scene (Boot.cs).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
	public static partial class Scenes
	{
		const string ComboCounterController = "INVISIBLE; APPEAR,0.3,IDLE; IDLE; TICK,0.2,IDLE; DISAPPEAR,0.3,INVISIBLE";

		/// <summary>A one-shot effect: plays, sounds at its end, then vanishes (tag INVISIBLE).</summary>
		const string StartBurstController = "IDLE,0.5,INVISIBLE,!PlayOneShot:WINGS; INVISIBLE";

		/// <summary>
		/// Run scenes (the bosses' too): the map's achievement on entering a map (not a boss, whose
		/// achievement comes with its defeat), the tutorial meter and combo counter in the HUD, the
		/// game-over score that shrinks as it grows, the player's last-trigger record, the start sign
		/// and burst. The game-over window's leaderboard and share buttons are UIButtons made in Level.cs.
		/// </summary>
		static partial void AddSocial(LevelParts p)
		{
			if (!p.BossBattle)
			{
				// achievement_test1 (ACHIEVEMENT_WELCOME_TO_THE_JUNGLE) for map 1, achievement_test3
				// (ACHIEVEMENT_WHITE_BEACH_ESCAPADE) for map 3
				UnlockMapAchievement a = Kit.Obj("UnlockMapAchievement", null).AddComponent<UnlockMapAchievement>();
				a.achievementId = p.MapIndex == 1 ? GPGSIds.achievement_test1 : GPGSIds.achievement_test3;
			}

			TutorialMeter meter = Kit.Ui("tutorial_meter", p.Hud).AddComponent<TutorialMeter>();
			meter.meter = Kit.Image("tutorial_meter_fill", meter.transform);

			NumberTextAutoScale scale = p.Gm.gameOverWindowPrefab.GetComponent<WindowGameOver>().scoreText.gameObject.AddComponent<NumberTextAutoScale>();
			scale.entries = new[] { new Vector2(999, 1f), new Vector2(9999, 0.85f), new Vector2(99999, 0.7f), new Vector2(float.MaxValue, 0.6f) };

			p.Player.gameObject.AddComponent<TriggerCheck>();

			GameObject combo = Kit.Ui("combo_counter", p.Hud);
			Kit.Anim(combo, ComboCounterController);
			combo.AddComponent<UIComboCounter>();

			// a sign at the start that scrolls away with the world once the run starts
			Kit.Obj("start_sign", null, p.PlayerMarker.transform.position + new Vector3(-2f, 0.5f, 1f), typeof(SpriteRenderer), typeof(ParallaxObject));

			GameObject effects = Kit.Obj("start_effects", null, p.PlayerMarker.transform.position, typeof(DestroySelfIfNoChildren));
			GameObject burst = Kit.Obj("start_burst", effects.transform, typeof(SpriteRenderer), typeof(AudioSource), typeof(PlaySfx), typeof(OneShotEffect));
			Kit.Anim(burst, StartBurstController);
		}

		/// <summary>Title parts beside the menu: hud and window canvases as Title makes them.</summary>
		static void TitleExtras(GameObject hud, GameObject windows)
		{
			GameObject bg = Kit.Obj("background", null, new Vector3(0, 0, 10), typeof(SpriteRenderer), typeof(FitToScreen));
			bg.GetComponent<SpriteRenderer>().sprite = Kit.Sprite("title_background");

			TitleTrees();

			Text log = Kit.Text("logText", hud.transform);
			log.gameObject.AddComponent<Logging>().debugText = log;

			// Needs GameManager.myGameSaveData in Start: the first scene after the loading scene.
			Kit.Obj("VideoOfferwallTimer", null, typeof(VideoOfferwallTimer));

			GameObject tw = Kit.Ui("WindowTutorial", windows.transform);
			WindowTutorial wt = tw.AddComponent<WindowTutorial>();
			wt.pageIndicator = Kit.TextMesh("pageIndicator", tw.transform);
			string[] pages = Enum.GetNames(typeof(WindowTutorial.PageId));
			wt.pages = new GameObject[pages.Length];
			for (int i = 0; i < pages.Length; i++)
			{
				wt.pages[i] = Kit.Ui("page_" + pages[i].ToLowerInvariant(), tw.transform);
				wt.pages[i].SetActive(i == 0);
			}
			wt.prevPageButton = Kit.UIButton("button_tutorial_prev", tw.transform);
			wt.nextPageButton = Kit.UIButton("button_tutorial_next", tw.transform);
			wt.exitButton = Kit.UIButton("button_tutorial_close", tw.transform);
			wt.exitButton.button.onClick.AddPersistentListener(tw, "SetActive", false);
			wt.buttonFreeCoins = Kit.UIButton<ButtonVideoOfferwall>("button_free_coins", tw.transform);
			wt.buttonFreeGems = Kit.UIButton<ButtonVideoOfferwall>("button_free_gems", tw.transform);
			tw.SetActive(GameInit.firstRunEver);

			GameObject bw = Kit.Ui("WindowBetaRewards", windows.transform);
			WindowBetaRewards br = bw.AddComponent<WindowBetaRewards>();
			br.messageId = StringTable.STRING_ID.TXT_MSG_BETA_REWARDS;
			br.message = Kit.Text("betaMessage", bw.transform);
			br.rewardCoins = Kit.Text("betaRewardCoins", bw.transform, GameConstants.BETA_REWARD_COINS.ToString());
			br.rewardGems = Kit.Text("betaRewardGems", bw.transform, GameConstants.BETA_REWARD_GEMS.ToString());
			br.buttonClose = Kit.UIButton("button_beta_close", bw.transform);
			br.buttonClose.button.onClick.AddPersistentListener(bw, "SetActive", false);
			bw.SetActive(GameManager.myGameSaveData != null && GameManager.myGameSaveData.GetIsBetaPlayer() == 'Y');
		}

		/// <summary>The forest behind the title, scrolling by itself (TreeGenerator.scrollSelf): six trees
		/// across the screen to start, two spare, reused in turn from the spawn marker.</summary>
		static void TitleTrees()
		{
			TreeGenerator gen = Kit.Obj("TreeGenerator", null, new Vector3(0, 0, 5f)).AddComponent<TreeGenerator>();
			gen.scrollSelf = true;
			gen.scrollSpeed = 1.5f;
			gen.spawnMarker = Kit.Obj("treeSpawn", gen.transform, new Vector3(10f, 0, 0));
			gen.vanishMarker = Kit.Obj("treeVanish", gen.transform, new Vector3(-11f, 0, 0));
			for (int i = 0; i < 8; i++)
			{
				GameObject tree = Kit.Obj("title_tree" + (i + 1), gen.transform, new Vector3(-9.2f + i * GameConstants.NORMAL_TREE_DISTANCE, 0, 0), typeof(SpriteRenderer));
				GameTree t = tree.AddComponent<GameTree>();
				t.TreeBush = Kit.Obj("bush", tree.transform, new Vector3(0, -0.8f, 0), typeof(SpriteRenderer));
				Kit.Anim(t.TreeBush, RustleController);
				t.TreeLeaves = Kit.Obj("leaves", tree.transform, new Vector3(0, 0, 0), typeof(SpriteRenderer));
				Kit.Anim(t.TreeLeaves, RustleController);
				gen.treeBatch.Add(tree);
				if (i < 6) gen.treesList.Add(tree);
				else tree.SetActive(false);
			}
			gen.treeBatchIndex = 6;
		}

		/// <summary>The options window's sound and detail icons (off markers shown while the option is off).</summary>
		static void OptionsIcons(GameObject window)
		{
			ButtonAudio audio = Kit.UIButton<ButtonAudio>("icon_audio", window.transform);
			audio.spR = Kit.Obj("audio_off", audio.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
			audio.spR.enabled = false;
			ButtonToggle visual = Kit.UIButton<ButtonToggle>("icon_visual", window.transform);
			visual.off = Kit.Obj("visual_off", visual.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
			visual.off.enabled = false;
		}

		/// <summary>The about scene's credits, a list that listens to swipes, between up and down buttons,
		/// and a back button to the title (the list also takes the back key).</summary>
		static void AboutCredits()
		{
			GameObject hud = Canvas("hud_canvas");
			GameObject credits = Kit.Ui("credits", hud.transform);
			UIScrollableList list = credits.AddComponent<UIScrollableList>();
			list.buttonUp = Kit.UIButton("button_up", hud.transform);
			list.buttonDown = Kit.UIButton("button_down", hud.transform);
			string[] lines = { "Credits", "Design", "Programming", "Art", "Music", "Thanks for playing" };
			for (int i = 0; i < lines.Length; i++)
				Kit.Text("credit" + i, credits.transform, lines[i]).transform.localPosition = new Vector3(0, -1.5f * i, 0);
			list.itemCount = lines.Length;
			list.scrollItemPosIncrement = 1.5f;
			list.Listen = true;
			Kit.Button("button_back", hud.transform, list, "OnClick_Back");
		}
	}
}
