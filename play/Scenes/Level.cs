// Scenes "level1" (map 1) and "level2" (map 3): a run. BuildRunScene makes what every run scene
// shares (camera, player, HUD, windows and their prefabs, menu, power buttons, quest manager,
// GameManager); BuildLevel adds the scrolling world (cells of trees with platforms, spikes and bugs,
// the bug generator, parallax) and the net poacher. Each area then adds its parts through a hook
// (AddPowers, AddEnemies, AddQuests, AddMenus, AddAssistant, AddSocial) written in its own file.
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
	/// <summary>The parts of a run scene that the area hooks reach for.</summary>
	public sealed class LevelParts
	{
		public int MapIndex;
		public bool BossBattle;
		public Camera Camera;
		public GameManager Gm;
		public PlayerCharacter Player;
		public GameObject PlayerMarker;
		/// <summary>"hud_canvas" and "window_canvas".</summary>
		public Transform Hud, Windows;
		public UIWindowCanvas WindowCanvas;
		public Text ScoreText, CoinsText, GemsText;
		public UILevel UiLevel;
		public UIOverlay Overlay;
		public MenuMain Menu;
		public UIVirtualButtonSet ButtonSet;
		public ButtonPowerUp ShieldButton, DashButton, SpitoonButton;
		public UIButton EjectButton, QNotifyButton;
		public QuestManager Quests;
		/// <summary>The cell generator (empty in BuildRunScene; BuildLevel fills it).</summary>
		public CellGenerator Cells;
		/// <summary>Parent of the scrolling world's objects.</summary>
		public Transform World;
		public GameObject ParallaxLayer;
		/// <summary>A bug (CollectibleCurrency) for generators and sources.</summary>
		public GameObject CoinPrefab;
		public Poacher Poacher;
		/// <summary>The bird to ride (AddPowers; none in boss scenes unless they make one).</summary>
		public PlayerRide Ride;
	}

	/// <summary>
	/// Shows a panel only while its animator is out of the INVISIBLE and DISAPPEAR states, as the
	/// clips scale it away in the game: the buttons of a hidden (or leaving) menu or button set can't
	/// be pressed.
	/// </summary>
	public class VisibleWhileShown : MonoBehaviour
	{
		public Animator animator;
		public GameObject panel;

		void Update()
		{
			AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
			bool show = !state.IsTag("INVISIBLE") && !state.IsTag("DISAPPEAR");
			if (panel.activeSelf != show) panel.SetActive(show);
		}
	}

	public static partial class Scenes
	{
		/// <summary>The monkey: every state the PlayerCharacter triggers (tag = name) stays until the next
		/// trigger, but for the three it waits through: ALERTED -> READY JUMP, DIE START -> DIE, BLOW -> FALL.</summary>
		const string PlayerController = "IDLE; ALERTED,0.3,READY JUMP; READY JUMP; JUMP; PROPEL UP; GLIDE; FALL; READY KICK; KICK; "
			+ "BLOW,0.3,FALL; DIE START,0.5,DIE; DIE; INVISIBLE; RIDE IDLE; RIDE BLOW,0.3,RIDE IDLE";
		const string ShieldController = "INVISIBLE; SHIELD; FADE; DAMAGE,0.3,SHIELD; DISAPPEAR,0.3,INVISIBLE";
		const string DashController = "INVISIBLE; IDLE";
		const string HaloController = "INVISIBLE; APPEAR,0.3,IDLE; IDLE; DISAPPEAR,0.3,INVISIBLE";
		const string OneShotController = "IDLE,0.3,INVISIBLE; INVISIBLE";
		const string CoinController = "IDLE; SPIN; DISSIPATE,0.2,INVISIBLE; INVISIBLE";
		const string StarController = "EMPTY; ENTRY,0.3,FULL; FULL";
		const string ScoreTextController = "IDLE; HIGHLIGHT";
		const string RustleController = "IDLE; RUSTLE,0.5,IDLE";

		/// <summary>Where the monkey stands: its x stays, the world scrolls past.</summary>
		static readonly Vector3 PlayerSpot = new Vector3(-4f, -1.5f, 0f);
		/// <summary>Five trees a cell, pivot at its right end; trees are as far apart as a jump tapped on a
		/// landing carries the monkey, so a tap on each landing reaches the next tree.</summary>
		const float TreeGap = 4.55f, CellWidth = 5 * TreeGap;

		static void Level1() { BuildLevel(1); }
		static void Level2() { BuildLevel(3); }

		static partial void AddPowers(LevelParts p);
		static partial void AddPowersBeforeGameManager(LevelParts p);
		static partial void AddEnemies(LevelParts p);
		static partial void AddQuests(LevelParts p);
		static partial void AddMenus(LevelParts p);
		static partial void AddAssistant(LevelParts p);
		static partial void AddAssistantBeforeGameManager(LevelParts p);
		static partial void AddSocial(LevelParts p);

		/// <summary>A map scene: the run, its world and poacher, then each area's parts.</summary>
		static LevelParts BuildLevel(int mapIndex)
		{
			LevelParts p = BuildRunScene(mapIndex, false, "music_level" + (mapIndex == 1 ? 1 : 2));
			BuildCells(p);
			BuildCollectibles(p);
			BuildParallax(p);
			BuildPoacher(p);
			AddAreas(p);
			return p;
		}

		/// <summary>Every area's hook, in one place for the boss scenes too.</summary>
		internal static void AddAreas(LevelParts p)
		{
			AddPowers(p);
			AddEnemies(p);
			AddQuests(p);
			AddMenus(p);
			AddAssistant(p);
			AddSocial(p);
		}

		/// <summary>What every run scene holds, GameManager last so the buttons start before it.</summary>
		internal static LevelParts BuildRunScene(int mapIndex, bool bossBattle, string music)
		{
			LevelParts p = new LevelParts { MapIndex = mapIndex, BossBattle = bossBattle };
			p.Camera = Kit.MainCamera(music);
			Kit.Obj("FPS", null, typeof(FPS));
			p.World = Kit.Obj("World", null).transform;
			p.CoinPrefab = MakeCoinPrefab();
			BuildPlayer(p);
			BuildHud(p);
			BuildMenu(p);
			BuildPowerButtons(p);
			BuildWindowCanvas(p);
			BuildQuestManager(p);
			p.Cells = Kit.Obj("CellGenerator", p.World, typeof(CellGenerator)).GetComponent<CellGenerator>();
			p.Cells.spawnMarker = Kit.Obj("cellSpawn", p.World, new Vector3(-8f + 2 * CellWidth, 0, 0)).transform;
			p.Cells.vanishMarker = Kit.Obj("cellVanish", p.World, new Vector3(-8f, 0, 0)).transform;
			p.ParallaxLayer = Kit.Obj("parallaxBackgroundLayer", null);
			AddPowersBeforeGameManager(p);
			AddAssistantBeforeGameManager(p);
			AddGameManager(p);
			return p;
		}

		// ---------------------------------------------------------------- player

		/// <summary>"Player" (named and tagged), its shield, dash effect, halo and bullet markers, and the
		/// prefabs it instantiates.</summary>
		static void BuildPlayer(LevelParts p)
		{
			p.PlayerMarker = Kit.Obj("playerMarker", null, PlayerSpot);
			GameObject go = Kit.Obj("Player", null, PlayerSpot, typeof(SpriteRenderer));
			go.tag = "Player";
			Kit.Body(go, false, 1f);
			Kit.Box(go, 0.8f, 0.8f, false);
			Kit.Anim(go, PlayerController);
			PlayerCharacter pc = go.AddComponent<PlayerCharacter>();
			p.Player = pc;

			GameObject shield = Kit.Obj("Shield", go.transform, typeof(SpriteRenderer), typeof(AudioSource));
			Kit.Anim(shield, ShieldController);
			pc.Shield = shield.AddComponent<ShieldPowerUp>();
			GameObject dash = Kit.Obj("PowerDash", go.transform, typeof(SpriteRenderer), typeof(AudioSource));
			Kit.Anim(dash, DashController);
			pc.powDash = dash.AddComponent<DashPowerUp>();
			pc.haloMarker = Kit.Obj("haloMarker", go.transform, new Vector3(0, 0.6f, 0)).transform;
			pc.bulletMarker = Kit.Obj("bulletMarker", go.transform, new Vector3(0.7f, 0, 0)).transform;

			GameObject halo = Kit.Prefab("Halo", typeof(SpriteRenderer), typeof(AudioSource));
			Kit.Anim(halo, HaloController);
			halo.AddComponent<Halo>().duration = 2f;
			pc.haloPrefab = halo;

			GameObject boom = Kit.Prefab("SonicBoom", typeof(SpriteRenderer));
			Kit.Anim(boom, OneShotController);
			boom.AddComponent<OneShotEffect>();
			pc.prefabSonicBoom = boom;

			GameObject bullet = Kit.Prefab("PlayerBullet", typeof(SpriteRenderer));
			bullet.tag = "PlayerBullet";
			Kit.Box(bullet, 0.4f, 0.4f);
			Kit.Body(bullet, true, 0f);
			bullet.AddComponent<ProjectileStraight>();
			pc.bulletPrefab = bullet;
		}

		/// <summary>A bug to collect: trigger, animator, and a kinematic body for the scatter from
		/// a killed obstacle.</summary>
		static GameObject MakeCoinPrefab()
		{
			GameObject c = Kit.Prefab("Coin", typeof(SpriteRenderer));
			Kit.Box(c, 0.5f, 0.5f);
			Kit.Body(c, true, 1f);
			Kit.Anim(c, CoinController);
			c.AddComponent<CollectibleCurrency>();
			return c;
		}

		// ---------------------------------------------------------------- HUD

		/// <summary>"hud_canvas" (score, purse, level and experience, the hint overlay) and "window_canvas".</summary>
		static void BuildHud(LevelParts p)
		{
			p.Hud = Canvas("hud_canvas").transform;
			p.Windows = Canvas("window_canvas").transform;
			p.ScoreText = Kit.Text("text_score", p.Hud, "0");
			p.CoinsText = Kit.Text("text_coins", p.Hud, "0");
			p.GemsText = Kit.Text("text_gems", p.Hud, "0");
			p.UiLevel = MakeUILevel(p.Hud);
			p.Overlay = MakeOverlay(p.Hud);
		}

		/// <summary>MenuMain: the pause button, and the menu panel shown while paused.</summary>
		static void BuildMenu(LevelParts p)
		{
			GameObject go = Kit.Ui("menu_main", p.Hud);
			Animator anim = Kit.Anim(go, Controllers.Window, true);
			MenuMain m = go.AddComponent<MenuMain>();
			m.buttonPause = Kit.UIButton("button_pause", go.transform);
			GameObject panel = Kit.Ui("menu_panel", go.transform);
			m.buttonPlay = Kit.UIButton("button_play", panel.transform);
			m.buttonUpgrade = Kit.UIButton("button_upgrade", panel.transform);
			m.buttonShop = Kit.UIButton("button_shop", panel.transform);
			m.buttonQuest = Kit.UIButton("button_quest", panel.transform);
			m.buttonOptions = Kit.UIButton("button_options", panel.transform);
			m.buttonLeaderboard = Kit.UIButton("button_leaderboard", panel.transform);
			m.buttonQuit = Kit.UIButton("button_quit", panel.transform);
			VisibleWhileShown v = go.AddComponent<VisibleWhileShown>();
			v.animator = anim;
			v.panel = panel;
			p.Menu = m;
		}

		/// <summary>The virtual button set (slots A, B, X, Y on a panel shown only while the set is, so a
		/// hidden set can't be pressed), the three power buttons, eject and the quest notification button.</summary>
		static void BuildPowerButtons(LevelParts p)
		{
			GameObject go = Kit.Ui("virtual_buttons", p.Hud);
			Animator anim = Kit.Anim(go, Controllers.Window, true);
			UIVirtualButtonSet set = go.AddComponent<UIVirtualButtonSet>();
			GameObject panel = Kit.Ui("virtual_buttons_panel", go.transform);
			foreach (string slot in new[] { "slot_a", "slot_b", "slot_x", "slot_y" })
				set.ButtonMarker.Add(Kit.Ui(slot, panel.transform).transform);
			set.tempPosition = Kit.Ui("button_parking", panel.transform).transform;
			VisibleWhileShown v = go.AddComponent<VisibleWhileShown>();
			v.animator = anim;
			v.panel = panel;
			p.ButtonSet = set;
			p.ShieldButton = PowerButton("button_shield", set.tempPosition);
			p.DashButton = PowerButton("button_dash", set.tempPosition);
			p.SpitoonButton = PowerButton("button_spitoon", set.tempPosition);
			p.EjectButton = Kit.UIButton("button_eject", set.tempPosition);
			p.QNotifyButton = Kit.UIButton<ButtonQuestNotification>("button_quest_notify", p.Hud);
		}

		static ButtonPowerUp PowerButton(string name, Transform parent)
		{
			ButtonPowerUp b = Kit.UIButton<ButtonPowerUp>(name, parent);
			b.cooldownMeter = Kit.Image("cooldown", b.transform);
			b.cooldownMeter.fillAmount = 0f;
			return b;
		}

		/// <summary>"window_canvas" with UIWindowCanvas and its three panels.</summary>
		static void BuildWindowCanvas(LevelParts p)
		{
			UIWindowCanvas wc = Kit.Ui("UIWindowCanvas", p.Windows).AddComponent<UIWindowCanvas>();
			wc.panelWindow = Kit.Ui("panel_window", wc.transform).GetComponent<RectTransform>();
			wc.panelMenu = Kit.Ui("panel_menu", wc.transform).GetComponent<RectTransform>();
			wc.panelAssistant = Kit.Ui("panel_assistant", wc.transform).GetComponent<RectTransform>();
			p.WindowCanvas = wc;
		}

		/// <summary>The map's QuestManager ("map1".."map4"); the quests themselves come from AddQuests.</summary>
		static void BuildQuestManager(LevelParts p)
		{
			GameObject note = Kit.Ui("quest_notification", p.Hud);
			QuestManager qm = Kit.Obj("QuestManager", null, typeof(AudioSource)).AddComponent<QuestManager>();
			qm.MapID = "map" + p.MapIndex;
			qm.screenNotification = Kit.Anim(note, Controllers.Window, true);
			qm.completedQText = Kit.Text("text_quests_completed", note.transform);
			qm.audioNotification = qm.GetComponent<AudioSource>();
			p.Quests = qm;
		}

		// ---------------------------------------------------------------- GameManager

		/// <summary>GameManager with every field its Start and Update use, and the windows it makes.</summary>
		static void AddGameManager(LevelParts p)
		{
			GameObject go = Kit.Obj("GameManager", null);
			GameManager gm = go.AddComponent<GameManager>();
			p.Gm = gm;
			p.Quests.gameManager = gm;
			gm.bossBattle = p.BossBattle;
			gm.leaderboardID = GameConstants.LEADERBOARD_IDS[p.MapIndex - 1];
			gm.defaultInputMode = GameManager.InputMode.MODE_PLATFORMS;
			gm.playerCharacter = p.Player;
			gm.playerMarker = p.PlayerMarker;
			gm.platformGenerator = p.Cells;
			gm.parallaxBackgroundLayer = p.ParallaxLayer;
			gm.upperLevelMarker = Kit.Obj("upperLevelMarker", null, p.Camera.transform.position + new Vector3(0, 10f, 0)).transform;
			gm.lowerLevelMarker = Kit.Obj("lowerLevelMarker", null, p.Camera.transform.position).transform;
			gm.screenTint = Kit.Anim(Kit.Obj("screenTint", null, new Vector3(0, 0, -5), typeof(SpriteRenderer)), Controllers.ScreenTint);
			gm.gameStartEffect = Kit.Obj("gameStartEffect", null, PlayerSpot, typeof(ParticleSystem)).GetComponent<ParticleSystem>();

			gm.scoreText = p.ScoreText;
			gm.coinsCountText = p.CoinsText;
			gm.gemsCountText = p.GemsText;
			gm.uiLevel = p.UiLevel;
			gm.uiOverlay = p.Overlay;
			gm.mainMenu = p.Menu;
			gm.buttonSet = p.ButtonSet;
			gm.ShieldButton = p.ShieldButton;
			gm.DashButton = p.DashButton;
			gm.SpitoonButton = p.SpitoonButton;
			gm.EjectButton = p.EjectButton;
			gm.QNotifyButton = p.QNotifyButton;
			gm.uiWindowCanvas = p.WindowCanvas;

			gm.gameOverWindowPrefab = GameOverWindowPrefab();
			gm.continueGameWindowPrefab = ContinueWindowPrefab();
			gm.controlsOverlayPrefab = ControlsOverlayPrefab();
			gm.notificationWindowPrefab = NotificationWindowPrefab();
			gm.uiLevelUpPrefab = LevelUpPrefab();
			gm.ChallengeCompleteWindowPrefab = ChallengeCompleteWindowPrefab();
			gm.optionsWindowPrefab = OptionsWindowPrefab();
			gm.countDownPrefab = Kit.Prefab("countdown", typeof(Text));
			gm.butterflyPrefab = Kit.Prefab("Butterfly", typeof(SpriteRenderer), typeof(AudioSource), typeof(Butterfly));
			gm.DataSaveIndicatorPrefab = Kit.Prefab("DataSaveIndicator", typeof(SpriteRenderer));
		}

		static UILevel MakeUILevel(Transform hud)
		{
			UILevel l = Kit.Ui("ui_level", hud).AddComponent<UILevel>();
			l.levelText = Kit.Text("text_level", l.transform);
			l.starObject = Kit.Image("star", l.transform);
			l.expFrame = Kit.Ui("exp_frame", l.transform);
			l.expBar = Kit.Image("exp_bar", l.expFrame.transform);
			l.expText = Kit.Text("text_exp", l.expFrame.transform);
			l.starSprite = Kit.Sprite("star");
			l.crownSprite = Kit.Sprite("crown");
			return l;
		}

		/// <summary>The hints over the play field; named as WindowGameAssistant finds it.</summary>
		static UIOverlay MakeOverlay(Transform hud)
		{
			UIOverlay o = Kit.Ui("UI Overlay", hud).AddComponent<UIOverlay>();
			o.uiTap = Kit.Ui("hint_tap", o.transform);
			o.uiSwipeUp = Kit.Ui("hint_swipe_up", o.transform);
			o.uiSwipeDown = Kit.Ui("hint_swipe_down", o.transform);
			o.uiSwipeRight = Kit.Ui("hint_swipe_right", o.transform);
			return o;
		}

		// ---------------------------------------------------------------- window prefabs

		/// <summary>Game over: texts, three stars, score highlight, and Retry / Next / Leaderboard /
		/// Share / Map buttons.</summary>
		static GameObject GameOverWindowPrefab()
		{
			GameObject w = Kit.Prefab("WindowGameOver");
			WindowGameOver wgo = w.AddComponent<WindowGameOver>();
			wgo.gameOverText = Kit.Text("text_gameover", w.transform);
			wgo.scoreText = Kit.Text("text_gameover_score", w.transform);
			wgo.highscoreText = Kit.Text("text_gameover_highscore", w.transform);
			wgo.animScoreText = Kit.Anim(wgo.scoreText.gameObject, ScoreTextController, true);
			wgo.Star1 = Kit.Anim(Kit.Ui("star1", w.transform, typeof(Image)), StarController, true);
			wgo.Star2 = Kit.Anim(Kit.Ui("star2", w.transform, typeof(Image)), StarController, true);
			wgo.Star3 = Kit.Anim(Kit.Ui("star3", w.transform, typeof(Image)), StarController, true);
			wgo.retryButton = Kit.UIButton("button_retry", w.transform);
			wgo.nextButton = Kit.UIButton("button_next", w.transform);
			wgo.leaderboardsButton = Kit.UIButton("button_gameover_leaderboard", w.transform);
			wgo.facebookShareButton = Kit.UIButton("button_share", w.transform);
			wgo.mapButton = Kit.UIButton("button_map", w.transform);
			return w;
		}

		/// <summary>The continue prompt: gems, countdown meter, Continue and Skip.</summary>
		static GameObject ContinueWindowPrefab()
		{
			GameObject w = Kit.Prefab("WindowContinue");
			WindowContinue wc = w.AddComponent<WindowContinue>();
			wc.textHeader = Kit.Text("text_continue", w.transform);
			wc.gemCount = Kit.Text("text_continue_gems", w.transform);
			wc.countdownTimer = Kit.Image("continue_timer", w.transform);
			wc.buttonContinue = Kit.UIButton("button_continue", w.transform);
			wc.buttonContinue.button.onClick.AddPersistentListener(wc, "OnClick_Continue");
			wc.buttonSkip = Kit.UIButton("button_skip", w.transform);
			wc.buttonSkip.button.onClick.AddPersistentListener(wc, "OnClick_Skip");
			return w;
		}

		/// <summary>The controls pages (jump .. spitoon), shown from UIControlsOverlay.StartPage.</summary>
		static GameObject ControlsOverlayPrefab()
		{
			GameObject w = Kit.Prefab("ControlsOverlay");
			UIControlsOverlay o = w.AddComponent<UIControlsOverlay>();
			string[] pages = { "jump", "glide", "lift", "dash", "dive", "shield", "powdash", "spitoon" };
			o.page = new GameObject[pages.Length];
			for (int i = 0; i < pages.Length; i++)
			{
				o.page[i] = Kit.Ui("controls_" + pages[i], w.transform, typeof(Image));
				Kit.Text("text_controls", o.page[i].transform, pages[i]);
			}
			o.buttonSkip = Kit.Button("button_skip_controls", w.transform, o, "SkipPressed");
			return w;
		}

		/// <summary>The unlock notification (outside the canvases, at the camera): a text, Hint and Next.</summary>
		static GameObject NotificationWindowPrefab()
		{
			GameObject w = Kit.Prefab("WindowNotification", typeof(AudioSource));
			Kit.Anim(w, Controllers.Window, true);
			WindowNotification wn = w.AddComponent<WindowNotification>();
			wn.myText = Kit.TextMesh("text_notification", w.transform);
			wn.hintButton = Kit.UIButton("button_notification_hint", w.transform);
			wn.nextButton = Kit.UIButton("button_notification_next", w.transform);
			return w;
		}

		static GameObject LevelUpPrefab()
		{
			GameObject w = Kit.Prefab("UILevelUp", typeof(AudioSource));
			Kit.Anim(w, Controllers.Window, true);
			UILevelUp u = w.AddComponent<UILevelUp>();
			u.newLeveltext = Kit.TextMesh("text_new_level", w.transform);
			return w;
		}

		/// <summary>The daily challenge's reward window at game over (the quests area may dress it up).</summary>
		static GameObject ChallengeCompleteWindowPrefab()
		{
			GameObject w = Kit.Prefab("WindowChallengeComplete");
			Kit.Anim(w, Controllers.Window, true);
			WindowChallengeComplete c = w.AddComponent<WindowChallengeComplete>();
			c.challengePoints = Kit.Text("text_challenge_points", w.transform);
			c.rewardTextCoins = Kit.Text("text_challenge_coins", w.transform);
			c.rewardTextGems = Kit.Text("text_challenge_gems", w.transform);
			c.buttonOK = Kit.UIButton("button_challenge_ok", w.transform);
			return w;
		}

		// ---------------------------------------------------------------- the scrolling world

		/// <summary>
		/// Four cells of five trees. Each cell is 20 wide with its pivot at the right end; two are active
		/// at the start (the first holds the start platform under the player), and a new one spawns
		/// 20 right of the second as the first passes the vanish marker.
		/// </summary>
		static void BuildCells(LevelParts p)
		{
			Transform gen = p.Cells.transform;
			float startPivot = PlayerSpot.x + CellWidth - 2f;
			// spikes: which trees carry a spike on the trunk; bugs: an arc over each gap. The cells in
			// the queue wait inactive.
			Cell start = MakeCell(gen, "cell_start", startPivot, new[] { false, false, true, false, true }, true);
			Cell second = MakeCell(gen, "cell_spikes1", startPivot + CellWidth, new[] { true, false, true, false, true }, false);
			MakeCell(gen, "cell_spikes2", 100f, new[] { false, true, false, true, false }, false).gameObject.SetActive(false);
			MakeCell(gen, "cell_bugs", 100f, new bool[5], true).gameObject.SetActive(false);
			start.active = second.active = true;
			p.Cells.activeCellList.Add(start);
			p.Cells.activeCellList.Add(second);
		}

		static Cell MakeCell(Transform gen, string name, float pivotX, bool[] spikes, bool bugs)
		{
			GameObject go = Kit.Obj(name, gen, new Vector3(pivotX, 0, 0));
			Cell cell = go.AddComponent<Cell>();
			for (int i = 0; i < spikes.Length; i++)
			{
				float x = -CellWidth + 2f + i * TreeGap;
				cell.platformList.Add(MakeTree(go.transform, "tree" + (i + 1), x, spikes[i]));
				if (bugs && i < 4)
				{
					// an arc over the gap, where a jump from the tree passes
					Bug(go.transform, x + TreeGap / 4, PlayerSpot.y + 1.2f);
					Bug(go.transform, x + TreeGap / 2, PlayerSpot.y + 1.65f);
					Bug(go.transform, x + TreeGap * 3 / 4, PlayerSpot.y + 1.4f);
				}
			}
			return cell;
		}

		/// <summary>A tree: its platform (JumpPlatform trigger) at the player's height, a bush under it (a
		/// monkey that drops through touches it), a spike on the trunk below (KillsPlayer, on only where
		/// asked), leaves.</summary>
		static Platform MakeTree(Transform cell, string name, float x, bool spike)
		{
			GameObject go = Kit.Obj(name, cell, new Vector3(x, 0, 0), typeof(SpriteRenderer));
			GameTree t = go.AddComponent<GameTree>();
			GameObject platform = Platform(go.transform, "platform", 0);	// tinted by the assistant
			t.treeSpike = Kit.Obj("spike", go.transform, new Vector3(0, -3.8f, 0), typeof(SpriteRenderer));
			t.treeSpike.tag = "KillsPlayer";
			Kit.Box(t.treeSpike, 0.6f, 1f);
			t.treeSpike.SetActive(spike);
			t.treeSpike2 = Kit.Obj("spike2", go.transform, new Vector3(0, -3f, 0), typeof(SpriteRenderer));
			t.treeSpike2.tag = "KillsPlayer";
			Kit.Box(t.treeSpike2, 0.6f, 1f);
			t.treeSpike2.SetActive(false);
			t.TreeObjectSpawnMarkerTop = Kit.Obj("spawnTop", go.transform, new Vector3(0, -2.5f, 0));
			t.TreeObjectSpawnMarkerBottom = Kit.Obj("spawnBottom", go.transform, new Vector3(0, -4.5f, 0));
			t.TreeBush = Kit.Obj("bush", go.transform, new Vector3(0, PlayerSpot.y - 0.9f, 0), typeof(SpriteRenderer));
			t.TreeBush.tag = "TreeBush";
			Kit.Box(t.TreeBush, 1.5f, 0.4f);
			Kit.Anim(t.TreeBush, RustleController);
			t.TreeLeaves = Kit.Obj("leaves", go.transform, new Vector3(0, PlayerSpot.y + 1.5f, 0), typeof(SpriteRenderer));
			Kit.Anim(t.TreeLeaves, RustleController);
			return platform.AddComponent<Platform>();
		}

		/// <summary>A tree's platform, the JumpPlatform trigger the monkey lands on, at the player's height.</summary>
		static GameObject Platform(Transform parent, string name, float x)
		{
			GameObject platform = Kit.Obj(name, parent, new Vector3(x, PlayerSpot.y, 0), typeof(SpriteRenderer));
			platform.tag = "JumpPlatform";
			Kit.Box(platform, 2f, 1f);
			return platform;
		}

		static void Bug(Transform parent, float x, float y)
		{
			GameObject b = Kit.Obj("bug", parent, new Vector3(x, y, 0), typeof(SpriteRenderer));
			Kit.Box(b, 0.5f, 0.5f);
			Kit.Anim(b, CoinController);
			b.AddComponent<CollectibleCurrency>();
		}

		/// <summary>The bug generator: shapes of pooled bugs between ground and roof once the score
		/// passes 10. The ground is the floor too: a monkey that drops onto it jumps off, as high as the
		/// platforms (a jump rises 1.7).</summary>
		static void BuildCollectibles(LevelParts p)
		{
			CollectibleGenerator g = Kit.Obj("CollectibleGenerator", p.World).AddComponent<CollectibleGenerator>();
			g.coinPrefab = p.CoinPrefab;
			g.preferredSpawn = CollectibleGenerator.SpawnType.RANDOM;
			g.spawnMarker = Kit.Obj("bugSpawn", p.World, new Vector3(11f, 0, 0));
			g.vanishMarker = Kit.Obj("bugVanish", p.World, new Vector3(-11f, 0, 0));
			g.playerMarker = p.PlayerMarker;
			g.roofMarker = Kit.Obj("roof", p.World, new Vector3(0, 5f, 0));
			g.groundMarker = Kit.Obj("ground", p.World, new Vector3(0, -4.2f, 0));
			g.groundMarker.tag = "GroundMarker";
			Kit.Box(g.groundMarker, 40f, 1f);
			p.Gm.collectibleGenerator = g;
		}

		/// <summary>The background layer the graphics option shows or hides: a sky texture and hills
		/// that wrap around.</summary>
		static void BuildParallax(LevelParts p)
		{
			Transform layer = p.ParallaxLayer.transform;
			GameObject sky = Kit.Obj("sky", layer, new Vector3(0, 0, 10f), typeof(SpriteRenderer));
			sky.AddComponent<ParallaxTexture>().speedModifier = 0.02f;
			ParallaxManager hills = Kit.Obj("hills", layer).AddComponent<ParallaxManager>();
			hills.scrollSpeedModifier = 0.3f;
			hills.spawnMarker = Kit.Obj("hillsSpawn", layer, new Vector3(20f, 0, 0));
			hills.vanishMarker = Kit.Obj("hillsVanish", layer, new Vector3(-20f, 0, 0));
			hills.objectsList = new GameObject[2];
			for (int i = 0; i < 2; i++)
				hills.objectsList[i] = Kit.Obj("hill" + (i + 1), layer, new Vector3(i * 20f, -3f, 5f), typeof(SpriteRenderer));
		}

		/// <summary>
		/// The net poacher walks in from the left once the score allows and stops behind the player; its
		/// net (CapturesPlayer) reaches a monkey that drops below the platforms.
		/// </summary>
		static void BuildPoacher(LevelParts p)
		{
			Poacher poacher = DecorPoacher(new Vector3(-14f, -3.5f, 0), new Vector3(-6f, -3.5f, 0));
			GameObject net = poacher.myNet.gameObject;
			net.tag = "CapturesPlayer";
			net.transform.localPosition = new Vector3(2.5f, 0, 0);
			Kit.Box(net, 3f, 1.5f);
			p.Poacher = poacher;
			p.Gm.poacher = poacher;
		}
	}
}
