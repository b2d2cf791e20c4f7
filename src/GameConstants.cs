/*
 * Holds shared values as public static fields, so any class reads them without a GameConstants
 * instance and Unity's Inspector does not show them. Most are strings for animation states, input
 * names, tags, object names and stored keys, and they must match their targets exactly, including
 * spaces and case. The rest are numeric tuning values, score and experience thresholds, and
 * achievement objects. None of the fields is readonly or const, so an assignment anywhere changes
 * the value for every reader.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Game constants.
/// </summary>
public class GameConstants : MonoBehaviour {
	// Animation String
	public static string ANIM_STRING_SHAKE = "SHAKE";
	/// <summary>
	/// FULL also serves as ANIM_STRING_REWARDSTAR_FULL; names that share a value are
	/// interchangeable wherever the string alone is compared.
	/// </summary>
	public static string ANIM_STRING_GO_PARTIAL = "GO PARTIAL";
	public static string ANIM_STRING_PARTIAL = "PARTIAL";
	public static string ANIM_STRING_FULL = "FULL";

    /// <summary>
    /// Map names pair each level and boss with a short scene-style identifier.
    /// </summary>
    public static string NAME_MAP_FOREST_EDGE = "level1";
    public static string NAME_MAP_WHITE_BEACH = "level2";
    public static string NAME_MAP_RAZOR_WINGS = "boss1";
    public static string NAME_MAP_PINCER = "boss2";
	// Animation - Tree
	public static string ANIM_STRING_APPEAR = "APPEAR";
	public static string ANIM_STRING_INVISIBLE = "INVISIBLE";
	
	// Animations - Player
	public static string ANIM_STRING_PLAYER_IDLE = "IDLE";
	public static string ANIM_STRING_PLAYER_BLOW = "BLOW";
	public static string ANIM_STRING_PLAYER_INVISIBLE = "INVISIBLE";
	public static string ANIM_STRING_PLAYER_ALERTED = "ALERTED";
	public static string ANIM_STRING_PLAYER_READY_JUMP = "READY JUMP";
	public static string ANIM_STRING_PLAYER_JUMP = "JUMP";
	public static string ANIM_STRING_PLAYER_HIGH_JUMP = "HIGH JUMP";
	public static string ANIM_STRING_PLAYER_FALL = "FALL";
	public static string ANIM_STRING_PLAYER_GLIDE = "GLIDE";
	public static string ANIM_STRING_PLAYER_READY_KICK = "READY KICK";
	public static string ANIM_STRING_PLAYER_KICK = "KICK";
	public static string ANIM_STRING_PLAYER_DIE_START = "DIE START";
	public static string ANIM_STRING_PLAYER_DIE = "DIE";
	public static string ANIM_STRING_PLAYER_RIDE_IDLE = "RIDE IDLE";
	/// <summary>
	/// Unlike the surrounding entries, this name is prefixed INT, not STRING.
	/// </summary>
	public static string ANIM_INT_PLAYER_RIDE_DIRECTION = "RIDE DIRECTION";
	public static string ANIM_STRING_PLAYER_RIDE_BLOW = "RIDE BLOW";
	public static string ANIM_STRING_PLAYER_EFFECT_SHIELD = "SHIELD";
	/// <summary>
	/// Same value as ANIM_STRING_PLAYER_INVISIBLE; the two names differ only by group.
	/// </summary>
	public static string ANIM_STRING_PLAYER_EFFECT_INVISIBLE = "INVISIBLE";
	
	// Animation - Bush
	public static string ANIM_STRING_RUSTLE = "RUSTLE";
	
	// Animation - Single GameObject
	public static string ANIM_STRING_IDLE = "IDLE";
	/// <summary>
	/// PROPEL UP is grouped here but carries a player prefix.
	/// </summary>
	public static string ANIM_STRING_DISAPPEAR = "DISAPPEAR";
	public static string ANIM_STRING_PLAYER_PROPEL_UP = "PROPEL UP";
	
	// Button Animations
	public static string ANIM_STRING_BUTTON_IDLE = "IDLE";
	/// <summary>
	/// Button states share IDLE with several other groups; only the spelling is compared.
	/// </summary>
	public static string ANIM_STRING_BUTTON_LOCKED = "LOCKED";
	public static string ANIM_STRING_BUTTON_PRESSED = "PRESSED";
	public static string ANIM_STRING_BUTTON_RELEASE = "RELEASED";
	
	// UI Overlay
	public static string ANIM_STRING_BUTTON_BOUNCE = "BOUNCE";
	/// <summary>
	/// GLOW and GLOW END are distinct strings, so the end state needs its own name.
	/// </summary>
	public static string ANIM_STRING_BUTTON_GLOW = "GLOW";
	public static string ANIM_STRING_BUTTON_GLOW_END = "GLOW END";
	
	public static string ANIM_STRING_UIOVERLAY_IDLE = "IDLE";
	public static string ANIM_STRING_UIOVERLAY_FADEOUT = "FADEOUT";
	public static string ANIM_STRING_UIOVERLAY_INVISIBLE = "INVISIBLE";
	public static string ANIM_STRING_UIOVERLAY_WITH_HINT = "WITH HINT";
    /// <summary>
    /// SWIPE RIGHT is the only overlay entry with no counterpart in other groups.
    /// </summary>
    public static string ANIM_STRING_UIOVERLAY_SWIPE_RIGHT = "SWIPE RIGHT";
	
	// HighScore text in results screen
	public static string ANIM_STRING_HIGHSCORETEXT_IDLE = "IDLE";
	public static string ANIM_STRING_HIGHSCORETEXT_HIGHLIGHT = "HIGHLIGHT";
	
	// Stars for progression score
	public static string ANIM_STRING_REWARDSTAR_EMPTY = "EMPTY";
	/// <summary>
	/// Star entries run EMPTY, ENTRY, FULL; FULL repeats the value of ANIM_STRING_FULL.
	/// </summary>
	public static string ANIM_STRING_REWARDSTAR_ENTRY = "ENTRY";
	public static string ANIM_STRING_REWARDSTAR_FULL = "FULL";
	
	// Screen Tint Animations
	public static string ANIM_STRING_SCREENTINT_INVISIBLE = "INVISIBLE";
	/// <summary>
	/// Fade entries exist in both directions for black and white, plus solid WHITE and BLACK
	/// covers.
	/// </summary>
	public static string ANIM_STRING_SCREENTINT_FLASH_ONCE = "FLASH ONCE";
	public static string ANIM_STRING_SCREENTINT_FADE_OUT_BLACK = "FADE OUT BLACK";
	public static string ANIM_STRING_SCREENTINT_FADE_IN_BLACK = "FADE IN BLACK";
	public static string ANIM_STRING_SCREENTINT_FADE_IN_WHITE = "FADE IN WHITE";
	public static string ANIM_STRING_SCREENTINT_FADE_OUT_WHITE = "FADE OUT WHITE";
	public static string ANIM_STRING_SCREENTINT_COVER_SCREEN_WHITE = "WHITE";
	public static string ANIM_STRING_SCREENTINT_COVER_SCREEN_BLACK = "BLACK";
	
	// Animations Poacher
	public static string ANIM_STRING_POACHER_RUN = "RUN";
	/// <summary>
	/// READY CATCH and CATCH are separate strings, as are CATCH and CATCH END below.
	/// </summary>
	public static string ANIM_STRING_POACHER_READY_CATCH = "READY CATCH";
	public static string ANIM_STRING_POACHER_CATCH = "CATCH";
	public static string ANIM_STRING_POACHER_FAIL = "FAIL";
	public static string ANIM_STRING_POACHER_SUCCESS = "SUCCESS";
	public static string ANIM_STRING_POACHER_MAD = "MAD";
	
	/// <summary>
	/// Distinct from CATCH, so both states need to exist under these exact names.
	/// </summary>
	public static string ANIM_STRING_POACHER_CATCH_END = "CATCH END";
	
	// Animations Poacher 2
	public static string ANIM_STRING_POACHER2_IDLE = "IDLE";
	/// <summary>
	/// Second poacher set reuses FAIL and SUCCESS spelled the same as the first set.
	/// </summary>
	public static string ANIM_STRING_POACHER2_CAPTURE = "CAPTURE";
	public static string ANIM_STRING_POACHER2_FAIL = "FAIL";
	public static string ANIM_STRING_POACHER2_SUCCESS = "SUCCESS";
	public static string ANIM_STRING_POACHER2_APPEAR = "APPEAR";
	public static string ANIM_STRING_POACHER2_INVISIBLE = "INVISIBLE";
	
	/// <summary>
	/// Differs from CAPTURE only by the END suffix.
	/// </summary>
	public static string ANIM_STRING_POACHER2_CAPTURE_END = "CAPTURE END";
	
	// Collectible Animations
	public static string ANIM_STRING_COLLECTIBLE_IDLE = "IDLE";
	/// <summary>
	/// SPIN and DISSIPATE appear only in this group.
	/// </summary>
	public static string ANIM_STRING_COLLECTIBLE_DISSIPATE = "DISSIPATE";
	public static string ANIM_STRING_COLLECTIBLE_INVISIBLE = "INVISIBLE";
	public static string ANIM_STRING_COLLECTIBLE_SPIN = "SPIN";
	
	// Animations Shield
	public static string ANIM_STRING_SHIELD_IDLE = "SHIELD";
	/// <summary>
	/// The idle shield state is spelled SHIELD, not IDLE.
	/// </summary>
	public static string ANIM_STRING_SHIELD_DAMAGE = "DAMAGE";
	public static string ANIM_STRING_SHIELD_DISAPPEAR = "DISAPPEAR";
	public static string ANIM_STRING_SHIELD_FADE = "FADE";
	public static string ANIM_STRING_SHIELD_INVISIBLE = "INVISIBLE";
	
	// Animations PowDash
	public static string ANIM_STRING_POWDASH_INVISIBLE = "INVISIBLE";
	/// <summary>
	/// Only two dash states are named.
	/// </summary>
	public static string ANIM_STRING_POWDASH_IDLE = "IDLE";
	
	// LevelUpUI animations
	public static string ANIM_STRING_UI_LEVELUP_IDLE = "IDLE";
	/// <summary>
	/// Level-up states follow the same APPEAR, IDLE, DISAPPEAR, INVISIBLE pattern as the windows
	/// below.
	/// </summary>
	public static string ANIM_STRING_UI_LEVELUP_APPEAR = "APPEAR";
	public static string ANIM_STRING_UI_LEVELUP_DISAPPEAR = "DISAPPEAR";
	public static string ANIM_STRING_UI_LEVELUP_INVISIBLE = "INVISIBLE";
	
	// Window animations
	public static string ANIM_STRING_WINDOW_NOTIFICATION_INVISIBLE = "INVISIBLE";
	/// <summary>
	/// Notification windows and quest notifications use identical state strings.
	/// </summary>
	public static string ANIM_STRING_WINDOW_NOTIFICATION_APPEAR = "APPEAR";
	public static string ANIM_STRING_WINDOW_NOTIFICATION_IDLE = "IDLE";
	public static string ANIM_STRING_WINDOW_NOTIFICATION_DISAPPEAR = "DISAPPEAR";
	
	/// <summary>
	/// The visual cue has no DISAPPEAR entry.
	/// </summary>
	public static string ANIM_STRING_VISUAL_CUE_INVISIBLE = "INVISIBLE";
	public static string ANIM_STRING_VISUAL_CUE_APPEAR = "APPEAR";
	public static string ANIM_STRING_VISUAL_CUE_IDLE = "IDLE";
	
	// Quest Notificiation animations
	public static string ANIM_STRING_QUEST_NOTIFICATION_INVISIBLE = "INVISIBLE";
	/// <summary>
	/// BOUNCE here equals ANIM_STRING_BUTTON_BOUNCE.
	/// </summary>
	public static string ANIM_STRING_QUEST_NOTIFICATION_APPEAR = "APPEAR";
	public static string ANIM_STRING_QUEST_NOTIFICATION_IDLE = "IDLE";
	public static string ANIM_STRING_QUEST_NOTIFICATION_DISAPPEAR = "DISAPPEAR";
	public static string ANIM_STRING_QUEST_NOTIFICATION_BOUNCE = "BOUNCE";
	
	/// <summary>
	/// These two values have no spaces, unlike the other multiword entries.
	/// </summary>
	public static string ANIM_STRING_QUEST_DESC_DISAPPEAR = "QUESTDESCDISAPPEAR";
	public static string ANIM_STRING_QUEST_DESC_APPEAR = "QUESTDESCAPPEAR";
	//BUTTONS
	public static string BUTTON_JUMP = "Jump";
	/// <summary>
	/// Jump, Submit and Cancel, like Horizontal and Vertical, match Unity's default input manager
	/// names; Spitoon, Shield and PowerDash are not among those defaults.
	/// </summary>
	public static string BUTTON_CONFIRM = "Submit";
	public static string BUTTON_CANCEL = "Cancel";
	public static string BUTTON_SPITOON = "Spitoon";
	public static string BUTTON_SHIELD = "Shield";
	public static string BUTTON_POWER_DASH = "PowerDash";
	
	//Game Pad analogue sticks
	public static string STICK_X = "Horizontal";
	/// <summary>
	/// Horizontal and Vertical are the default analogue axis names.
	/// </summary>
	public static string STICK_Y = "Vertical";
	
	//TAG IDENTIFIERS
	public static string TAG_KILLS_PLAYER = "KillsPlayer";
	/// <summary>
	/// Tag strings must exist in the project's tag list to be assigned to objects.
	/// </summary>
	public static string TAG_CAPTURES_PLAYER = "CapturesPlayer";
	public static string TAG_HOLDS_PLAYER = "HoldsPlayer";
	public static string TAG_JUMP_PLATFORM = "JumpPlatform";
	public static string TAG_JUMP_PLATFORM_SPECIAL = "JumpPlatformSpecial";
	public static string TAG_GAME_BOUNDS = "GameBounds";
	public static string TAG_TREE_BUSH = "TreeBush";
	public static string TAG_TREE_LEAVES = "TreeLeaves";
	public static string TAG_PLAYER = "Player";
	public static string TAG_COLLECTIBLE = "CollectibleCurrency";
	public static string TAG_OBSTACLE_AREA = "ObstacleArea";
	public static string TAG_BOSS = "Boss";
	public static string TAG_BOSS_MELEE = "BossMelee";
	public static string TAG_PLAYER_BULLET = "PlayerBullet";
	public static string TAG_PLAYER_RIDE = "PlayerRide";
	public static string TAG_RIDE_AREA = "RideArea";
	public static string TAG_SPAWN_MARKER = "SpawnMarker";
	public static string TAG_GROUND_MARKER = "GroundMarker";
	/// <summary>
	/// Untagged is the tag Unity gives every new object by default.
	/// </summary>
	public static string TAG_UNTAGGED = "Untagged";
	
	// NAME IDENTIFIERS
	public static string NAME_TREE_SPECIAL = "Tree-Special";
	/// <summary>
	/// Object names are compared as written, so a renamed object no longer matches its constant.
	/// </summary>
	public static string NAME_BLACK_FEATHERBLADE = "BossBirdProjectile1";
	public static string NAME_WHITE_FEATHERBLADE = "BossBirdProjectile2";
	public static string NAME_WHIRLPOOL = "ProjectileWhirlpool";
	/// <summary>
	/// The two canvas names are distinct, one for the heads-up display and one for windows.
	/// </summary>
	public static string NAME_CANVAS_HUD = "hud_canvas";
	public static string NAME_CANVAS_WINDOW = "window_canvas";
	
	//HUD and TEXT IDENTIFIERS
	public static string RIDE_TUTORIAL = "RIDETUTORIAL";
	/// <summary>
	/// Every key in this group is a distinct string, so no two collide.
	/// </summary>
	public static string GAMEDATA_SAVE = "GAMESAVE";
	public static string QUESTDATA_SAVE = "QUESTSAVE";
	public static string FIRST_RUN = "FIRSTRUN";
	public static string RELEASE_FIRST_RUN = "RELEASEFIRSTRUN";
	public static string DATETIME_LASTLAUNCHED = "DATETIMELASTLAUNCHED";
    /// <summary>
    /// BETA_PLAYER and BETA_PLAYER_REWARD keep underscores; most other keys here run words
    /// together.
    /// </summary>
    public static string BETA_PLAYER = "BETA_PLAYER";
	public static string BETA_PLAYER_REWARD = "BETA_PLAYER_REWARD";
	public static string NO_ADS = "NO_ADS";
	public static string FB_SHARE = "FBSHARE";
    public static string QUEST_RATING = "QUESTRATING";
	public static string QUEST_VER = "QUESTVER";
	
	//Options
	public static string OPTIONS_AUDIO = "OPTIONSAUDIO";
	/// <summary>
	/// The two option keys differ only in their suffix.
	/// </summary>
	public static string OPTIONS_VISUAL = "OPTIONSVISUAL";
	
	// Misc
	public static string INT_MAPINDEX = "MAPINDEX";
	
	// Quest data constants
	public static string QUEST_BEAT_RAZORWINGS = "BEATRAZORWINGS";
	/// <summary>
	/// Both quest keys are distinct from every stored key above.
	/// </summary>
	public static string QUEST_BEAT_PINCER = "BEATPINCER";

	/// <summary>
	/// A plain file name with no extension.
	/// </summary>
	public static string CLOUD_FILENAME = "TME_save";
	
	// Result score constants
	public static long SCORE_STAR1 = 1;
    /// <summary>
    /// Score thresholds ascend: 1, 50, 150, held as long.
    /// </summary>
    public static long SCORE_STAR2 = 50;
    public static long SCORE_STAR3 = 150;
    /// <summary>
    /// HP thresholds descend from 1.0 through 0.5 to 0.0, the reverse order of the score
    /// thresholds.
    /// </summary>
    public static float HP_STAR1 = 1.0f;
    public static float HP_STAR2 = 0.5f;
    public static float HP_STAR3 = 0.0f;

    // Player constants
    public static int PLAYER_MAX_LIFE = 5;

    // Horizontal speed of player.
    public static float NORMAL_H_SPEED = 4.5f;
    /// <summary>
    /// Vertical speed 7.0 exceeds the normal horizontal 4.5; MAX_H_SPEED 10 is over twice the
    /// normal horizontal value.
    /// </summary>
    public static float NORMAL_V_SPEED = 7.0f;
    public static float MAX_H_SPEED = 10f;
    // Distance between trees.
    public static float MIN_TREE_DISTANCE = 3.85f;
    /// <summary>
    /// Tree spacing spans 3.85 to 7.83, a range of 3.98.
    /// </summary>
    public static float MAX_TREE_DISTANCE = 7.83f;
    public static float NORMAL_TREE_DISTANCE = 3.8f;
    /// <summary>
    /// An int, unlike the float timing values around it.
    /// </summary>
    public static int OFFERWALL_TIMER_TRESHOLD = 300;
    /// <summary>
    /// A multiplier of 1 leaves any product unchanged: 400 times 1 is 400.
    /// </summary>
    public static float EXP_MULTIPLIER = 1f;
    public static long EXP_REQ = 400;
	/// <summary>
	/// Tutorial requirements rise by 50 each, from 150 to 350, ending 50 below EXP_REQ of 400.
	/// </summary>
	public static long EXP_REQ_TUTORIAL_1 = 150;
	public static long EXP_REQ_TUTORIAL_2 = 200;
	public static long EXP_REQ_TUTORIAL_3 = 250;
	public static long EXP_REQ_TUTORIAL_4 = 300;
	public static long EXP_REQ_TUTORIAL_5 = 350;
	/// <summary>
	/// An int cap, while the experience values are long.
	/// </summary>
	public static int MAX_LEVEL = 25;
    /// <summary>
    /// The lower-case name is kept as written; references must use it exactly.
    /// </summary>
    public static float deltaScroll = 0.0032f;
    /// <summary>
    /// Worked example: 100 times 1.5 is 150, and 100 times 2.0 is 200.
    /// </summary>
    public static float SCORE_MULTIPLIER_1 = 1.5f;
    public static float SCORE_MULTIPLIER_2 = 2.0f;

    // Collectible Constants
    public static float MIN_TIME_BEFORE_COLLECTIBLE = 3f;
    /// <summary>
    /// Bounds a range from 3 to 6; the minimum must stay below the maximum for the range to be
    /// non-empty.
    /// </summary>
    public static float MAX_TIME_BEFORE_COLLECTIBLE = 6f;

    /// <summary>
    /// Coins and gems are ints, 3000 and 30.
    /// </summary>
    public static int BETA_REWARD_COINS = 3000;
    public static int BETA_REWARD_GEMS = 30;
    /// <summary>
    /// The top margin of 2.3 is larger than the bottom margin of 1.5.
    /// </summary>
    public static float COLLECTIBLE_DISTANCE_FROM_TOP = 2.3f;
	public static float COLLECTIBLE_DISTANCE_FROM_BOTTOM = 1.5f;
	
	// Static constants
	// Data file index
	public static int GameDataIndex = 1;
	/// <summary>
	/// Indexes 1 and 2 are distinct, so the two data files stay apart.
	/// </summary>
	public static int QuestDataIndex = 2;
	
    // leaderboard constants
    public static List<string> LEADERBOARD_IDS = new List<string>() { "YOUR_LEADERBOARD_ID_1", "YOUR_LEADERBOARD_ID_2",
        "YOUR_LEADERBOARD_ID_3", "YOUR_LEADERBOARD_ID_4" };
	/// <summary>
	/// Link strings for the shared feed, each a separate platform or page.
	/// </summary>
	public static string STR_FACEBOOKFEED_IOSLINK = "https://apps.example/ios/game";
	public static string STR_FACEBOOKFEED_PLAYLINK = "https://apps.example/android/game";
	public static string STR_FACEBOOKFEED_PICTURE = "https://cdn.example/images/fb_icon_star_";
	public static string STR_ZALVAVO_FACEBOOKPAGE = "https://social.example/pages/game-studio";

    /// <summary>
    /// A single string kept apart from the four-entry LEADERBOARD_IDS list above.
    /// </summary>
    public static string TEST_LEADERBOARDID = "YOUR_TEST_LEADERBOARD_ID";
    /// <summary>
    /// Each achievement object is built once, when the static fields are first initialised, and
    /// every read returns that same instance.
    /// </summary>
    public static GameAchievement ACHIEVEMENT_WELCOME_TO_THE_JUNGLE = new GameAchievement("YOUR_ACHIEVEMENT_ID_1", 1);
    public static GameAchievement ACHIEVEMENT_RAZOR_WINGS = new GameAchievement("YOUR_ACHIEVEMENT_ID_2", 1);
    public static GameAchievement ACHIEVEMENT_WHITE_BEACH_ESCAPADE = new GameAchievement("YOUR_ACHIEVEMENT_ID_3", 1);
    public static GameAchievement ACHIEVEMENT_CLAW_DADDY = new GameAchievement("YOUR_ACHIEVEMENT_ID_4", 1);
    /// <summary>
    /// Built with 9 as its second argument where the others use 1.
    /// </summary>
    public static GameAchievement ACHIEVEMENT_ALL_GEARED = new GameAchievement("YOUR_ACHIEVEMENT_ID_5", 9);

	// Pagepack items
	public static string SHOP_XML_PATH = "https://files.example/shop.xml";
	
	// Obstacle name references
	public static string EAGLE_OBSTACLE = "ObsEagle";

    public static string STORE_VERSION = "1.0";
	
	private void Start() {
	}
	
	private void Update() {
	}
	
	public static float RoundToNearestPixel( float unityUnits, Camera viewingCamera )  {
		return unityUnits;
	}
}
