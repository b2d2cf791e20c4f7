/*
 * Runs one game scene as a state machine that advances once per frame. Start reloads saved
 * progress into static members, builds the game over and continue windows, sets up the power
 * buttons by level and picks which ad to load. Update then refreshes the HUD and runs the branch
 * for myState. Play moves from INIT through BENCHMARK or INTRO_TIPS to TITLE and NORMAL. On death
 * it goes through CONTINUE_PROMPT, with an optional butterfly revive, to GAME_OVER, AWARD_EXP, the
 * level-up and quest checks, SAVE_GAMEDATA and GAME_OVER_WAIT. Score, purses, level, quest
 * trackers and myState are public statics, and static entry points such as StartRideMode,
 * ShowNotification and ToggleParallaxBackgroundLayer only set flags that Update later acts on.
 * Menus opened from HELP stop time and disable colliders until they close, and coroutines return
 * control by writing myState once a fade or an ad finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class GameManager : UIInputListener {
	/// <summary>
	/// Slot indices passed to buttonSet.SetVirtualButton: platform mode puts Dash in A, Shield in B
	/// and Spitoon in X, while ride mode puts Eject in A and keeps Spitoon in X.
	/// </summary>
	private const int UI_SLOT_A = 0;
	private const int UI_SLOT_B = 1;
	private const int UI_SLOT_X = 2;
	private const int UI_SLOT_Y = 3;
	
	/// <summary>
	/// Set by StartRideMode or EndRideMode and consumed by the NORMAL branch of Update, which moves
	/// the camera or player and then resets rideMode to NONE.
	/// </summary>
	private enum RideModeState {NONE, START, END}
	private enum ShiftDirection {NONE, UP, DOWN}
	/// <summary>
	/// Remembers which canvas last received raycasts so restoreActiveCanvas can switch back to it.
	/// </summary>
	private enum ActiveCanvas {HUD, WINDOW}
	
	public enum InputMode {MODE_PLATFORMS,MODE_RIDE,MODE_SWIM}
	/// <summary>
	/// Update runs one branch per frame for myState; NONE matches no branch, so the game idles in
	/// it while a fade coroutine runs and later writes the next state.
	/// </summary>
	public enum State {
		INIT, BENCHMARK, INTRO_TIPS, TITLE, NORMAL, GAME_OVER,
		ESCAPE_SPECIAL_START, ESCAPE_SPECIAL, CHECK_QUESTS, COMPLETE_QUEST, CHECK_DAILYCHALLENGE, AWARD_EXP, EVALUATE_EXP,
		LEVEL_UP, LEVEL_UP_WAIT, NOTIFY_UNLOCK, SAVE_GAMEDATA, GAME_OVER_WAIT, ABOUT,
		QUESTLOG_MENU, SHOP_MENU, UPGRADE_MENU, HELP, COUNTDOWN_RESUME,
		CONTINUE_PROMPT, CONTINUE_CUTSCENE, CONTINUE_CUTSCENE_WAIT, CONTINUE_REVIVE_PLAYER,
		NONE,OPTIONS_WINDOW,TOGGLE_PARALLAX,
		WAIT_FOR_INPUT, QUIT
	}
	
	public UIVirtualButtonSet buttonSet;
	public string leaderboardID;
	/// <summary>
	/// Seconds of Time.time that must pass since the last closed interstitial before Start picks an
	/// interstitial instead of a banner; 600 is ten minutes.
	/// </summary>
	private float interstitialInterval = 600f;
	/// <summary>
	/// A touch held longer than this many GameTimer seconds is treated by WaitForInput as released,
	/// even before the finger lifts.
	/// </summary>
	private float inputBeginThreshold = 0.25f;
	
	public bool bossBattle;
	public ParticleSystem gameStartEffect;
	public PlayerCharacter playerCharacter;
	public CellGenerator platformGenerator;
	public GameObject playerMarker;
	public Text scoreText;
	
	public GameObject parallaxBackgroundLayer;
	public Animator screenTint;
	public Poacher poacher;
	
	public CollectibleGenerator collectibleGenerator;
	public Text coinsCountText;
	public Text gemsCountText;
	public GameObject countDownPrefab;
	public GameObject gameplayGroup;
	public MenuMain mainMenu;
	
	public GameObject gameOverWindowPrefab;
	public GameObject notificationWindowPrefab;
	public GameObject questLogMenuPrefab;
	public GameObject questCompletePrefab;
	public GameObject shopMenuPrefab;
	public GameObject upgradeMenuPrefab;
	public GameObject uiLevelUpPrefab;
	public GameObject continueGameWindowPrefab;
	public GameObject optionsWindowPrefab;
	public GameObject controlsOverlayPrefab;
	public GameObject ChallengeCompleteWindowPrefab;
	public GameObject butterflyPrefab;
	public GameObject DataSaveIndicatorPrefab;
	
	public ButtonPowerUp ShieldButton;
	public ButtonPowerUp DashButton;
	public ButtonPowerUp SpitoonButton;
	public UIButton QNotifyButton;
	public UIButton EjectButton;
	
	public UIOverlay uiOverlay;
	public UILevel uiLevel;
	public UIPlayerLife uiPlayerLife;
	public UIWindowCanvas uiWindowCanvas;
	
	public static float ScrollSpeedModifier;	// tentative speed relative to normal
	public static bool showPowerButtons;
	public static bool bossBattleStatic;
	public InputMode defaultInputMode = InputMode.MODE_PLATFORMS;
	public Transform upperLevelMarker;
	public Transform lowerLevelMarker;
	
	public static DateTime dateLastLaunched;
	/// <summary>
	/// Update clears each flag once SocialPlatform reports the matching save as successful, and the
	/// QUIT state waits on them before changing scene.
	/// </summary>
	public static bool CloudSaveTriggered=false;
	public static bool CloudQuestSaveTriggered=false;
	public static bool isParallaxEnabled;
	public static bool isCloudNull;
	public static long RequiredExp;
	
	// quests checker
	public static int questCounterReviveInAGame;
	public static int questCounterShieldUsedOnWhiteFeatherblades;
	/// <summary>
	/// Copied from the game over window's star count on every frame of GAME_OVER_WAIT.
	/// </summary>
	public static int questStarsCount;
	public static int questCounterDeflectBlackFeatherblades;
	public static bool questIsAvoidRainOfBlades = true;
	public static bool questIsAvoidBlackFeatherblades = true;
	public static bool questIsAvoidWhiteFeatherblades = true;
	public static bool questIsAvoidWhirlpool = true;
	public static bool questIsAvoidClaw = true;
	public static bool questShieldDoNotUseInAGame = true;
	public static int questGoldenBugsCount;
	public static int questLastHeartCountMelee;
	
	public static bool questIsBossPerformedRainOfBlades = false;
	public static bool questIsBossPerformedBlackFeatherblades = false;
	public static bool questIsBossPerformedWhiteFeatherblades = false;
	public static bool questIsBossPerformedWhirlpool = false;
	public static bool questIsBossPerformedClaw = false;
	public static bool questIsShieldUsedOnWhirlpool = false;
	public static bool questIsShieldUsedOnClaw = false;
	public static bool questIsDashDuringClaw = false;
	public static bool questIsDamageBossDuringClaw = false;
	public static bool questIsDiveDuringClaw = false;
	public static bool questIsNoCollectibleUntilGameOver = false;
	public static int questCounterRideBeak;
	public static int questCounterSpawnBeak;
	public static bool questIsConsumedButterfly = false;
	public static bool questIsDamageBossWithSpitoon = false;
	public static bool questIsDamageBossWithBlackFeatherblade = false;
	public static bool questIsFacebookShare = false;
	public static bool questIsShieldUsedOnWaterBullet = false;
	public static bool questIsShieldUsedOnAcidSpit = false;
	public static bool questIsPerformedClawGrab = false;
	public static bool questIsPerformedClawBash = false;
	public static bool questIsPerformedWaterBomb = false;
	public static bool questIsPerformedWaterBullet = false;
	public static bool questIsPerformedAcidSpit = false;
	
	public static int questCounterSpitoon;
	public static int questCounterHitWeakSpot;
	public static bool questIsAvoidClawGrab = true;
	public static bool questIsAvoidClawBash = true;
	public static bool questIsAvoidWaterBomb = true;
	public static bool questIsAvoidWaterBullet = true;
	public static bool questIsAvoidAcidSpit = true;
	public static int questCounterPowerDash;
	public static bool questIsPowerDashDuringClawBash = false;
	public static bool questIsHitPincerWithSpitoonWhileRiding = false;
	
	// data storage
	public static GameSaveData myGameSaveData;
	/// <summary>
	/// Highest map index unlocked in this session; reaching level 11, 16 or 21 raises it to 2, 3 or
	/// 4.
	/// </summary>
	public static int maxActiveMapIndex = 1;
	
	/// <summary>
	/// Exp at the start of the run; CheckScore adds it to the scaled score to project the
	/// experience total during play.
	/// </summary>
	public static long expPool;
	public static float runningScore;
	/// <summary>
	/// World-space corners of the main camera's view, computed in Start; the revive butterfly
	/// spawns on the right edge at a random height between them.
	/// </summary>
	public static Vector3 screenLowerLeft;
	public static Vector3 screenUpperRight;
	
	// static members
	public static float GameTimer { get; set; }
	public static float ScrollSpeed { get; set; }
	public static long Score { get; set; }
	public static long HighScore { get; set; }
	public static int TreesPassed { get; set; }
	public static bool Paused { get; set; }
	public static long CoinPurse { get; set; }
	public static long GemPurse { get; set; }
	public static long Exp { get; set; }
	public static int Level { get; set; }
	public static int PowDashCount { get; set; }
	public static int ShieldCount { get; set; }
	public static State myState { get; set; }
	public static InputMode myInputMode { get; set; }
	public static State prevState { get; set; }

	private UIControlsOverlay uiControlsOverlay;
	private UILevelUp uiLevelUp;
	private WindowGameOver wgo;
	private WindowNotification wn;
	private WindowQuestComplete wqc;
	private WindowContinue wc;
	private WindowOptions wo;
	private WindowChallengeComplete wcc;
	private MenuQuestLog mql;
	private MenuShop msp;
	private MenuUpgrade mup;
	
	/// <summary>
	/// GameTimer mark reused as the start of several waits: the 1.5 s continue delay, the 0.02 s
	/// experience tick, the 4 s level-up display and the 1.5 s unlock notice.
	/// </summary>
	private float gameOverTimerStart;
	
	/// <summary>
	/// True until the first accepted input; that input can only be a tap, and it plays the start
	/// effects and reveals the power buttons.
	/// </summary>
	private bool firstInput;
	private float scrollSpeedModifier;
	private int questsAwarded = 0;
	private float benchmarkTimerStart;
	
	// ads
	private static float interstitialTimerStart;
	private bool showBannerAd;
	private bool showInterstitialAd;
	private bool adThreadStarted = false;
	
	// HUD
	private Transform windowCanvasTransform;
	private bool gameOver;
	/// <summary>
	/// Countdown shown while resuming. countDownTimer holds realtimeSinceStartup because the time
	/// scale is zero during the countdown, and Quit reuses it as the start of the ten-second save
	/// timeout.
	/// </summary>
	private Text countdownText;
	private int countDownNumber;
	private float countDownTimer;
	
	private string setLevel = GameConstants.MAX_LEVEL.ToString();	// debug
	/// <summary>
	/// Scene loaded by Retry. It starts as the current scene and is replaced when a level-up
	/// unlocks a new map, so Retry then opens that map.
	/// </summary>
	private string nextMap;
	private static Transform upperLevelMarkerStatic;
	private static Transform lowerLevelMarkerStatic;
	private Canvas canvasHUD;
	private Canvas canvasWindow;
	private bool showHelp;
	/// <summary>
	/// Experience still to be paid out one point at a time in AWARD_EXP, filled from the final
	/// score or from a quest reward.
	/// </summary>
	private float tempScore;
	/// <summary>
	/// Position in QuestManager.QuestListActive where CHECK_QUESTS resumes; it is reset to zero
	/// before each pass so the whole list is scanned again.
	/// </summary>
	private int questCheckIndex;
	
	private Butterfly butterfly;
	/// <summary>
	/// While false, WaitForInput ignores input; Start and the end of a resume countdown set it back
	/// to true.
	/// </summary>
	public static bool listenToInput;
	/// <summary>
	/// GameTimer value when the current touch began, or zero when no touch is pending.
	/// </summary>
	private float inputBeginTimer;
	
	// notifications
	private bool notificationVisible;
	/// <summary>
	/// Set by the static ShowNotification so code without an instance can request a window; Update
	/// creates the window on a later frame and clears the flag when NEXT is pressed.
	/// </summary>
	private static bool showNotification;
	private static string notificationText;
	private bool showDebug;
	
	// ride mode
	private static ShiftDirection shiftDirection = ShiftDirection.NONE;
	private static RideModeState rideMode = RideModeState.NONE;
	private ActiveCanvas activeCanvas;
	
	// facebook
	private static FacebookDelegate<IShareResult> pp = null;
	
	
	/// <summary>
	/// Runs once per scene load. Static members outlive the scene, so Start re-reads saved progress
	/// and resets the timers, score and per-run flags that Update depends on.
	/// </summary>
	void Start() {
		// initialize global managers
		StringTable.Initialize();
		SoundManager.Initialize();
		MusicManager.Initialize();
		
		// screen boundaries of the Main Camera
		Camera mainCam = Camera.main;
		// Viewport points (0,0) and (1,1) map to the bottom-left and top-right corners at the near
		// clip plane.
		screenLowerLeft = mainCam.ViewportToWorldPoint(new Vector3(0, 0, mainCam.nearClipPlane));
		screenUpperRight = mainCam.ViewportToWorldPoint(new Vector3(1, 1, mainCam.nearClipPlane));
		
		OptionsManager.Initialize();
		
		nextMap = Application.loadedLevelName;
		// Boss battles start with PLAYER_MAX_LIFE, other maps with a single life.
		if(bossBattle) {
			playerCharacter.life = GameConstants.PLAYER_MAX_LIFE;
		} else {
			playerCharacter.life = 1;
		}
		canvasHUD = GameObject.Find(GameConstants.NAME_CANVAS_HUD).GetComponent<Canvas>();
		canvasWindow = GameObject.Find(GameConstants.NAME_CANVAS_WINDOW).GetComponent<Canvas>();
		upperLevelMarkerStatic = upperLevelMarker;
		lowerLevelMarkerStatic = lowerLevelMarker;
		GameTimer = 0.0f;
		
		// The game over and continue windows are created up front and hidden, so later states only
		// show, hide or query them.
		GameObject go = uiWindowCanvas.AddUIElement(gameOverWindowPrefab, UIWindowCanvas.CanvasLayer.LAYER_WINDOW);

		GameObject gm = uiWindowCanvas.AddUIElement(continueGameWindowPrefab, UIWindowCanvas.CanvasLayer.LAYER_WINDOW);
		wc = gm.GetComponent<WindowContinue>();
		wc.Initialize();
		wc.Disable();
		
		wgo = go.GetComponent<WindowGameOver>();
		wgo.Initialize();
		wgo.Deactivate();
		
		FPS.Value = 0.0f;
		
		// set to player's marker
		playerCharacter.transform.position = playerMarker.transform.position;
		
		myState = State.INIT;
		benchmarkTimerStart = GameTimer;
		TreesPassed = -1;
		if(bossBattle) {
			Score = 1;
		} else {
			Score = -1;
		}
		tempScore = 0.0f;
		UnPause();
		gameOver = false;
		
		// Save slots are indexed by QuestManager.mapIndex minus one, so map index 1 reads slot 0;
		// CHECK_QUESTS and SAVE_GAMEDATA use the same offset.
		HighScore = myGameSaveData.GetHighscore(QuestManager.mapIndex-1);
		CoinPurse = myGameSaveData.GetCoinPurse();
		Level = myGameSaveData.GetGameLevel();
		// RequiredExp must match Level; AWARD_EXP recomputes it after each level-up.
		RequiredExp = CalculateRequiredExp(Level);
		Exp = myGameSaveData.GetGameExp();
		GemPurse = myGameSaveData.GetGemPurse();
		
		scoreText.gameObject.SetActive(false);
		firstInput = true;
		showBannerAd = true;
		showInterstitialAd = false;
		adThreadStarted = false;
		if(myInputMode==InputMode.MODE_PLATFORMS) {
			buttonSet.SetVirtualButton(ShieldButton.transform, UI_SLOT_B);
			buttonSet.SetVirtualButton(DashButton.transform, UI_SLOT_A);
			buttonSet.SetVirtualButton(SpitoonButton.transform, UI_SLOT_X);
		}
		ShieldButton.Disable();
		DashButton.Disable();
		SpitoonButton.Disable();
		EjectButton.Disable();
		// Power buttons unlock by level: Shield at 6, Dash at 7 and Spitoon at 8. Below that level
		// the button object is deactivated, which also makes the NORMAL branch skip its coin
		// check.
		if(Level < 6) {
			ShieldButton.gameObject.SetActive(false);
		}
		if(Level < 7) {
			DashButton.gameObject.SetActive(false);
		}
		if(Level < 8) {
			SpitoonButton.gameObject.SetActive(false);	// Spit
		}
		// Caps the controls overlay at eight pages: level 3 shows 3 pages, level 12 shows 8.
		UIControlsOverlay.MaxPage = (Level < 9)? Level: 8;	// Appear page
		
		// interstitialTimerStart is static and survives scene reloads, so it is measured on
		// Time.time, which runs on across scenes (GameTimer is reset to zero above); the zero check
		// covers the first session.
		if((Time.time - interstitialTimerStart) >= interstitialInterval || interstitialTimerStart == 0.0f) {
			showBannerAd = false;
			showInterstitialAd = true;
		}
		
		// Loads only the ad kind chosen above; AdThread shows it after the run is saved.
		LoadAds();
		
		uiLevel.SetAppearance(Level, false);
		QNotifyButton.Bounce();
		// Cloud Save
		CloudSaveTriggered = false;
		CloudQuestSaveTriggered = false;
		PowDashCount = 0;
		ShieldCount = 0; 
		PlayerCharacter.InitializePowerUps();
		bossBattleStatic = bossBattle;
		
		// inputs
		listenToInput = true;
		TapToExitMenu = true;
		expPool = Exp;
		questsAwarded = 0;
		// The scene's default input mode replaces whatever static myInputMode a previous scene
		// left behind, and the player is given that mode before play begins.
		myInputMode = defaultInputMode;
		playerCharacter.SetInputMode(myInputMode);
		
		// quest trackers
		questIsDashDuringClaw = false;
		questIsDamageBossWithBlackFeatherblade = false;
		questIsDamageBossDuringClaw = false;
		questIsDiveDuringClaw = false;
		questIsShieldUsedOnWhirlpool = false;
		questIsShieldUsedOnClaw = false;
		questIsAvoidClaw = true;
		questIsAvoidRainOfBlades = true;
		questIsAvoidWhirlpool = true;
		questIsAvoidBlackFeatherblades = true;
		questIsAvoidWhiteFeatherblades = true;
		
		questCounterDeflectBlackFeatherblades = 0;
		questCounterShieldUsedOnWhiteFeatherblades = 0;
		
		questCounterSpitoon = 0;
		questCounterHitWeakSpot = 0;
		questCounterPowerDash = 0;
		questCounterRideBeak = 0;
		questCounterSpawnBeak = 0;
		
		showPowerButtons = true;
	}
	
	/// <summary>
	/// Builds a fresh continue window under the window canvas, routes raycasts to that canvas, and
	/// leaves the window disabled until ShowWindowContinue.
	/// </summary>
	private void AddWindowContinue() {
		GameObject obj = Instantiate(continueGameWindowPrefab, Vector3.zero, Quaternion.identity);
		obj.transform.SetParent(canvasWindow.transform, false);
		activateWindowCanvas();
		
		wc = obj.GetComponent<WindowContinue>();
		wc.Initialize();
		wc.Disable();
	}
	private void ShowWindowContinue() {
		activateWindowCanvas();
		wc.Show();
	}
	
	/// <summary>
	/// Maps a level to the experience needed for the next one. Levels 1–3, 4–5, 6–7, 8 and 9 use
	/// the five tutorial amounts, and level 10 and above use EXP_REQ; for example, level 6 returns
	/// EXP_REQ_TUTORIAL_3. Zero or negative levels fall into the first tier.
	/// </summary>
	public static long CalculateRequiredExp(int level) {
		long retval;
		
		if(level <= 3) {
			retval = GameConstants.EXP_REQ_TUTORIAL_1;
		} else if(level <= 5) {
			retval = GameConstants.EXP_REQ_TUTORIAL_2;
		} else if(level <= 7) {
			retval = GameConstants.EXP_REQ_TUTORIAL_3;
		} else if(level <= 8) {
			retval = GameConstants.EXP_REQ_TUTORIAL_4;
		} else if(level <= 9) {
			retval = GameConstants.EXP_REQ_TUTORIAL_5;
		} else {
			retval = GameConstants.EXP_REQ;
		}
		
		return retval;
	}
	
	/// <summary>
	/// Reads one gesture and performs the matching player action, returning true only when an
	/// action ran. Touch start and end points are stored in world units, and the jump button acts
	/// as a release whose swipe vector is the stick position.
	/// </summary>
	private bool WaitForInput() {
		bool retval = false;
		if(!playerCharacter.ListeningToInput) {
			return false;
		}
		if(!listenToInput) {
			return false;
		}
		// Only platform mode reads gestures here; ride and swim modes return false at once.
		if(myInputMode!=InputMode.MODE_PLATFORMS) {
			return false;
		}
		
		if(Input.touchCount > 0) {
			touch = Input.touches[0];
			if(touch.phase == TouchPhase.Began) {
				Vector3 wp = Camera.main.ScreenToWorldPoint(touch.position);
				newTouchPos = new Vector2(wp.x,wp.y);
				oldTouchPos = newTouchPos;
				// Only the first Began touch starts the hold timer; a zero timer means no touch is
				// pending.
				if(inputBeginTimer == 0.0f) {
					inputBeginTimer = GameTimer;
				}
			}
			if(touch.phase == TouchPhase.Ended) {
				Vector3 wp = Camera.main.ScreenToWorldPoint(touch.position);
				newTouchPos = new Vector2(wp.x,wp.y);
				released = true;
				inputBeginTimer = 0.0f;
			}
		}
		// Pressing jump fakes a release from the origin to the stick position. A stick at (0, 1)
		// gives a distance of 1, which reads as an upward swipe, while a centred stick reads as a
		// tap.
		if(Input.GetButtonDown(GameConstants.BUTTON_JUMP)) {
			released = true;
			inputBeginTimer = 0.0f;
			oldTouchPos = new Vector2(0.0f,0.0f);
			newTouchPos = new Vector2(Input.GetAxis(GameConstants.STICK_X), Input.GetAxis(GameConstants.STICK_Y)); // dummy
		}
		// Hold timeout: after 0.25 s the touch counts as released without moving the end point, so
		// the start and end positions are equal and the touch is handled as a tap.
		if(!released && inputBeginTimer != 0.0f) {
			if(GameTimer - inputBeginTimer > inputBeginThreshold) {
				released = true;
				marked = false;
				inputBeginTimer = 0.0f;
			}
		}
		if(released) {
			released = false;
			// Swipes need at least 0.75 world units and are ignored on the first input. Example:
			// from (0, 0) to (1, 0.2) the distance is about 1.02, and the horizontal travel of 1
			// beats the vertical 0.2, so a rightward swipe kicks if Level is at least 4. A
			// leftward horizontal swipe does nothing.
			if(Vector2.Distance(oldTouchPos,newTouchPos) >= 0.75f && !firstInput) {	// char swipe
				float hDisp = Mathf.Abs(newTouchPos.x - oldTouchPos.x);
				float vDisp = Mathf.Abs(newTouchPos.y - oldTouchPos.y);
				if(hDisp > vDisp) {
					if((newTouchPos.x - oldTouchPos.x) > 0 && GameManager.Level >= 4) {
						playerCharacter.Kick();
						retval = true;
					}
				} else if((newTouchPos.y - oldTouchPos.y) > 0) {
					if((GameManager.Level >= 3)) {
						playerCharacter.Jump(true);
						retval = true;
					}
				} else if ((GameManager.Level >= 5)) {
					playerCharacter.Dive();
					retval = true;
				}
			} else {	// char tap
				// A tap jumps when the player is clear to jump, except the very first tap, which
				// only alerts; otherwise the tap glides from level 2.
				if(playerCharacter.clearForJump) {
					if(firstInput)
						playerCharacter.Alert();
					else
						playerCharacter.Jump(false);
					retval = true;
				} else  {
					if(GameManager.Level >= 2) {
						retval = true;
						playerCharacter.Glide();
					}
				}
				// The first tap starts the run: the sound, screen flash and particle effect play
				// once, and the power buttons appear in platform mode if showPowerButtons allows.
				if(firstInput) {
					SoundManager.PlaySfx(SoundManager.SfxIndex.GUNSHOT);
					SoundManager.PlaySfx(SoundManager.SfxIndex.STING);
					SoundManager.PlaySfx(SoundManager.SfxIndex.WINGS);
					screenTint.SetTrigger(GameConstants.ANIM_STRING_SCREENTINT_FLASH_ONCE);
					gameStartEffect.Play();
					firstInput = false;
					if(showPowerButtons) {
						if(myInputMode==InputMode.MODE_PLATFORMS) {
							buttonSet.Appear();
							DashButton.Enable();
							ShieldButton.Enable();
							SpitoonButton.Enable();
                        }
					}
				}
			}
			// The first successful action hides the title overlay and shows the score.
			if(retval) {
				if(uiOverlay.MyState == UIOverlay.State.IDLE || 
						uiOverlay.MyState == UIOverlay.State.WITH_HINT) {
					uiOverlay.SetState(UIOverlay.State.INVISIBLE);
					scoreText.gameObject.SetActive(true);
				}
			}
		}
		return retval;
	}
	
	/// <summary>
	/// Static request for a notification; the window appears on a later Update.
	/// </summary>
	public static void ShowNotification(string text) {
		showNotification = true;
		notificationText = text;
	}
	
	private void DisablePlatformColliders() {
		platformGenerator.DisableColliders();
	}
	
	private void EnablePlatformColliders() {
		platformGenerator.EnableColliders();
	}
	
	// STATE METHODS
	private void ShowNotification() {
		// Creates the notification window for the queued text. While HELP is showing, tap-to-exit
		// stays off until Update sees NEXT on this window and turns it back on.
		GameObject instance = Instantiate( notificationWindowPrefab,
				Camera.main.transform.position, Quaternion.identity );
		
		wn = instance.GetComponent<WindowNotification>();
		wn.Initialize();
		wn.myState = WindowNotification.State.APPEAR;
		wn.SetTextMessage(notificationText);
		wn.SetButtonActive(WindowNotification.ButtonActive.NEXT);
		
		if(myState == State.HELP) {
			TapToExitMenu = false;
		}
		notificationVisible = true;
	}
	
	/// <summary>
	/// Opens the pause menu. The HELP state pauses time each frame, and the game over window is
	/// hidden while the menu is open.
	/// </summary>
	private void ShowMainMenu() {
		showHelp = true;
		myState = State.HELP;
		mainMenu.Show();
		if(wgo != null) {
			wgo.Hide();
		}
	}
	
	/// <summary>
	/// The upgrade, shop and quest log menus share one pattern: stop time, hide the main menu, add
	/// the prefab to the menu layer, route raycasts to the window canvas, switch state, and turn
	/// off the player and platform colliders. The matching Update branch then waits for the menu's
	/// CLOSE message; only the quest log passes startPage and startIndex on.
	/// </summary>
	private void ShowUpgradeMenu(MenuUpgrade.Section startPage, int startIndex) {
		Pause(true);
		mainMenu.Hide();
		GameObject obj = uiWindowCanvas.AddUIElement(upgradeMenuPrefab, UIWindowCanvas.CanvasLayer.LAYER_MENU);
		mup = obj.GetComponent<MenuUpgrade>();
		mup.Initialize();	// needs to be initialized here since UpgradeManager stuff is initialized here.
		mup.Appear();
		activateWindowCanvas();
		myState = State.UPGRADE_MENU;
		playerCharacter.DisableCollider();
		DisablePlatformColliders();
	}
	
	/// <summary>
	/// The options window sends no close message; Update returns to HELP once the window object has
	/// been destroyed.
	/// </summary>
	private void ShowOptionsMenu() {
		Pause(true);
		
		GameObject obj = Instantiate<GameObject>(optionsWindowPrefab);
		obj.transform.SetParent(canvasWindow.transform, false);
		wo = obj.GetComponent<WindowOptions>();
		activateWindowCanvas();
		myState = State.OPTIONS_WINDOW;
		playerCharacter.DisableCollider();
		DisablePlatformColliders();
	}
	
	private void ShowShopMenu(MenuShop.Section startPage, int startIndex) {
		Pause(true);
		mainMenu.Hide();
		GameObject obj = uiWindowCanvas.AddUIElement(shopMenuPrefab, UIWindowCanvas.CanvasLayer.LAYER_MENU);
		msp = obj.GetComponent<MenuShop>();
		msp.Initialize();	// needs to be initialized here since UpgradeManager stuff is initialized here.
		msp.Appear();
		activateWindowCanvas();
		myState = State.SHOP_MENU;
		playerCharacter.DisableCollider();
		DisablePlatformColliders();
	}
	
	private void ShowQuestlogMenu(MenuQuestLog.Section startPage, int startIndex) {
		Pause(true);
		mainMenu.Hide();
		GameObject obj = uiWindowCanvas.AddUIElement(questLogMenuPrefab, UIWindowCanvas.CanvasLayer.LAYER_MENU);
		mql = obj.GetComponent<MenuQuestLog>();
		mql.Initialize();
		mql.Appear(startPage, startIndex);
		activateWindowCanvas();
		myState = State.QUESTLOG_MENU;
		playerCharacter.DisableCollider();
		DisablePlatformColliders();
	}
	
	/// <summary>
	/// Closes the upgrade menu and resumes play straight away instead of returning to HELP.
	/// </summary>
	public void QuickExitUpgradeMenu() {
		mup.Disappear();
		CloseMainMenu();
	}
	
	/// <summary>
	/// Update PlayerPref quest string
	/// </summary>
	public void UpdateQuestStatusForMap(int mapIndex,int questIndexToUpdate) {
		// Marks one quest as done in the map's saved quest string by replacing the character at
		// its index with '1': "0100" with index 2 becomes "0110". An index outside the string,
		// including -1 from a FindIndex that found nothing, makes Remove throw
		// ArgumentOutOfRangeException.
		string newData;
		string currentData;
		currentData = myGameSaveData.GetQuestMap(mapIndex);
		currentData = currentData.Remove(questIndexToUpdate, 1);
		newData = currentData.Insert(questIndexToUpdate, "1");
		myGameSaveData.SetQuestMap(mapIndex, newData);
	}
	
	/// <summary>
	/// HUD texts and the level indicator are refreshed every frame before the state branch runs.
	/// GameTimer advances only while not Paused, and since it adds deltaTime it also stands still
	/// whenever timeScale is zero.
	/// </summary>
	private void Update() {
		scoreText.text = Score.ToString();
		uiLevel.SetAppearance(Level, false);
		uiLevel.SetExpIndicator(Exp, RequiredExp);
		coinsCountText.text = CoinPurse.ToString();
		gemsCountText.text = GemPurse.ToString();
		
		if(!Paused) {
			GameTimer += Time.deltaTime;
		}
		
		// Each cloud save flag drops as soon as SocialPlatform reports success, which lets the
		// QUIT state stop waiting.
		if(CloudSaveTriggered && SocialPlatform.isSaveSuccess) {
			CloudSaveTriggered = false;
		}
		if(CloudQuestSaveTriggered && SocialPlatform.isQuestSaveSuccess) {
			CloudQuestSaveTriggered = false;
		}
		
		// One frame creates the window; later frames wait for NEXT and then allow a new
		// notification.
		if(showNotification) {
			if(!notificationVisible) {
				ShowNotification();
			} else {
				if(wn.GetMessage(WindowNotification.Message.NEXT)) {
					wn.myState = WindowNotification.State.DISAPPEAR;
					if(myState == State.HELP) {
						TapToExitMenu = true;
					}
					notificationVisible = false;
					showNotification = false;
				}
			}
		}
		// The HELP button works in any state: it opens the pause menu, cancels a running resume
		// countdown and stops collisions until the menu closes.
		if(mainMenu.GetMessage(MenuMain.Message.HELP)) {
			Status = InputStatus.RELEASED;
			ShowMainMenu();
			buttonSet.Disappear();
			if(uiOverlay.MyState == UIOverlay.State.WITH_HINT) {
				uiOverlay.MyState = UIOverlay.State.IDLE;
			}
			if(countdownText != null) {
				Destroy(countdownText.gameObject);
				countdownText = null;
				activateHUDCanvas();
			}
			DisablePlatformColliders();
			playerCharacter.DisableCollider();
		}
		// The resume countdown runs on real time because timeScale is zero. The numbers 3, 2 and 1
		// each show for one second before play resumes, so about three seconds pass in all.
		if(myState == State.COUNTDOWN_RESUME) {
			if(Time.realtimeSinceStartup - countDownTimer >= 1) {
				if(countDownNumber == 1) {
					myState = State.NORMAL;
					Destroy(countdownText.gameObject);
					countdownText = null;
					UnPause();
					listenToInput = true;
					activateHUDCanvas();
				} else {
					countDownNumber--;
					countdownText.text = countDownNumber.ToString();
					countDownTimer = Time.realtimeSinceStartup;
					SoundManager.PlaySfx(SoundManager.SfxIndex.COLLECTIBLE1);
				}
			}
		} else if(myState == State.TOGGLE_PARALLAX) {
			// Applies a parallax change requested from static code and returns, one frame later,
			// to the state it interrupted.
			parallaxBackgroundLayer.SetActive(isParallaxEnabled);
			myState = prevState;
		} else if(myState == State.UPGRADE_MENU) {
			if(mup != null && mup.GetMessage(MenuUpgrade.Message.CLOSE)) {
				mainMenu.Show();
				mup.Disappear();
				activateHUDCanvas();
				myState = State.HELP;
			}
		} else if(myState == State.OPTIONS_WINDOW) {
			// Unity's overloaded bool conversion treats the destroyed options window as false.
			if(!wo) {
				activateHUDCanvas();
				myState = State.HELP;
			}
		} else if(myState == State.SHOP_MENU) {
			if(msp != null && msp.GetMessage(MenuShop.Message.CLOSE)) {
				msp.Disappear();
				// Opened by the continue window's gem button (it hid itself): back to its prompt.
				if(wc.myState == WindowContinue.State.INVISIBLE) {
					UnPause();
					EnablePlatformColliders();
					playerCharacter.EnableCollider();
					myState = State.CONTINUE_PROMPT;
				} else {
					mainMenu.Show();
					activateHUDCanvas();
					myState = State.HELP;
				}
			}
		} else if(myState == State.QUESTLOG_MENU) {
			if(mql != null && mql.GetMessage(MenuQuestLog.Message.CLOSE)) {
				mainMenu.Show();
				mql.Disappear();
				activateHUDCanvas();
				myState = State.HELP;
			}
		} else if(myState == State.AWARD_EXP) {
			// At MAX_LEVEL no experience is paid out, and the pending amount is discarded.
			if(Level == GameConstants.MAX_LEVEL) {
				tempScore = 0;
				uiLevel.SetAppearance(Level, false);
				myState = State.CHECK_QUESTS;
			} else {
				if(tempScore > 0) {
					// Pays one point per tick of at least 0.02 game seconds, and at most one point
					// per frame, so 100 pending points take at least two seconds.
					if(GameTimer - gameOverTimerStart > 0.02f) {
						gameOverTimerStart = GameTimer;
						tempScore--;
						Exp++;
						SoundManager.PlaySfx(SoundManager.SfxIndex.BEEP1);
					}
				} else {
					myState = State.CHECK_QUESTS;
				}
				
				// Checked after the payout even if tempScore reached zero this frame, so a
				// level-up replaces the move to CHECK_QUESTS. Exp restarts at 0, and the rest of
				// tempScore is paid once the level-up screens return to AWARD_EXP.
				if(Exp >= RequiredExp) {
					Exp = 0;
					Level++;
					RequiredExp = CalculateRequiredExp(Level);
					screenTint.SetTrigger(GameConstants.ANIM_STRING_SCREENTINT_FLASH_ONCE);
					GameObject instance = Instantiate(
						uiLevelUpPrefab, Camera.main.transform.position, Quaternion.identity);
					uiLevelUp = instance.GetComponent<UILevelUp>();
					uiLevelUp.Initialize();
					myState = State.LEVEL_UP;
					uiLevelUp.SetText(Level.ToString());
					uiLevelUp.myState = UILevelUp.State.APPEAR;
					
					SoundManager.PlaySfx(SoundManager.SfxIndex.CHEER);
					wgo.Hide();
					gameOverTimerStart = GameTimer;
				}
			}
		} else if(myState == State.LEVEL_UP) {
			if(uiLevelUp.myState == UILevelUp.State.IDLE) {
				// Levels up to 8 restart the 1.5 s notice delay here; for the other notice levels
				// the delay still counts from the level-up itself.
				if(Level <= 8) {
					gameOverTimerStart = GameTimer;
				}
				// Level 10 unlocks the achievement but shows no notice, so it takes the
				// four-second path below.
				if(Level == 10) {
					SocialPlatform.UnlockAchievement(GameConstants.ACHIEVEMENT_ALL_GEARED);
					GameAssistant.AssistantWanted = true;
					myGameSaveData.SetForcedAssistant(true);
				}
				// Levels 2 to 8 and the listed higher levels get an unlock notice. Levels 11, 16
				// and 21 also make the new map the Retry target and raise maxActiveMapIndex.
				if(Level <= 8 || Level == 9 || Level == 11 || Level == 16 || Level == 18 || Level == 21) {	// 8, 9 11, 16, 18,21
					GameObject instance = Instantiate( notificationWindowPrefab,
							Camera.main.transform.position, Quaternion.identity );
					wn = instance.GetComponent<WindowNotification>();
					wn.Initialize();
					myState = State.NOTIFY_UNLOCK;
					wn.SetButtonActive(WindowNotification.ButtonActive.NEXT);
					wn.myState = WindowNotification.State.APPEAR;
					if(Level == 2) {
						wn.SetTextMessage(StringTable.StringById(StringTable.STRING_ID.TXT_UNLOCK_GLIDE));
					} else if(Level == 3) {
						wn.SetTextMessage(StringTable.StringById(StringTable.STRING_ID.TXT_UNLOCK_RISE));
					} else if(Level == 4) {
						wn.SetTextMessage(StringTable.StringById(StringTable.STRING_ID.TXT_UNLOCK_DASH));
					}  else if(Level == 5) {
						wn.SetTextMessage(StringTable.StringById(StringTable.STRING_ID.TXT_UNLOCK_DIVE));
					} else if(Level == 6) {
						wn.SetTextMessage(StringTable.StringById(StringTable.STRING_ID.TXT_UNLOCK_SHIELD));
					} else if(Level == 7) {
						wn.SetTextMessage(StringTable.StringById(StringTable.STRING_ID.TXT_UNLOCK_POWER_DASH));
					} else if(Level == 8) {
						wn.SetTextMessage(StringTable.StringById(StringTable.STRING_ID.TXT_UNLOCK_SPITOON));
					} else if(Level == 9) {
						wn.SetTextMessage(StringTable.StringById(StringTable.STRING_ID.TXT_UNLOCK_UPGRADE_LVL2));
						GameAssistant.AssistantWanted = true;
						myGameSaveData.SetForcedAssistant(true);
					} else if(Level == 11) {
						wn.SetTextMessage(StringTable.StringById(StringTable.STRING_ID.TXT_MSG_UNLOCK_RAZOR_WINGS));
						nextMap = GameConstants.NAME_MAP_RAZOR_WINGS;
						maxActiveMapIndex = 2;
					} else if(Level == 16) {
						wn.SetTextMessage(StringTable.StringById(StringTable.STRING_ID.TXT_MSG_UNLOCK_WHITE_BEACH));
						nextMap = GameConstants.NAME_MAP_WHITE_BEACH;
						maxActiveMapIndex = 3;
					} else if(Level == 18) {
						wn.SetTextMessage(StringTable.StringById(StringTable.STRING_ID.TXT_UNLOCK_UPGRADE_LVL3));
					} else if(Level == 21) {
						wn.SetTextMessage(StringTable.StringById(StringTable.STRING_ID.TXT_MSG_UNLOCK_PINCER));
						nextMap = GameConstants.NAME_MAP_PINCER;
						maxActiveMapIndex = 4;
					}
				} else {
					// Other levels hold the banner for four game seconds, then bring the game over
					// window back and continue paying experience.
					if(GameTimer - gameOverTimerStart > 4) {
						uiLevelUp.myState = UILevelUp.State.DISAPPEAR;
						wgo.Show(false);
						gameOverTimerStart = GameTimer;
						myState = State.AWARD_EXP;
					}
				}
			}
		} else if(myState == State.NOTIFY_UNLOCK) {
			if(wn.myState == WindowNotification.State.IDLE) {
				// NEXT is ignored until the notice is idle and 1.5 game seconds have passed since
				// the mark.
				if(GameTimer - gameOverTimerStart > 1.5f) {
					if(wn.GetMessage(WindowNotification.Message.NEXT)) {
						wn.myState = WindowNotification.State.DISAPPEAR;
						uiLevelUp.myState = UILevelUp.State.DISAPPEAR;
						gameOverTimerStart = GameTimer;
						myState = State.AWARD_EXP;
						// For levels 2 to 8, the controls overlay will open on the page of the new
						// ability, and the assistant is forced on and saved.
						switch(Level) {
							case 2:
								UIControlsOverlay.StartPage = UIControlsOverlay.PageID.GLIDE;
								GameAssistant.AssistantWanted = true;
								myGameSaveData.SetForcedAssistant(true);
								break;
							case 3:
								UIControlsOverlay.StartPage = UIControlsOverlay.PageID.LIFT;
								GameAssistant.AssistantWanted = true;
								myGameSaveData.SetForcedAssistant(true);
								break;
							case 4:
								UIControlsOverlay.StartPage = UIControlsOverlay.PageID.DASH;
								GameAssistant.AssistantWanted = true;
								myGameSaveData.SetForcedAssistant(true);
								break;
							case 5:
								UIControlsOverlay.StartPage = UIControlsOverlay.PageID.DIVE;
								GameAssistant.AssistantWanted = true;
								myGameSaveData.SetForcedAssistant(true);
								break;
							case 6:
								UIControlsOverlay.StartPage = UIControlsOverlay.PageID.SHIELD;
								GameAssistant.AssistantWanted = true;
								myGameSaveData.SetForcedAssistant(true);
								break;
							case 7:
								UIControlsOverlay.StartPage = UIControlsOverlay.PageID.POWDASH;
								GameAssistant.AssistantWanted = true;
								myGameSaveData.SetForcedAssistant(true);
								break;
							case 8:
								UIControlsOverlay.StartPage = UIControlsOverlay.PageID.SPITOON;
								GameAssistant.AssistantWanted = true;
								myGameSaveData.SetForcedAssistant(true);
								break;
						}
					}
				}
			}
		} else if(myState == State.CHECK_QUESTS) {
			// check quests
			bool checkedQuest = false;
			// Scans from questCheckIndex and stops at the first finished, unawarded quest, so each
			// reward gets its own window; after that reward is paid, the scan resumes at the next
			// quest.
			if(QuestManager.QuestListTotal != null) {
				while(questCheckIndex < QuestManager.QuestListActive.Count) {
					Quest q = QuestManager.QuestListActive[questCheckIndex];
					questCheckIndex++;
					if(q.status && !q.awarded) {
						checkedQuest = true;
						q.check = true;
						q.awarded = true;
						questsAwarded++;
						Debug.Log("Quests awarded " + questsAwarded);
						
						// update the quest string
						int questIndexToUpdate = QuestManager.QuestListTotal.FindIndex(
								delegate (Quest obj) {return obj.QuestID == q.QuestID;});
						// The save string is indexed by the quest's position in QuestListTotal,
						// not in the active list.
						UpdateQuestStatusForMap(QuestManager.mapIndex-1, questIndexToUpdate);
						
						// do this after updating the quest string
						GameObject instance = Instantiate(
							questCompletePrefab, Camera.main.transform.position, Quaternion.identity);
						wqc = instance.GetComponent<WindowQuestComplete>();
						myState = State.COMPLETE_QUEST;
						Status = InputStatus.RELEASED;
						// The reward experience is paid through AWARD_EXP after the window closes;
						// coins and gems are added at once.
						tempScore = q.rewardExp * GameConstants.EXP_MULTIPLIER;
						AddCoinPurse(q.rewardCoins);
						AddGemPurse(q.rewardGems);
						wqc.Initialize(q.QuestID);
						wqc.Appear();
						break;
					}
				}
			}
			// When no quest is left to award, the daily challenge is checked next; otherwise the
			// game over window stays hidden behind the quest window.
			if(!checkedQuest) {
				myState = State.CHECK_DAILYCHALLENGE;
            } else {
				wgo.Hide();
			}
		} else if(myState == State.COMPLETE_QUEST) {
			ScanInput();
			// Either the window's close button or any input reported by ScanInput dismisses the
			// window.
			if(wqc.GetMessage(WindowQuestComplete.Message.CLOSE) || Status != InputStatus.RELEASED) {
				Status = InputStatus.RELEASED;
				wqc.Disappear();
				myState = State.AWARD_EXP;
			}
		} else if(myState == State.CHECK_DAILYCHALLENGE) {
			// The challenge window is created at most once per run, and only when the score meets
			// the target and the reward is unclaimed. While the window exists, this branch waits
			// for CLOSE.
			if(!wcc) {
				if(Score >= DailyChallenge.TargetScore && !DailyChallenge.IsRewardsClaimed) {
					GameObject instance = uiWindowCanvas.AddUIElement(
						ChallengeCompleteWindowPrefab, UIWindowCanvas.CanvasLayer.LAYER_WINDOW);
					wcc = instance.GetComponent<WindowChallengeComplete>();
				} else {
					myState = State.SAVE_GAMEDATA;
				}
			} else {
				if(wcc.GetMessage(WindowChallengeComplete.Message.CLOSE)) {
					SoundManager.PlaySfx(SoundManager.SfxIndex.STAR3);
					wcc.Hide();
					DailyChallenge.ClaimRewards();
					myState = State.SAVE_GAMEDATA;
				}
			}
		} else if(myState == State.SAVE_GAMEDATA) {
			// save coins
			myGameSaveData.SetCoinPurse(CoinPurse);
			// Progress is written to the save object, then SaveGame persists it to PlayerPrefs and
			// the cloud. The leaderboard receives the high score, not this run's score.
			myGameSaveData.SetGemPurse(GemPurse);
			myGameSaveData.SetGameExp(Exp);
			myGameSaveData.SetGameLevel(Level);
			if(Score > HighScore) {
				HighScore = Score;
				myGameSaveData.SetHighscore(QuestManager.mapIndex-1, HighScore);
			}
			SocialPlatform.PostToLeaderboard(leaderboardID, HighScore);
			// start ad thread
			if(!adThreadStarted) {
				// The ad coroutine starts once per scene, and only when AdEngine has an ad.
				if(AdEngine.HasAd)
					StartCoroutine(AdThread());
			}
			SaveGame();
			wgo.Show(true);
			myState = State.GAME_OVER_WAIT;
		} else if(myState == State.GAME_OVER_WAIT) {
			// Called every frame while waiting, after SetupGameOverState silenced the music.
			MusicManager.VolumeUp(0.1f);
			questStarsCount = wgo.starsCount;
			// Each window button is reset to NONE after it is read, so one press acts once.
			if(wgo.Value == WindowGameOver.Message.RETRY) {
				wgo.Value = WindowGameOver.Message.NONE;
				// Reloads nextMap, which is the current scene unless this run unlocked a new map.
				Application.LoadLevel(nextMap);
			} else if(wgo.Value == WindowGameOver.Message.MAP) {
				wgo.Value = WindowGameOver.Message.NONE;
				Quit();
			} else if(wgo.Value == WindowGameOver.Message.LEADERBOARD) {
				wgo.Value = WindowGameOver.Message.NONE;
				// If the player is not signed in, the leaderboard opens only after the sign-in
				// callback reports success.
				if(!SocialPlatform.IsOnline) {
					SocialPlatform.ProcessSignIn(delegate(bool success) {
						if(success) {
							SocialPlatform.ShowLeaderboardUI(leaderboardID);
						}
					});
				} else {
					SocialPlatform.ShowLeaderboardUI(leaderboardID);
				}
			} else if(wgo.Value == WindowGameOver.Message.FACEBOOK_SHARE) {
				wgo.Value = WindowGameOver.Message.NONE;
				string strLink = GameConstants.STR_FACEBOOKFEED_PLAYLINK;
				SocialPlatform.FacebookShare( 
						"Tiny Monkey Escape",
						GameConstants.STR_FACEBOOKFEED_PICTURE + wgo.starsCount + ".png",
						StringTable.StringById(StringTable.STRING_ID.TXT_FB_HEADER, 0) + " " + Score+ "!",
						"I'm Level " +Level+ "! " + StringTable.StringById(StringTable.STRING_ID.TXT_FB_CAPTION, 0),
						strLink,
						response => {
							// A share that returns without error sets the share quest flag.
							if(response.Error == null) {
								questIsFacebookShare = true;
							}
						});
			}
			// Whenever QuestManager reports something to reward, the game over window is hidden
			// and quests are rescanned from the start.
			if(QuestManager.IsThereSomethingToReward()) {
				wgo.Hide();
				questCheckIndex = 0;
				myState = State.CHECK_QUESTS;
			}
		} else if(myState == State.ESCAPE_SPECIAL_START) {
			// One-shot setup for the escape ending, after which ESCAPE_SPECIAL runs the ending
			// each frame. In a boss battle, the remaining life is turned into score first.
			if(bossBattle) {
				uiPlayerLife.LifeToScore();
			}
			wgo.IsSuccessful = true;
			mainMenu.gameObject.SetActive(false);
			
			// Having fewer than one golden bug at escape time marks the no-collectible quest.
			if(questGoldenBugsCount < 1) {	// include escape
				questIsNoCollectibleUntilGameOver = true;
			}
			myState = State.ESCAPE_SPECIAL;
			activateWindowCanvas();
		} else if(myState == State.ESCAPE_SPECIAL) {
			// The escape goes straight to GAME_OVER and never passes through the continue prompt.
			if(playerCharacter.myState == PlayerCharacter.State.GAMEOVER) {
				gameOverTimerStart = GameTimer;
				SetupGameOverState(State.GAME_OVER);
			} else {
				EscapeSpecial();
			}
		} else if(myState == State.CONTINUE_PROMPT) {
			mainMenu.gameObject.SetActive(false);
			if(uiOverlay.MyState != UIOverlay.State.INVISIBLE) {
				uiOverlay.MyState = UIOverlay.State.INVISIBLE;
			}
			// The continue window waits 1.5 game seconds after death; after that, the prompt
			// reacts to one message per frame.
			if(GameTimer - gameOverTimerStart >= 1.5f) {
				if(wc.GetMessage(WindowContinue.Message.NONE) &&
						((wc.myState == WindowContinue.State.DISABLED) ||
						wc.myState == WindowContinue.State.INVISIBLE)) {
					ShowWindowContinue();
				} else if(wc.GetMessage(WindowContinue.Message.CONTINUE)) {
					myState = State.CONTINUE_CUTSCENE;
					wc.Disable();
				} else if(wc.GetMessage(WindowContinue.Message.GET_GEM)) {
					// The continue window hides itself and the shop opens; closing the shop
					// returns here.
					wc.Hide();
					ShowShopMenu(MenuShop.Section.SHOP, 0);
				} else if(wc.GetMessage(WindowContinue.Message.SKIP)) {
					wc.Disable();
					myState = State.GAME_OVER;
				} 
			}
		} else if(myState == State.GAME_OVER) {
			bool trigger = true;
			gameOver = true;
			// In a boss battle, the results wait until the life display has finished.
			if(bossBattle) {
				if(uiPlayerLife.myState != UIPlayerLife.State.FINISHED) {
					trigger = false;
				}
			}
			if(trigger) {
				// The window is activated once; the next branch runs when the window hands control
				// back with WAIT_GAME_MANAGER.
				if(wgo.myState == WindowGameOver.State.INVISIBLE) {
					myGameSaveData.SetForcedAssistant(false);
					GameAssistant.AssistantWanted = false;
					UIControlsOverlay.StartPage = UIControlsOverlay.PageID.NONE;
					gameOver = true;
					questCheckIndex = 0;
					wgo.Activate();
				} else if(wgo.myState == WindowGameOver.State.WAIT_GAME_MANAGER) {
					if(Level < GameConstants.MAX_LEVEL) {
						// Experience earned is the score scaled by stars: 2 stars use
						// SCORE_MULTIPLIER_1, 3 stars use SCORE_MULTIPLIER_2, and any other count
						// keeps the raw score. The result is then rounded to a whole number.
						tempScore = Score;
						if(wgo.starsCount == 2) {
							tempScore *= GameConstants.SCORE_MULTIPLIER_1;
						} else if(wgo.starsCount == 3) {
							tempScore *= GameConstants.SCORE_MULTIPLIER_2;
						}
						tempScore = Mathf.Round(tempScore);
						gameOverTimerStart = GameTimer;
					} else {
						tempScore = 0;
					}
					myState = State.AWARD_EXP;
				}
			}
		} else if(myState == State.NORMAL) {
			// Hides the main menu while an eject is in progress; the END branch below shows it
			// again.
			if(PlayerRide.eject) {	// eject from mount
				mainMenu.gameObject.SetActive(false);
			}
			// During a ride mode transition, the power buttons stay disabled while the camera or
			// player moves, and the done block sets up the new mode's buttons.
			if(rideMode != RideModeState.NONE) {
				bool done = false;
				SpitoonButton.Disable();
				ShieldButton.Disable();
				DashButton.Disable();
				EjectButton.Disable();
				if(rideMode == RideModeState.START) {	// up
					if(shiftDirection == ShiftDirection.UP) {
						// The camera moves toward the upper marker at 8 units per second and snaps
						// there once within 0.1 unit; without a shift, the mode switches at once.
						Camera.main.transform.position = Vector3.MoveTowards(
								Camera.main.transform.position, upperLevelMarkerStatic.position,
								8f * Time.deltaTime);
						if(Vector3.Distance(Camera.main.transform.position, upperLevelMarkerStatic.position) < 0.1f){
							done = true;
						}
					} else {
						done = true;
					}
					if(done) {
						Camera.main.transform.position = upperLevelMarkerStatic.position;
						// Ride mode swaps the platform buttons for Spitoon in slot X and Eject in
						// slot A.
						myInputMode = InputMode.MODE_RIDE;
						ShieldButton.gameObject.SetActive(false);
						DashButton.gameObject.SetActive(false);
						playerCharacter.ListeningToInput = true;
						playerCharacter.clearForJump = false;
						rideMode = RideModeState.NONE;
						buttonSet.RemoveVirtualButtons();
						buttonSet.SetVirtualButton(SpitoonButton.transform, UI_SLOT_X);
						buttonSet.SetVirtualButton(EjectButton.transform, UI_SLOT_A);
						buttonSet.Appear();
						SpitoonButton.Enable();
						EjectButton.Enable();
						mainMenu.gameObject.SetActive(true);
					}
				} else if(rideMode == RideModeState.END) {	// down
					if(shiftDirection == ShiftDirection.DOWN) {
						// Shifting down keeps the player at the marker's x while the camera
						// returns to the lower marker.
						playerCharacter.transform.position = new Vector3(
								playerMarker.transform.position.x,
								playerCharacter.transform.position.y,
								playerCharacter.transform.position.z);
						Camera.main.transform.position = Vector3.MoveTowards(
								Camera.main.transform.position, lowerLevelMarkerStatic.position,
								8f * Time.deltaTime);
						if(Vector3.Distance(Camera.main.transform.position, lowerLevelMarkerStatic.position) < 0.1f){
							done = true;
						}
					} else {
						// Without a shift, the player moves to the marker. MoveTowards lands
						// exactly on the target, so the distance does reach exactly zero.
						playerCharacter.transform.position = Vector3.MoveTowards(
								playerCharacter.transform.position, playerMarker.transform.position,
								8f * Time.deltaTime);
						if(Vector2.Distance(playerCharacter.transform.position, playerMarker.transform.position) == 0.0f){
							done = true;
						}
					}
					// Back in platform mode: Dash, Shield and Spitoon return to slots A, B and X,
					// physics and the collider come back on, and the eject flag is cleared.
					if(done) {
						Camera.main.transform.position = lowerLevelMarkerStatic.position;
						myInputMode = InputMode.MODE_PLATFORMS;
						rideMode = RideModeState.NONE;
						DashButton.gameObject.SetActive(true);
						ShieldButton.gameObject.SetActive(true);
						buttonSet.RemoveVirtualButtons();
						buttonSet.SetVirtualButton(SpitoonButton.transform, UI_SLOT_X);
						buttonSet.SetVirtualButton(ShieldButton.transform, UI_SLOT_B);
						buttonSet.SetVirtualButton(DashButton.transform, UI_SLOT_A);
						buttonSet.Appear();
						SpitoonButton.Enable();
						ShieldButton.Enable();
						DashButton.Enable();
						playerCharacter.ListeningToInput = true;
						playerCharacter.GetComponent<Rigidbody2D>().isKinematic = false;
						playerCharacter.EnableCollider();
						PlayerRide.eject = false;
						mainMenu.gameObject.SetActive(true);
					}
				}
			}
			if(playerCharacter.ListeningToInput) {
				// At most one power starts per frame, checked in the order Shield, Dash, Spitoon,
				// and gestures are read only when no button is pressed and the menu sends nothing.
				// A power must be inactive, off cooldown and affordable, and its coin cost is paid
				// on use.
				if(ShieldButton.GetStatus()) {
					if(playerCharacter.ActivePower != PlayerCharacter.PowerUp.SHIELD
							&& !ShieldButton.Cooldown
							&& CoinPurse >= PlayerCharacter.powerUp[(int)PlayerCharacter.PowerUp.SHIELD].coinCost) {
						playerCharacter.PowerUpActivate(PlayerCharacter.PowerUp.SHIELD);
						ShieldCount++;
						SubtractCoinPurse(PlayerCharacter.powerUp[(int)PlayerCharacter.PowerUp.SHIELD].coinCost);
						ShieldButton.Disable();
					}
				} else if(DashButton.GetStatus()) {
					if(playerCharacter.ActivePower != PlayerCharacter.PowerUp.DASH
							&& !DashButton.Cooldown
							&& CoinPurse >= PlayerCharacter.powerUp[(int)PlayerCharacter.PowerUp.DASH].coinCost) {
						playerCharacter.PowerUpActivate(PlayerCharacter.PowerUp.DASH);
						PowDashCount++;
						SubtractCoinPurse(PlayerCharacter.powerUp[(int)PlayerCharacter.PowerUp.DASH].coinCost);
						DashButton.Disable();
					}
				} else if(SpitoonButton.GetStatus()) {
					if(playerCharacter.ActivePower != PlayerCharacter.PowerUp.DASH
							&& !SpitoonButton.Cooldown
							&& CoinPurse >= PlayerCharacter.powerUp[(int)PlayerCharacter.PowerUp.SPITOON].coinCost) {
						playerCharacter.PowerUpActivate(PlayerCharacter.PowerUp.SPITOON);
						SubtractCoinPurse(PlayerCharacter.powerUp[(int)PlayerCharacter.PowerUp.SPITOON].coinCost);
						SpitoonButton.Disable();
					}
				} else if(mainMenu.GetMessage(MenuMain.Message.NONE)) {
					WaitForInput();
				}
			}
			
			if(!bossBattle) {
				// Normal maps track the projected score and level events; boss battles only keep
				// collectibles on.
				CheckScore();
				LevelLogic();
			} else {
				CollectibleGenerator.StartCollectibles = true;
			}
			
			// power up buttons check status
			if(ShieldButton.gameObject.activeSelf) {
				// InsufficientCoin makes these changes happen only on crossings: the button is
				// disabled once when coins drop below the cost, and it glows once when coins are
				// enough again.
				if(CoinPurse < PlayerCharacter.powerUp[(int)PlayerCharacter.PowerUp.SHIELD].coinCost) {
					if(!ShieldButton.InsufficientCoin) {
						ShieldButton.Disable();
						ShieldButton.InsufficientCoin = true;
					}
				} else {
					if(ShieldButton.InsufficientCoin) {
						ShieldButton.Glow();
						ShieldButton.InsufficientCoin = false;
					}
				}
			}
			if(DashButton.gameObject.activeSelf) {
				if(CoinPurse < PlayerCharacter.powerUp[(int)PlayerCharacter.PowerUp.DASH].coinCost) {
					if(!DashButton.InsufficientCoin) {
						DashButton.Disable();
						DashButton.InsufficientCoin = true;
					}
				} else {
					if(DashButton.InsufficientCoin) {
						DashButton.Glow();
						DashButton.InsufficientCoin = false;
					}
				}
			}
			if(SpitoonButton.gameObject.activeSelf) {
				if(CoinPurse < PlayerCharacter.powerUp[(int)PlayerCharacter.PowerUp.SPITOON].coinCost) {
					if(!SpitoonButton.InsufficientCoin) {
						SpitoonButton.Disable();
						SpitoonButton.InsufficientCoin = true;
					}
				} else {
					if(SpitoonButton.InsufficientCoin) {
						SpitoonButton.Glow();
						SpitoonButton.InsufficientCoin = false;
					}
				}
			}
			
			// post power up actions
			if(playerCharacter.ActivePower == PlayerCharacter.PowerUp.SHIELD) {
				// While one power is active, the other two buttons are disabled.
				if(DashButton.IsInteractable()) {
					DashButton.Disable();
				}
				if(SpitoonButton.IsInteractable()) {
					SpitoonButton.Disable();
				}
			} else if(playerCharacter.ActivePower == PlayerCharacter.PowerUp.DASH) {
				if(ShieldButton.IsInteractable()) {
					ShieldButton.Disable();
				}
				if(SpitoonButton.IsInteractable()) {
					SpitoonButton.Disable();
				}
			} else if(playerCharacter.ActivePower == PlayerCharacter.PowerUp.SPITOON) {
				if(DashButton.IsInteractable()) {
					DashButton.Disable();
				}
				if(ShieldButton.IsInteractable()) {
					ShieldButton.Disable();
				}
			}
			
			// The player sets these flags when a power ends, and each is handled once. The other
			// buttons come back if they are affordable and not cooling down, and the used button
			// starts its cooldown only if the player can still pay for that power.
			if(playerCharacter.startShieldCooldown) {
				if(CoinPurse >= PlayerCharacter.powerUp[(int)PlayerCharacter.PowerUp.DASH].coinCost && DashButton.GetState() != UIButton.State.COOLDOWN) {
					DashButton.Enable();
				}
				if(CoinPurse >= PlayerCharacter.powerUp[(int)PlayerCharacter.PowerUp.SPITOON].coinCost && SpitoonButton.GetState() != UIButton.State.COOLDOWN) {
					SpitoonButton.Enable();
				}
				if(CoinPurse >= PlayerCharacter.powerUp[(int)PlayerCharacter.PowerUp.SHIELD].coinCost) {
					ShieldButton.StartCooldown();
				}
				playerCharacter.startShieldCooldown = false;
			}
			if(playerCharacter.startDashCooldown) {
				if(CoinPurse >= PlayerCharacter.powerUp[(int)PlayerCharacter.PowerUp.SHIELD].coinCost && ShieldButton.GetState() != UIButton.State.COOLDOWN) {
					ShieldButton.Enable();
				}
				if(CoinPurse >= PlayerCharacter.powerUp[(int)PlayerCharacter.PowerUp.SPITOON].coinCost && SpitoonButton.GetState() != UIButton.State.COOLDOWN) {
					SpitoonButton.Enable();
				}
				if(CoinPurse >= PlayerCharacter.powerUp[(int)PlayerCharacter.PowerUp.DASH].coinCost) {
					DashButton.StartCooldown();
				}
				playerCharacter.startDashCooldown = false;
			}
			if(playerCharacter.startSpitoonCooldown) {
				if(CoinPurse >= PlayerCharacter.powerUp[(int)PlayerCharacter.PowerUp.SHIELD].coinCost && ShieldButton.GetState() != UIButton.State.COOLDOWN) {
					ShieldButton.Enable();
				}
				if(CoinPurse >= PlayerCharacter.powerUp[(int)PlayerCharacter.PowerUp.DASH].coinCost && DashButton.GetState() != UIButton.State.COOLDOWN) {
					DashButton.Enable();
				}
				if(CoinPurse >= PlayerCharacter.powerUp[(int)PlayerCharacter.PowerUp.SPITOON].coinCost) {
					SpitoonButton.StartCooldown();
				}
				playerCharacter.startSpitoonCooldown = false;
			}
			
			// player game over
			if(playerCharacter.myState == PlayerCharacter.State.GAMEOVER) {
				// Death during normal play goes to the continue prompt, with the 1.5 s delay timed
				// from here.
				gameOverTimerStart = GameTimer;
				SetupGameOverState(State.CONTINUE_PROMPT);
			}
		} else if(myState==State.INIT) {
			// With no first-run flag saved, the benchmark state measures frame rate before the
			// intro; otherwise the screen fades in from black and goes straight to the intro tips.
			if(PlayerPrefs.GetInt(GameConstants.RELEASE_FIRST_RUN, 0) == 0) {
				myState = State.BENCHMARK;
			} else {
				screenTint.SetTrigger(GameConstants.ANIM_STRING_SCREENTINT_FADE_OUT_BLACK);
				myState = State.INTRO_TIPS;
			}
			
			// Resets one set of per-run quest trackers; Start resets another set.
			questCounterReviveInAGame = 0;
			questGoldenBugsCount = 0;
			questShieldDoNotUseInAGame = true;
			questCounterShieldUsedOnWhiteFeatherblades = 0;
			questIsShieldUsedOnClaw = false;
			playerCharacter.questIsUsedHeart = false;
			questStarsCount = 0;
			questIsDamageBossWithSpitoon = false;
			
			// show controls
			GameObject instance = uiWindowCanvas.AddUIElement(controlsOverlayPrefab, UIWindowCanvas.CanvasLayer.LAYER_WINDOW);
			// The controls overlay is shown on the window canvas, and INTRO_TIPS waits for it to
			// close.
			activateWindowCanvas();
			uiControlsOverlay = instance.GetComponent<UIControlsOverlay>();
			
			
			OptionsManager.InitializeGraphics();
			
			// after first run
			ShieldButton.cooldownRate = PlayerCharacter.powerUp[(int)PlayerCharacter.PowerUp.SHIELD].cooldown;
			// Cooldown durations are copied from the player's power-up table.
			DashButton.cooldownRate = PlayerCharacter.powerUp[(int)PlayerCharacter.PowerUp.DASH].cooldown;
			SpitoonButton.cooldownRate = PlayerCharacter.powerUp[(int)PlayerCharacter.PowerUp.SPITOON].cooldown;
		} else if(myState == State.BENCHMARK) {
			// Waits until FPS.Value is non-zero or two game seconds have passed, whichever comes
			// first.
			if(GameTimer - benchmarkTimerStart < 2f) {
				if(FPS.Value == 0f) {
					return;
				}
			}
			screenTint.SetTrigger(GameConstants.ANIM_STRING_SCREENTINT_FADE_OUT_BLACK);
			myState = State.INTRO_TIPS;
		} else if(myState==State.INTRO_TIPS) {
			// Once the overlay is inactive, the HUD gets input and the title waits for the first
			// tap.
			if(!uiControlsOverlay.gameObject.activeSelf) {
				activateHUDCanvas();
				myState = State.TITLE;
			}
		} else if(myState==State.TITLE) {
			uiOverlay.MyState = UIOverlay.State.WITH_HINT;
			// The first accepted input starts the run, and that input is always a tap because
			// firstInput blocks swipes.
			if(mainMenu.GetMessage(MenuMain.Message.NONE)) {
				if(WaitForInput()) {
					myState = State.NORMAL;
				}
			}
		} else if(myState == State.CONTINUE_CUTSCENE) {
			if(butterfly == null) {
				// Spawns the revive butterfly at the right screen edge, at a random height, and
				// links it to the player.
				Vector3 toScreenCoord = new Vector3(
						screenUpperRight.x,
						UnityEngine.Random.Range(screenLowerLeft.y, screenUpperRight.y),
						0);
				GameObject p = Instantiate(butterflyPrefab, toScreenCoord, Quaternion.identity);
				butterfly = p.GetComponent<Butterfly>();
				butterfly.player = playerCharacter;
			} else {
				if(butterfly.GetStatus()) {
					// Pause(false) marks the game as paused but keeps timeScale at 1, which
					// FadeToWhite needs because WaitForSeconds uses scaled time. NONE keeps Update
					// idle until the fade writes CONTINUE_CUTSCENE_WAIT.
					Pause(false);
					myState = State.NONE;
					StartCoroutine(FadeToWhite(State.CONTINUE_CUTSCENE_WAIT));
					SoundManager.PlaySfx(SoundManager.SfxIndex.REVIVE);
					MusicManager.VolumeNormalize();
				}
			}
		} else if(myState == State.CONTINUE_CUTSCENE_WAIT) {
			// Runs once under the white cover: removes the butterfly, returns the player to the
			// start marker and fades back in.
			myState = State.NONE;
			Destroy(butterfly.gameObject);
			butterfly = null;
			playerCharacter.transform.position = playerMarker.transform.position;
			
			StartCoroutine(FadeFromWhite(State.CONTINUE_REVIVE_PLAYER));
		} else if(myState == State.CONTINUE_REVIVE_PLAYER) {
			// Continuing costs one gem. Boss battles restore life and mark the butterfly quest,
			// while other maps give one life. The player is revived with invincibility and a jump,
			// with input off, and play resumes after the countdown.
			AddGemPurse(-1);
			gameOver = false;
			myState = State.NONE;
			
			if(bossBattle) {
				uiPlayerLife.RestoreLife();
				questIsConsumedButterfly = true;
			} else {
				playerCharacter.life = 1;
			}
			
			playerCharacter.reviveState = true;
			playerCharacter.myState = PlayerCharacter.State.JUMP_TRAVEL;
			playerCharacter.InvincibilityOn(true);
			playerCharacter.clearForJump = true;
			playerCharacter.RecentlyRevived = true;
			playerCharacter.ListeningToInput = false;
			playerCharacter.Jump(false);
			SetupCountdownResumeState();
		} else if(myState == State.QUIT) {
			bool trigger = true;
			// The scene change waits for each pending cloud save to report success, or for ten
			// real seconds after Quit.
			if(CloudSaveTriggered) {
				trigger = false;
				if(!SocialPlatform.isSaveSuccess) {
					Debug.Log("Waiting for SaveSuccess");
				} else {
					trigger = true;
				}
			}
			if(CloudQuestSaveTriggered) {
				trigger = false;
				if(!SocialPlatform.isQuestSaveSuccess) {
					Debug.Log("Waiting for QuestSaveSuccess");
				} else {
					trigger = true;
				}
			}
			if(Time.realtimeSinceStartup - countDownTimer > 10f) {	// timeout
				trigger = true;
			}
			
			if(trigger) {
				Application.LoadLevel("mapselect");
			}
		} else if(myState == State.HELP) {
			// Pause acts only when not already paused, so calling it every frame keeps time
			// stopped without repeating work.
			Pause(true);
			// Menu messages are checked in a fixed order, and at most one is handled per frame.
			if(mainMenu.GetMessage(MenuMain.Message.QUEST)) {
				ShowQuestlogMenu(MenuQuestLog.Section.ACTIVE, -1);
			} else if(mainMenu.GetMessage(MenuMain.Message.UPGRADE)) {
				ShowUpgradeMenu(MenuUpgrade.Section.UPGRADES, 0);
			} else if(mainMenu.GetMessage(MenuMain.Message.SHOP)) {
				ShowShopMenu(MenuShop.Section.SHOP, 0);
			} else if(mainMenu.GetMessage(MenuMain.Message.OPTIONS)) {
				ShowOptionsMenu();
			} else if(mainMenu.GetMessage(MenuMain.Message.LEADERBOARD)) {
				if(!SocialPlatform.IsOnline) {
					SocialPlatform.ProcessSignIn(delegate(bool success) {
						if(success) {
							SocialPlatform.ShowLeaderboardUI(leaderboardID);
						}
					});
				} else {
					SocialPlatform.ShowLeaderboardUI(leaderboardID);
				}
			} else if(mainMenu.GetMessage(MenuMain.Message.CLOSE)) {
				CloseMainMenu();
			} else if(mainMenu.GetMessage(MenuMain.Message.QUIT)) {
				Quit();
			}
		}
	}
	
	/// <summary>
	/// Enables the player to tap at anywhere to exit the screen
	/// </summary>
	public bool TapToExitMenu { get; set; }
	
	public void CloseMainMenu() {
		// If the run has ended, closing the menu returns to paying experience; during play it
		// starts the resume countdown. The colliders turned off when a menu opened are turned back
		// on.
		if(gameOver) {
			gameOverTimerStart = GameTimer;
			myState = State.AWARD_EXP;
		} else {
			SetupCountdownResumeState();
		}
		
		if(!gameOver && uiOverlay.MyState == UIOverlay.State.IDLE) {
			uiOverlay.SetState(UIOverlay.State.WITH_HINT);
		}
		EnablePlatformColliders();
		playerCharacter.EnableCollider();
	}
	
	/// <summary>
	/// Static callers cannot reach the parallax layer, so this records the current state and lets
	/// Update apply the change in TOGGLE_PARALLAX.
	/// </summary>
	public static void ToggleParallaxBackgroundLayer(bool isEnabled) {
		prevState = myState;
		myState = State.TOGGLE_PARALLAX;
		isParallaxEnabled = isEnabled;
	}
	
	public void Quit() {
		screenTint.SetTrigger(GameConstants.ANIM_STRING_SCREENTINT_FADE_IN_BLACK);
		// countDownTimer is reused as the start of the QUIT timeout.
		countDownTimer = Time.realtimeSinceStartup;
		Instantiate(DataSaveIndicatorPrefab);
		myState = State.QUIT;
	}
	
	// gameplay states
	
	public static void Pause(bool stopTime) {
		// Does nothing when already paused, so the first call decides the time scale: Pause(false)
		// followed by Pause(true) keeps timeScale at 1.
		if(!Paused) {
			Paused = true;
			if(stopTime) {
				Time.timeScale = 0.0f;
			} else {
				Time.timeScale = 1.0f;
			}
		}
	}
	
	/// <summary>
	/// Restores timeScale only if Paused was set; a zero timeScale set without Paused stays in
	/// place.
	/// </summary>
	public static void UnPause() {
		if(Paused) {
			Paused = false;
			Time.timeScale = 1.0f;
		}
	}
	
	public void SetupCountdownResumeState() {
		// Stops time without setting Paused; the countdown's UnPause restores the time scale only
		// when Paused is true.
		Time.timeScale = 0.0f;
		myState = State.COUNTDOWN_RESUME;
		if(showPowerButtons) {
			if(myInputMode==InputMode.MODE_PLATFORMS) {
				buttonSet.Appear();
				DashButton.Enable();
				SpitoonButton.Enable();
				ShieldButton.Enable();
			} else if(myInputMode==InputMode.MODE_RIDE) {
				buttonSet.Appear();
				SpitoonButton.Enable();
				EjectButton.Enable();
			}
		}

		// The countdown text is created only if none exists, so repeated calls reuse it and simply
		// restart at 3.
		if( !countdownText ) {
			countdownText = Instantiate(countDownPrefab, Camera.main.transform.position, Quaternion.identity ).GetComponent<Text>();
			countdownText.transform.SetParent(canvasWindow.transform, false);
			activateHUDCanvas();
		} 
		countDownNumber = 3;
		countdownText.text = countDownNumber.ToString();
		countDownTimer = Time.realtimeSinceStartup;
		
		mainMenu.gameObject.SetActive(true);
		SoundManager.PlaySfx(SoundManager.SfxIndex.COLLECTIBLE1);
	}
	
	/// <summary>
	/// Enters the given state with the power buttons hidden and disabled and the music silenced.
	/// </summary>
	public void SetupGameOverState(State continueOrGameover) {
		myState = continueOrGameover;
		
		buttonSet.Disappear();
		SpitoonButton.Disable();
		ShieldButton.Disable();
		DashButton.Disable();
		EjectButton.Disable();
		
		MusicManager.VolumeSilence();
	}
	
	/// <summary>
	/// Negative amounts spend gems, as the revive does with -1. Saving here is optional, because
	/// SAVE_GAMEDATA writes the purses at game over anyway.
	/// </summary>
	public static void AddGemPurse(int amount = 1, bool alsoSaveToData = false) {
		GemPurse += amount;
		if(alsoSaveToData) {
			myGameSaveData.SetGemPurse(GemPurse);
		}
	}
	
	public static void AddCoinPurse(int amount = 1, bool alsoSaveToData = false) {
		CoinPurse += amount;
		if(alsoSaveToData) {
			myGameSaveData.SetCoinPurse(CoinPurse);
		}
	}
	
	/// <summary>
	/// No lower bound is applied here; the power buttons check CoinPurse against the cost before
	/// calling.
	/// </summary>
	public static void SubtractCoinPurse(int amount = 0, bool alsoSaveToData = false) {
		CoinPurse -= amount;
		if(alsoSaveToData) {
			myGameSaveData.SetCoinPurse(CoinPurse);
		}
	}
	
	/// <summary>
	/// Triggers the white fade and polls every 0.2 s of scaled time until the animator's base layer
	/// is in a state with the cover tag, then hands control back by setting myState.
	/// </summary>
	protected IEnumerator FadeToWhite(State nextState) {
		screenTint.SetTrigger(GameConstants.ANIM_STRING_SCREENTINT_FADE_IN_WHITE);
		while(!screenTint.GetCurrentAnimatorStateInfo(0).IsTag(GameConstants.ANIM_STRING_SCREENTINT_COVER_SCREEN_WHITE)) {
			yield return new WaitForSeconds(0.2f);
		}
		myState = nextState;
	}
	
	/// <summary>
	/// Uses the same polling as FadeToWhite, ending when the invisible tag is reached.
	/// </summary>
	protected IEnumerator FadeFromWhite(State nextState) {
		screenTint.SetTrigger(GameConstants.ANIM_STRING_SCREENTINT_FADE_OUT_WHITE);
		while(!screenTint.GetCurrentAnimatorStateInfo(0).IsTag(GameConstants.ANIM_STRING_SCREENTINT_INVISIBLE)) {
			yield return new WaitForSeconds(0.2f);
		}
		myState = nextState;
	}
	
	/// <summary>
	/// Loads whichever ad Start chose; Start sets exactly one of the two flags.
	/// </summary>
	private void LoadAds() {
		if(showBannerAd) {
			AdEngine.LoadAdBanner(AdEngine.AdType.BANNER_GAME_OVER, false);
		}
		if(showInterstitialAd) {
			AdEngine.LoadAdInterstitial(AdEngine.AdType.INTERSTITIAL_GAME_OVER);
		}
	}
	
	/// <summary>
	/// Shows the banner at once. For an interstitial, it waits in one-second steps for the ad to
	/// load, shows it, waits for it to close, records the close time for Start's interval check,
	/// and then frees the ad.
	/// </summary>
	protected IEnumerator AdThread() {
		adThreadStarted = true;
		
		if(showBannerAd) {
			AdEngine.ShowAdBanner(AdEngine.AdType.BANNER_GAME_OVER);
		}
		
		if(showInterstitialAd) {
			while(!AdEngine.CheckAdInterstitialIsLoaded(AdEngine.AdType.INTERSTITIAL_GAME_OVER)) {
				yield return new WaitForSeconds(1f);
			}
			
			AdEngine.ShowAdInterstitial(AdEngine.AdType.INTERSTITIAL_GAME_OVER);	// ad loop ends on potential ad error
			
			while(!AdEngine.CheckAdInterstitialIsClosed(AdEngine.AdType.INTERSTITIAL_GAME_OVER)) {
				yield return new WaitForSeconds(1f);
			}
			interstitialTimerStart = Time.time;
			
			AdEngine.DestroyAdInterstitial(AdEngine.AdType.INTERSTITIAL_GAME_OVER);
		}
	}
	
	public void OnDestroy() {
		// Time scale and Paused are static and survive scene loads, so they are reset when the
		// manager is destroyed; the banner shown by AdThread is destroyed as well.
		Time.timeScale = 1.0f;
		UnPause();
		if(showBannerAd) {
			AdEngine.DestroyAdBanner(AdEngine.AdType.BANNER_GAME_OVER);
		}
	}

	/// <summary>
	/// Collectibles switch on once Score passes 10. The poacher appears in platform mode at a score
	/// of 40, or at 30 from level 4: level 5 with 32 brings him, level 2 with 35 does not.
	/// Scrolling faster than normal, or riding, removes him.
	/// </summary>
	private void LevelLogic() {
		//poacher		
		if(Score > 10) {
			CollectibleGenerator.StartCollectibles = true;
		}
		if(myInputMode == InputMode.MODE_PLATFORMS) {
			if(Level >= 1 && Score>=40 || Level >= 4 && Score >= 30) {
				poacher.Appear();
			}
		}
		if(ScrollSpeed > GameConstants.NORMAL_H_SPEED) {
			poacher.Disappear();
		}
		if(playerCharacter.GetRideMode()) {
			poacher.Disappear();
		}
		if(rideMode == RideModeState.START) {
			poacher.Disappear();
		}
	}
	
	private void OnGUI() {
	}
	
	/// <summary>
	/// Projects the experience total during play as the score, scaled by the multiplier for its
	/// star band, plus expPool; a score between SCORE_STAR2 and SCORE_STAR3 gives Score ×
	/// SCORE_MULTIPLIER_1 + expPool. Below level 10, reaching RequiredExp sets
	/// GameAssistant.isEnoughExperience.
	/// </summary>
	private void CheckScore() {
		if(myState == State.NORMAL) {
			float newScore = Score;
			if(Score >= GameConstants.SCORE_STAR3) {
				newScore = Score * GameConstants.SCORE_MULTIPLIER_2;
			} else if(Score >= GameConstants.SCORE_STAR2) {
				newScore = Score * GameConstants.SCORE_MULTIPLIER_1;
			}
			
			newScore += expPool;
			runningScore = newScore;
			
			if(Level < 10) {
				if(newScore >= RequiredExp) {
					GameAssistant.isEnoughExperience = true;
				}
			}
		}
	}
	
	private void EscapeSpecial() {
		if(myState == State.ESCAPE_SPECIAL) {
			// Half the visible width in world units is orthographicSize times the aspect ratio:
			// size 5 on a 1920×1080 screen gives about 8.89.
			playerCharacter.CameraBoundsX = Camera.main.orthographicSize*Screen.width / Screen.height;
			if(poacher != null) {
				poacher.myState = Poacher.State.MAD;
			}
			// Scrolling stops for the ending. Until the player mounts, input still works and the
			// player drifts right at normal speed.
			ScrollSpeed = 0;
			playerCharacter.EscapeSpecial();
			if(playerCharacter.IsEscapeSequenceDone()) {
				SetupGameOverState(State.GAME_OVER);
			} else {
				if(!playerCharacter.GetRideMode()) {	// jump out start
					WaitForInput();
					playerCharacter.transform.Translate(Vector3.right * Time.deltaTime * GameConstants.NORMAL_H_SPEED);
				}
			}
		}
	}

	/// <summary>
	/// Writes the save object to PlayerPrefs, then starts the cloud save.
	/// </summary>
	public static void SaveGame() {
		GameSaveData.SaveToPlayerPref(myGameSaveData);
		SocialPlatform.SaveToCloud();
	}
	
	public static void IncrementScore() {
		Score++;
	}
	
	public static void IncrementScore(int addValue) {
		Score += addValue;
	}
	
	/// <summary>
	/// StartRideMode and EndRideMode only record the request, and the NORMAL branch of Update
	/// carries it out. With a shift, the camera travels between the level markers; without one, a
	/// start switches at once and an end first moves the player back to the marker.
	/// </summary>
	public static void StartRideMode(bool shift) {
		rideMode = RideModeState.START;
		if(shift) {
			shiftDirection = ShiftDirection.UP;
		} else {
			shiftDirection = ShiftDirection.NONE;
		}
	}
	
	public static void EndRideMode(bool shift) {
		rideMode = RideModeState.END;
		if(shift) {
			shiftDirection = ShiftDirection.DOWN;
		} else {
			shiftDirection = ShiftDirection.NONE;
		}
	}
	
	/// <summary>
	/// Shakes the camera through its animator, using intensity as the animation speed.
	/// </summary>
	public static void Earthquake(float intensity) {
		Animator a = Camera.main.GetComponent<Animator>();
		a.speed = intensity;
		a.SetTrigger(GameConstants.ANIM_STRING_SHAKE);
	}
	
	/// <summary>
	/// Parameters do not include "Bring Window HUD In", this is because HUD cannot receive Unity Event System Messages.
	/// Pass flag to markActive = false when calling from member class that is textually after windows that animate to window.
	/// </summary>
	/// <param name="markActive"></param>
	public void activateHUDCanvas(bool markActive = true) {
		// Only one canvas blocks raycasts at a time, so UI clicks reach either the HUD or the
		// windows.
		canvasHUD.GetComponent<CanvasGroup>().blocksRaycasts = true;
		canvasWindow.GetComponent<CanvasGroup>().blocksRaycasts = false;
		if(markActive) {
			activeCanvas = ActiveCanvas.HUD;
		}
	}
	
	/// <summary>
	/// Gives UI raycasts to the window canvas and takes them from the HUD; passing markActive as
	/// false leaves the remembered canvas unchanged for restoreActiveCanvas.
	/// </summary>
	public void activateWindowCanvas(bool markActive = true) {
		canvasHUD.GetComponent<CanvasGroup>().blocksRaycasts = false;
		canvasWindow.GetComponent<CanvasGroup>().blocksRaycasts = true;
		if(markActive) {
			activeCanvas = ActiveCanvas.WINDOW;
		}
	}
	
	/// <summary>
	/// Reapplies whichever canvas was last marked active.
	/// </summary>
	public void restoreActiveCanvas() {
		if(activeCanvas == ActiveCanvas.HUD) {
			activateHUDCanvas();
		} else {	// window
			activateWindowCanvas();
		}
	}

}
