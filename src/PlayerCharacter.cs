/*
 * Runs a player character as a state machine. Public action methods such as Jump, Kick, Glide,
 * Dive, Ride and PowerUpActivate mostly just set myState and bump counters. FixedUpdate then
 * advances that state, usually waiting for the matching animator tag before it applies impulses,
 * velocity and gravity scale once. The body's horizontal velocity is never set here; instead each
 * step copies horizontalSpeed into GameManager.ScrollSpeed. Trigger callbacks turn contact with
 * tagged objects into landings, score, shield hits, capture or death, and Update times out
 * invincibility and active power-ups. InitializePowerUps fills the static powerUp table from saved
 * skill levels.
 */
using UnityEngine;

public class PlayerCharacter : MonoBehaviour {

	public enum ShieldLevel { LEVEL1, LEVEL2, LEVEL3, LEVEL4, LEVEL5 };
	public enum PowerDashLevel { LEVEL1, LEVEL2, LEVEL3, LEVEL4, LEVEL5 };
	/// <summary>
	/// Most actions come in pairs: a _START state waits for its animation tag and applies its
	/// physics once, then hands over to a _TRAVEL state that runs until an action method, trigger
	/// or timer replaces myState.
	/// </summary>
	public enum State { IDLE, ALERT, JUMP_START, PROPEL_UP_START, JUMP_TRAVEL, KICK_START, KICK_TRAVEL, GLIDE_START, DIVE_START, DIVE_TRAVEL, GLIDE, FALL, TAKE_DAMAGE, GAMEOVER, PROPEL_UP_TRAVEL, DIE, INVISIBLE, POWERDASH_START, POWERDASH_TRAVEL, POWERDASH_END, BLOW, BLOW_DONE, HOLD, ESCAPE_SPECIAL_START, ESCAPE_SPECIAL_TRAVEL, RIDE_IDLE };
	/// <summary>
	/// The numeric values of SHIELD, DASH and SPITOON double as indices into the powerUp table,
	/// which is sized and also indexed by SkillTable.SKILL_ID, so reordering this enum changes
	/// which table row each power reads.
	/// </summary>
	public enum PowerUp { SHIELD, DASH, SPITOON, NONE, MAGNET };

	/// <summary>
	/// Seconds of invincibility after a power dash ends; Update only uses it when no halo object
	/// exists, as with InvincibilityOn(false).
	/// </summary>
	const float powDashInvincibilityTime = 2f;


	
	
	/// <summary>
	/// One row of skill stats, filled by InitializePowerUps from SkillTable for the skill's saved
	/// level.
	/// </summary>
	public struct PowerUps
	{
		public int level;
		public int maxLevel;
		public float duration;
		public int endurance;
		public int strength;
		public int cooldown;
		public int coinCost;
	}

	public GameObject prefabSonicBoom;
	public Animator powerUpEffect;
	public ShieldPowerUp Shield;
	public DashPowerUp powDash;

	public GameObject haloPrefab;
	public Transform haloMarker;
	/// <summary>
	/// Set only when invincibility is turned on with a halo; whether it exists decides which end
	/// condition Update applies.
	/// </summary>
	Halo myHalo;
	

	public PlayerRide myRide { get; set; }
	Rigidbody2D myRigidBody;
	public Transform originalParent { get; set; }
	
	/*Character Prefabs*/
	public GameObject bulletPrefab;
	public Transform bulletMarker;
	GameObject groundMarker;

	float glideStart;
	float glideTimer;
	
	float kickStart;
	
	Animator myAnim;
	AnimatorStateInfo myAnimState;

	public bool RecentlyRevived { get; set; }
	bool highJump;
	
	float NORMAL_H_SPEED = GameConstants.NORMAL_H_SPEED;
	float NORMAL_V_SPEED = GameConstants.NORMAL_V_SPEED;
	float MAX_H_SPEED = GameConstants.MAX_H_SPEED;
	public GameObject CurrentPlatform { get; set; }

	/// <summary>
	/// Defaults until InitializePowerUps overwrites both from the glide and dash rows of the skill
	/// table.
	/// </summary>
	public static float glideDuration = .5f;
	public static float kickDuration = .5f;
	
	Vector2 saveVelocity;
	
	/// <summary>
	/// Transform of the object that caught the character; the HOLD state snaps to its position
	/// once.
	/// </summary>
	Transform capturer;

	bool invincible = false;
	/// <summary>
	/// Only POWERDASH_END stamps this, so the two-second timeout in Update measures from the end of
	/// a power dash.
	/// </summary>
	float invincibilityTimer = 0f;

	/// <summary>
	/// GameTimer value when the active power started; the shield restarts it in BLOW_DONE so its
	/// duration counts from the end of the blow animation.
	/// </summary>
	float powerTimer;
	/// <summary>
	/// These three are filled together by StatsValue through out parameters in PowerUpActivate and
	/// zeroed when Update ends the power.
	/// </summary>
	public float powerDuration;
	public float powerEndurance;
	public float powerStrength;

	public int life { get; set; }
	public int OffensivePower { get; set; }
	public int BulletPower { get; set; }
	
	Transform myTransform;
	
	GameManager.InputMode myInputMode;
	
	/// <summary>
	/// Shared by every instance; rows for ids that InitializePowerUps does not handle keep their
	/// default zero values.
	/// </summary>
	public static PowerUps[] powerUp = new PowerUps[(int)SkillTable.SKILL_ID.COUNT];
	
	public bool questIsUsedHeart = false;


	/// <summary>
	/// Turned off during scripted moves (blow, power dash, damage, ride jump, eject) and turned
	/// back on when each one finishes.
	/// </summary>
	public bool ListeningToInput { get; set; }

	/// <summary>
	/// Records whether the last platform reached had an active tree spike; Jump and Kick reset
	/// FlyPastTreeSpikeCount only while it is set.
	/// </summary>
	public static bool platformWithSpike { get; set; }

	bool onPlatform = false;

	public PowerUp ActivePower { get; set; }
	public float horizontalSpeed { get; set; }
	public State myState { get; set; }

	/// <summary>
	/// Gate for a normal jump: opened by reaching a platform, the ground marker or the game bounds,
	/// and closed by Jump, Kick and leaving a platform.
	/// </summary>
	public bool clearForJump { get; set; }

	CollectibleCurrency collectibleCurrency;

	/// <summary>
	/// Raised by Update when a power runs out; nothing in this class lowers them again.
	/// </summary>
	public bool startShieldCooldown { get; set; }
	public bool startDashCooldown { get; set; }
	public bool startSpitoonCooldown { get; set; }
	public static int JumpSpecialCount { get; set; }
	public static int JumpCount { get; set; }
	public static int DashCount { get; set; }
	/// <summary>
	/// Incremented only by Kick and reset by every other action, so it counts kicks made in a row.
	/// </summary>
	public static int DashConsecCount { get; set; }
	public static int LiftCount { get; set; }
	public static int DiveCount { get; set; }
	public static int GlideCount { get; set; }
	public static int FlyPastTreeCount { get; set; }
	public static int FlyPastTreeSpikeCount { get; set; }
	public static int ReachTreeSpikeCount { get; set; }
	public static int ReachTreeCountNoCollectible { get; set; }
	public static bool PowDashActive { get; set; }
	public static bool PowDashOnSpike { get; set; }
	public static bool PowShieldOnHold { get; set; }
	public static int PowShieldDamageCount { get; set; }
	public float CameraBoundsX { get; set; }

	/// <summary>
	/// Once set, FixedUpdate and Update stop writing ScrollSpeed, and only Start clears it.
	/// </summary>
	public bool EscapeSequenceInitiated { get; private set; }

	//Quests related.
	public static bool shieldPowerNotUsed = false;
	public static bool shielddamageEagle = false;
	public static bool activePowDash = false;
	public static int questpowDashKillEagle = 0;
	public static float shieldUpTime = 0f;
	public static float glideTime = 0f;
	public static int shieldDmgConsec = 0;
	float initShieldPowEndurance = 0f;
	float finalShieldPowEndurance = 0f; 

	public static float scrollSpeedModifier;


	bool rideMode = false;
	bool EscapeSequenceDone = false;

	string currentAnimation;

	/// <summary>
	/// World-space bottom-left corner of the main camera view, computed once; Update treats falling
	/// below its y as leaving the screen.
	/// </summary>
	Vector3 floor;
	float escapeTimer = 0f;

	public void SetInputMode(GameManager.InputMode m) {
		myInputMode = m;
	}

	// Use this for initialization
	void Start () {

		originalParent = transform.parent;

		ActivePower = PowerUp.NONE;
		horizontalSpeed = NORMAL_H_SPEED;

		myState = State.IDLE;
		myRigidBody = gameObject.GetComponent<Rigidbody2D> ();
		groundMarker = GameObject.FindGameObjectWithTag ("GroundMarker");
		myAnim = gameObject.GetComponent<Animator> ();
		ListeningToInput = true;
		
		// Statics outlive any single character, so each new character zeroes the shared counters
		// and quest flags before play.
		JumpCount = 0;
		JumpSpecialCount = 0;
		DashCount = 0;
		DashConsecCount = 0;
		LiftCount = 0;
		DiveCount = 0;
		GlideCount = 0;
		FlyPastTreeCount = 0;
		FlyPastTreeSpikeCount = 0;
		ReachTreeSpikeCount = 0;
		ReachTreeCountNoCollectible = 0;
		PowDashOnSpike = false;
		PowShieldOnHold = false;
		PowShieldDamageCount = 0;
		EscapeSequenceInitiated = false;
		EscapeSequenceDone = false;
		CameraBoundsX = 0f;
		platformWithSpike = false;
		onPlatform = false;
		
		initShieldPowEndurance = 0f; 
		finalShieldPowEndurance =0f;
		shieldPowerNotUsed = false;
		shielddamageEagle = false;
		activePowDash = false;
		questpowDashKillEagle = 0;
		shieldUpTime = 0f;
		glideTime = 0f;
		shieldDmgConsec = 0;

		Camera c = Camera.main;
		floor = c.ViewportToWorldPoint (new Vector3(0f, 0f, c.nearClipPlane));
		myTransform = transform;
		scrollSpeedModifier = 1f;

	}

	/// <summary>
	/// When set during a pause, the next paused physics step starts the jump animation so the
	/// revived character is shown mid-jump.
	/// </summary>
	public bool reviveState { get; set; }

	void FixedUpdate () {

		// Read before the pause check because the revive branch below tests its tag.
		myAnimState = myAnim.GetCurrentAnimatorStateInfo(0);

		if(GameManager.Paused) {

			if(reviveState) {
				reviveState = false;

				if(!myAnimState.IsTag(GameConstants.ANIM_STRING_PLAYER_JUMP)) {
					ChangeAnimation(GameConstants.ANIM_STRING_PLAYER_JUMP);
				}
			}
			
			// Sleeping the body stops the physics simulation during a pause. The velocity is
			// stored so the resume branch below can restore it. It is saved before Sleep, and only
			// on the pause's first step, while the body is still awake; a dead character's is not
			// kept, as a revive during the pause places it anew.
			if(!myRigidBody.IsSleeping() && myState != State.GAMEOVER) {
				saveVelocity = myRigidBody.velocity;
			}
			myRigidBody.Sleep();

			return;
		} else {
			// Resuming only restores the velocity if the body was put to sleep. A body woken by
			// other means keeps whatever velocity it has. The saved velocity is spent here, so a
			// later sleep can't bring it back.
			if(myRigidBody.IsSleeping()) {
				myRigidBody.WakeUp();
				myRigidBody.velocity = saveVelocity;
				saveVelocity = Vector2.zero;
			}
		}

		switch(myState) {
		// A RIDE_BLOW tag from the spitoon is allowed to finish instead of being forced back to
		// ride idle.
		case State.RIDE_IDLE:
			myAnim.SetInteger(GameConstants.ANIM_INT_PLAYER_RIDE_DIRECTION, myRide.rideDirection);
			if(!myAnimState.IsTag(GameConstants.ANIM_STRING_PLAYER_RIDE_IDLE) && !myAnimState.IsTag(GameConstants.ANIM_STRING_PLAYER_RIDE_BLOW)) {
				ChangeAnimation(GameConstants.ANIM_STRING_PLAYER_RIDE_IDLE);
			}
			break;
		case State.ALERT:
			// The animator itself moves from the alerted clip to the ready-jump clip; the state
			// machine only follows it into JUMP_START.
			if(myAnimState.IsTag(GameConstants.ANIM_STRING_PLAYER_READY_JUMP)) {	
				myState = State.JUMP_START;
			} else if(!myAnimState.IsTag(GameConstants.ANIM_STRING_PLAYER_ALERTED)) {
				ChangeAnimation(GameConstants.ANIM_STRING_PLAYER_ALERTED);
			}
			break;
		// Runs for a single step, since it leaves DIE at once. With life 2, input stops and
		// TAKE_DAMAGE later spends one life; with life 1, life is set to 0 and the game ends.
		case State.DIE:
			ChangeAnimation(GameConstants.ANIM_STRING_PLAYER_DIE_START);
			horizontalSpeed = 0f;
			myRigidBody.gravityScale = 1f;
			myRigidBody.velocity = Vector2.zero;
			myRigidBody.AddForce(Vector2.up * NORMAL_V_SPEED, ForceMode2D.Impulse);
			if(life > 1) {
				ListeningToInput = false;
				myState = State.TAKE_DAMAGE;
			}
			else {
				life = 0;
				myState = State.GAMEOVER;
			}
			SoundManager.PlaySfx(SoundManager.SfxIndex.STING);
			break;
		case State.INVISIBLE:
			horizontalSpeed = 0f;
			myRigidBody.gravityScale = 0f;
			myRigidBody.velocity = Vector2.zero;
			myState = State.GAMEOVER;
			ChangeAnimation(GameConstants.ANIM_STRING_PLAYER_INVISIBLE);
			SoundManager.PlaySfx(SoundManager.SfxIndex.STING);
			break;
		case State.TAKE_DAMAGE:
			// Waits for the die animation, then restores the collider, spends a life and forces a
			// jump. Jump moves the state to JUMP_START, so this runs once per hit.
			if(myAnimState.IsTag(GameConstants.ANIM_STRING_PLAYER_DIE)) {
				
				EnableCollider();
				
				questIsUsedHeart = true;
				
				life--;
				clearForJump = true; //Like a magic.
				Jump(false);
				ListeningToInput = true;
				
			}
			break;
		case State.GAMEOVER:
			break;
		case State.IDLE:
			if(!myAnimState.IsTag(GameConstants.ANIM_STRING_PLAYER_IDLE)) {
				ChangeAnimation(GameConstants.ANIM_STRING_PLAYER_IDLE);
			}
			else {
				// Movement is stopped only after the idle animation is playing, so the body keeps
				// moving during the transition.
				horizontalSpeed = 0f;
				myRigidBody.gravityScale = 0f;
				myRigidBody.velocity = Vector2.zero;
			}
			break;
		case State.PROPEL_UP_START:
			if(!myAnimState.IsTag(GameConstants.ANIM_STRING_PLAYER_PROPEL_UP)) {
				ChangeAnimation(GameConstants.ANIM_STRING_PLAYER_PROPEL_UP);
			}
			else {
				// The upward impulse is 1.5 times a normal jump, with gravity off for this step;
				// PROPEL_UP_TRAVEL then brings gravity back at 1.2.
				horizontalSpeed = NORMAL_H_SPEED / 2f;
				myRigidBody.velocity = Vector2.zero;
				myRigidBody.gravityScale = 0f;
				myRigidBody.AddForce(Vector2.up * NORMAL_V_SPEED * 1.5f, ForceMode2D.Impulse);
				myState = State.PROPEL_UP_TRAVEL;
			}
			break;
		case State.PROPEL_UP_TRAVEL:
			myRigidBody.gravityScale = 1.2f;
			// Switches to falling at the apex, the first step with downward velocity.
			if(myRigidBody.velocity.y < 0f) {
				myState = State.FALL;
				SoundManager.PlaySfx(SoundManager.SfxIndex.FALL);
			}
			break;
		case State.JUMP_START:
			if(!myAnimState.IsTag(GameConstants.ANIM_STRING_PLAYER_READY_JUMP)) {
				ChangeAnimation(GameConstants.ANIM_STRING_PLAYER_READY_JUMP);
			}
			else {
				// In ride mode the impulse matches a normal jump but forward speed is halved.
				if(rideMode) {
					horizontalSpeed = NORMAL_H_SPEED * 0.5f;
					myRigidBody.velocity = Vector2.zero;
					myRigidBody.gravityScale = 0f;
	 				myRigidBody.AddForce(Vector2.up * NORMAL_V_SPEED, ForceMode2D.Impulse);
				} else {
					horizontalSpeed = NORMAL_H_SPEED;
					myRigidBody.velocity = Vector2.zero;
					myRigidBody.gravityScale = 0f;
	 				myRigidBody.AddForce(Vector2.up * NORMAL_V_SPEED, ForceMode2D.Impulse);
	 				if(RecentlyRevived) {
		 				ListeningToInput = true;
						RecentlyRevived = false;
	 				}

				}
 				myState = State.JUMP_TRAVEL;
			}
			break;
		case State.JUMP_TRAVEL:
			if(!myAnimState.IsTag(GameConstants.ANIM_STRING_PLAYER_JUMP)) {
				ChangeAnimation(GameConstants.ANIM_STRING_PLAYER_JUMP);
			}
			else {
				// Gravity stays 0 from JUMP_START until the jump animation plays, so the body
				// rises at a steady speed until then.
				myRigidBody.gravityScale = 1.5f;				
			}
			break;
		case State.KICK_START:
			if(!myAnimState.IsTag(GameConstants.ANIM_STRING_PLAYER_READY_KICK)) {
				ChangeAnimation(GameConstants.ANIM_STRING_PLAYER_READY_KICK);
			}
			else {
				// Scrolling stops and the body hangs in place for this step; KICK_TRAVEL then
				// scrolls at three times normal speed.
				horizontalSpeed = 0f;
				myRigidBody.velocity = Vector2.zero;
				myRigidBody.gravityScale = 0f;
				kickStart = GameManager.GameTimer;
				myState = State.KICK_TRAVEL;
				SoundManager.PlaySfx(SoundManager.SfxIndex.DIVE);
				Instantiate(prefabSonicBoom, myTransform.position, Quaternion.identity);
			}
			break;
		case State.KICK_TRAVEL:
			if(!myAnimState.IsTag(GameConstants.ANIM_STRING_PLAYER_KICK)) {
				ChangeAnimation(GameConstants.ANIM_STRING_PLAYER_KICK);
			}
			else {
				horizontalSpeed = NORMAL_H_SPEED * 3f;

				// The kick holds its height until kickDuration has passed since kickStart, then
				// gravity 1 pulls it down. There is no exit from KICK_TRAVEL in this switch;
				// another action or trigger must replace the state.
				if(GameManager.GameTimer - kickStart >= kickDuration) {
					myRigidBody.gravityScale = 1f;
				}
			}
			break;
		case State.GLIDE_START:
			if(!myAnimState.IsTag(GameConstants.ANIM_STRING_PLAYER_GLIDE)) {
				// Clears a pending jump trigger so the animator doesn't go back to the jump clip
				// after the glide starts.
				myAnim.ResetTrigger(GameConstants.ANIM_STRING_PLAYER_JUMP);
				ChangeAnimation(GameConstants.ANIM_STRING_PLAYER_GLIDE);
			}
			else {
				myRigidBody.velocity = Vector2.zero;
				myRigidBody.gravityScale = .05f;
				glideStart =GameManager.GameTimer;
 								glideTime = 0f;
				myState = State.GLIDE;

			}
			break;
		case State.DIVE_START:
			if(!myAnimState.IsTag(GameConstants.ANIM_STRING_PLAYER_KICK)) {
				ChangeAnimation(GameConstants.ANIM_STRING_PLAYER_KICK);
			}
			else {
				horizontalSpeed = 0f;
				myRigidBody.velocity = Vector2.zero;
				myRigidBody.gravityScale = 0f;
 				// Scrolling stops and gravity is off for the downward impulse; DIVE_TRAVEL then
 				// adds 1.5 gravity and 1.5 times normal speed.
 				myRigidBody.AddForce(Vector2.up * -NORMAL_V_SPEED, ForceMode2D.Impulse);
 				myState = State.DIVE_TRAVEL;
				SoundManager.PlaySfx(SoundManager.SfxIndex.DIVE);
			}
 			break;
 		case State.DIVE_TRAVEL:
			horizontalSpeed = NORMAL_H_SPEED * 1.5f;
 			myRigidBody.gravityScale = 1.5f;
			break;
		case State.GLIDE:
							// Elapsed glide time, kept in a static for quest code. With
							// glideDuration 0.5, gravity stays at 0.05 until glideTime passes 0.35
							// (a ratio of 0.7), then rises to 0.25, and after 0.5 the state
							// becomes FALL.
							glideTime = GameManager.GameTimer - glideStart;
			// A glide started from a standstill still scrolls at normal speed.
			if(horizontalSpeed == 0f) {
				horizontalSpeed = NORMAL_H_SPEED;
			}
			if(glideTime > glideDuration) {
				myState = State.FALL;
				SoundManager.PlaySfx(SoundManager.SfxIndex.FALL);
			}
			else
			if((glideTime / glideDuration) > 0.7f) {
				myRigidBody.gravityScale = 0.25f;
			}

			break;
		case State.FALL:
			if(!myAnimState.IsTag(GameConstants.ANIM_STRING_PLAYER_FALL)) {
				ChangeAnimation(GameConstants.ANIM_STRING_PLAYER_FALL);
			} else {
				myRigidBody.gravityScale = 1f;
			}
			break;
		case State.HOLD:
			// Snaps to the capturer once and ends the game; later moves of the capturer are not
			// followed here.
			ChangeAnimation(GameConstants.ANIM_STRING_PLAYER_DIE_START);
			horizontalSpeed = 0f;
			myRigidBody.gravityScale = 0f;
			myRigidBody.velocity = Vector2.zero;
			myState = State.GAMEOVER;
			myTransform.position = capturer.position;
			break;
		case State.POWERDASH_TRAVEL:
			// Strength is reapplied every step of the dash and cleared in POWERDASH_END. The dash
			// stops when Update sees its duration run out, since StatsValue gives it a fixed
			// endurance of 1.
			OffensivePower = (int)powerStrength;

			if(!myAnimState.IsTag(GameConstants.ANIM_STRING_PLAYER_KICK)) {
				ChangeAnimation(GameConstants.ANIM_STRING_PLAYER_KICK);
				SoundManager.PlaySfx(SoundManager.SfxIndex.BURST_START);
			}
			else {
				myRigidBody.gravityScale = 0f;
				horizontalSpeed = NORMAL_H_SPEED * 5f;
			}
			break;
		case State.POWERDASH_END:	
			OffensivePower = 0;
			horizontalSpeed = NORMAL_H_SPEED * 0.5f;
			if(!rideMode) {
				myState = State.FALL;
				ListeningToInput = true;
			} else {
				myState = State.JUMP_START;
			}
			// Invincibility without a halo is timed from here, so Update turns it off
			// powDashInvincibilityTime seconds later.
			invincibilityTimer = GameManager.GameTimer;
			InvincibilityOn(false);
			PowDashActive = false;
			powDash.myDashState = DashPowerUp.DashState.INVISIBLE;
			break;
		case State.POWERDASH_START:
			if(!myAnimState.IsTag(GameConstants.ANIM_STRING_PLAYER_READY_KICK)) {
				ChangeAnimation(GameConstants.ANIM_STRING_PLAYER_READY_KICK);
			}
			else {
				PowDashActive = true;
				horizontalSpeed = 0f;
				myRigidBody.velocity = Vector2.zero;
				myRigidBody.gravityScale = 0f;
				myState = State.POWERDASH_TRAVEL;
				ListeningToInput = false;
				SoundManager.PlaySfx(SoundManager.SfxIndex.DIVE);
				Instantiate(prefabSonicBoom, myTransform.position, Quaternion.identity);
				powDash.myDashState = DashPowerUp.DashState.IDLE;
			}
			// Runs on every step in this state, including the steps spent waiting for the
			// animation.
			DashConsecCount = 0;
			break;
		case State.BLOW:
			// A single step starts the blow, stops the body and moves on to BLOW_DONE; the state
			// only stays in BLOW if the blow clip is already playing.
			if(!myAnimState.IsTag(GameConstants.ANIM_STRING_PLAYER_BLOW)) {
				ChangeAnimation(GameConstants.ANIM_STRING_PLAYER_BLOW);
				horizontalSpeed = GameConstants.NORMAL_H_SPEED * 0.5f;
				myRigidBody.velocity = Vector2.zero;
				myRigidBody.gravityScale = 0f;
				myState = State.BLOW_DONE;
				ListeningToInput = false;
				SoundManager.PlaySfx(SoundManager.SfxIndex.SHIELD_APPEAR);
			}
			break;
		case State.BLOW_DONE:
			// The shield only becomes IDLE, and its timer only restarts, once the animator has
			// moved on to the fall clip after the blow.
			if(myAnimState.IsTag(GameConstants.ANIM_STRING_PLAYER_FALL)) {
				ListeningToInput = true;
				myState = State.FALL;
				horizontalSpeed = GameConstants.NORMAL_H_SPEED * 1.5f;
				Shield.myShieldState = ShieldPowerUp.ShieldState.IDLE;
				powerTimer = GameManager.GameTimer;
			}
			break;
		case State.ESCAPE_SPECIAL_START:
			if(!myAnimState.IsTag(GameConstants.ANIM_STRING_PLAYER_READY_KICK)) {
				ChangeAnimation(GameConstants.ANIM_STRING_PLAYER_READY_KICK);
			}
			else {
				horizontalSpeed = 0f;
				myRigidBody.velocity = Vector2.zero;
				myRigidBody.gravityScale = 0f;
 				// The escape launches right and slightly up with gravity off for this step;
 				// ESCAPE_SPECIAL_TRAVEL then sets gravity 1 and scrolls at ten times normal speed.
 				myRigidBody.AddForce(Vector2.right * 5f, ForceMode2D.Impulse);
 				myRigidBody.AddForce(Vector2.up * 2f, ForceMode2D.Impulse);
				escapeTimer = GameManager.GameTimer;
 				myState = State.ESCAPE_SPECIAL_TRAVEL;
				SoundManager.PlaySfx(SoundManager.SfxIndex.DIVE);
			}
			break;
		case State.ESCAPE_SPECIAL_TRAVEL:
			if(!myAnimState.IsTag(GameConstants.ANIM_STRING_PLAYER_KICK)) {
				ChangeAnimation(GameConstants.ANIM_STRING_PLAYER_KICK);
			}
			else {
				myRigidBody.gravityScale = 1f;
				horizontalSpeed = NORMAL_H_SPEED * 10f;
			}

			// The escape ends when the character is more than one unit past CameraBoundsX, or
			// after 4 seconds, whichever comes first. With CameraBoundsX 8, that means x above 9.
			if(myTransform.position.x > CameraBoundsX + 1f) {
				EscapeSequenceDone = true;
			}
			
			if(GameManager.GameTimer - escapeTimer >= 4f) {
				EscapeSequenceDone = true;
			}
			
			if(EscapeSequenceDone) {
				myRigidBody.Sleep();
				myState = State.GAMEOVER; //Nobody is controlling him so...
			}
			break;
		}

		// Update writes the same value each frame, so scrolling follows horizontalSpeed even
		// between physics steps.
		if(!EscapeSequenceInitiated) {
			GameManager.ScrollSpeed = horizontalSpeed;
		}
		

	}

	/// <summary>
	/// Called every 30 seconds while riding. Each call adds 1 to horizontalSpeed while ScrollSpeed
	/// is below three times normal speed. If the normal speed were 4, the climb would stop once
	/// ScrollSpeed reached 12.
	/// </summary>
	void AdjustRideSpeed() {
		if(GameManager.Paused) {
			return;
		}
		
		if(GameManager.ScrollSpeed < GameConstants.NORMAL_H_SPEED * 3f) {
			horizontalSpeed++;
		}
	}

	public void InvincibilityOn(bool halo = true) {
		invincible = true;

		if(halo) {
			// The halo is parented to the marker so it follows the character; Update ends
			// invincibility when the halo reports itself invisible.
			GameObject g = Instantiate(haloPrefab, haloMarker.position, Quaternion.identity);
			g.transform.parent = haloMarker.transform;
			myHalo = g.GetComponent<Halo>();
		}
	}

	public void InvincibilityOff() {
		invincible = false;
		
		if(myHalo != null) {	
			Destroy(myHalo.gameObject);
		}
	}
	
	public bool IsInvincible() {
		return invincible;
	}
	
	public void Alert() {
		if(myState == State.GAMEOVER) {
			return;
		}
		myState = State.ALERT;
	}
	
	public bool GetRideMode() {
		return rideMode;
	}
	
	/// <summary>
	/// Leaves the ride with a jump: physics takes over the body again, the collider is disabled
	/// until EnableCollider is called, and the periodic speed-up stops.
	/// </summary>
	public void Eject() {
		if(rideMode) {
			ListeningToInput = false;
			myState = State.JUMP_START;
			myRigidBody.isKinematic = false;
			rideMode = false;
			DisableCollider();
			SoundManager.PlaySfx(SoundManager.SfxIndex.JUMP);
			CancelInvoke("AdjustRideSpeed");
		}
	}

	/// <summary>
	/// Sets rideMode before the jump; the switch to riding happens in OnTriggerEnter2D when the
	/// jumping character touches the ride.
	/// </summary>
	public void RideJump() {
		if(myState == State.GAMEOVER || myState == State.INVISIBLE) {
			return;
		}

		//If rideMode was set to True before the main character can start jumping, then you get this weird floating animation.
		//Let this wait until we have a statement telling us that we have actually reached the ground before transitioning to ride mode.
		ListeningToInput = false;
		myState = State.JUMP_START;
		rideMode = true;
		SoundManager.PlaySfx(SoundManager.SfxIndex.JUMP);
	}

	public void Ride() {
		if(myState == State.GAMEOVER || myState == State.INVISIBLE) {
			return;
		}
		
		// Kinematic so physics no longer moves the body; the first speed adjustment comes 30
		// seconds after mounting.
		myRigidBody.isKinematic = true;
		myRigidBody.velocity = Vector2.zero;
		myRigidBody.gravityScale = 0f;
		myState = State.RIDE_IDLE;
		InvokeRepeating("AdjustRideSpeed", 30, 30);
	}

	public void Jump(bool high) {

		if(myState == State.GAMEOVER || myState == State.INVISIBLE) {
			return;
		}

		// A high jump skips the clearForJump gate, so it works in mid-air; a normal jump does
		// nothing unless the gate is open.
		if(high) {			
 			myState = State.PROPEL_UP_START;
 			highJump = high;
			SoundManager.PlaySfx(SoundManager.SfxIndex.HELICOPTER);
			SoundManager.PlaySfx(SoundManager.SfxIndex.PROPEL_UP);
			LiftCount++;
			DashConsecCount = 0;
		} else if(clearForJump) {			
			myState = State.JUMP_START;
			clearForJump = false;
			SoundManager.PlaySfx(SoundManager.SfxIndex.JUMP);
			DashConsecCount = 0;
			FlyPastTreeCount = 0;
			if(platformWithSpike) {
				FlyPastTreeSpikeCount = 0;
			}

			// onPlatform and CurrentPlatform are set together on platform entry, so
			// CurrentPlatform is not null here.
			if(onPlatform) {
				JumpCount++;
				if(CurrentPlatform.CompareTag(GameConstants.TAG_JUMP_PLATFORM_SPECIAL)) {
					JumpSpecialCount++;
				}
			}
		}
	}
	
	public void Kick() {

		if(myState == State.GAMEOVER || myState == State.INVISIBLE) {
			return;
		}

		// No gate beyond the game-over checks, so kicks can be chained, and each one adds to both
		// counters.
		myState = State.KICK_START;
		DashCount++;
		DashConsecCount++;
		clearForJump = false;
		FlyPastTreeCount = 0;
		if(platformWithSpike) {
			FlyPastTreeSpikeCount = 0;
		}
	}
	
	public void Glide() {
		
		if(myState == State.GAMEOVER || myState == State.INVISIBLE) {
			return;
		}


		// Calls during GLIDE are ignored, but a call during GLIDE_START starts over and counts
		// again.
		if(myState != State.GLIDE) {	
			SoundManager.PlaySfx(SoundManager.SfxIndex.HELICOPTER);
			myState = State.GLIDE_START;
			GlideCount++;
			DashConsecCount = 0;
		}
		

	}
	
	public void Dive() {

		if(myState == State.GAMEOVER || myState == State.INVISIBLE) {
			return;
		}

		// Only DIVE_TRAVEL blocks a new dive; a call during DIVE_START restarts it and counts
		// again.
		if(myState != State.DIVE_TRAVEL) {
			myState = State.DIVE_START;
			DiveCount++;
			DashConsecCount = 0;
		}
	}

	public void Blow() {
		if(myState == State.GAMEOVER || myState == State.INVISIBLE) {
			return;
		}

		myState = State.BLOW;
		DashConsecCount = 0;
	}
	
	public void Die() {
		// Made non-kinematic so the DIE state's upward impulse moves the body even if it was
		// riding.
		myRigidBody.isKinematic = false;
		myState = State.DIE;
	}
	
	public void EscapeSpecial() {

		if(myState == State.GAMEOVER || myState == State.INVISIBLE) {
			return;
		}


		// Riding hands the escape to the ride once. Otherwise the flag alone makes the next
		// platform contact start ESCAPE_SPECIAL_START.
		if(!EscapeSequenceInitiated) {
			if(rideMode) {
				myRide.Escape();
			}
		}
 		EscapeSequenceInitiated = true;
	}
	
	public bool IsEscapeSequenceDone() {
		// While riding, completion is read from the ride, and once true it stays true.
		if(rideMode) {
			if(myRide.Escaped) {
				EscapeSequenceDone = true;
			}
		}
		return EscapeSequenceDone;
		
	}
	
	public void DisableCollider() {
		// Takes the first Collider2D on this object or its children; the other colliders are left
		// as they are.
		gameObject.GetComponentInChildren<Collider2D>().enabled = false;
	}
	
	public void EnableCollider() {
		gameObject.GetComponentInChildren<Collider2D>().enabled = true;
	}
	
	/// <summary>
	/// The tag checks below run one after another, so one contact can match several of them unless
	/// a branch returns early.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other) {
		
		string myTag = other.tag;
		
		if(myTag == GameConstants.TAG_PLAYER) {
			return;
		}

		// A ride only counts while jumping after RideJump set rideMode.
		if(myTag == GameConstants.TAG_PLAYER_RIDE && myState == State.JUMP_TRAVEL && rideMode) {
			Ride();
 			GameManager.questCounterRideBeak++;
			return;
		} else if(myTag == GameConstants.TAG_GROUND_MARKER && !rideMode) {
			clearForJump = true;
			Jump(false);
		}
		// Reaching the bounds with lives left gives a forced jump; with none it kills.
		if(myTag == GameConstants.TAG_GAME_BOUNDS && !rideMode) {
			if(life > 0) {
				clearForJump = true;
				Jump(false);
			}
			else {
				Die();
			}
		}

		
		if(myTag == GameConstants.TAG_JUMP_PLATFORM || myTag == GameConstants.TAG_JUMP_PLATFORM_SPECIAL) {
			CurrentPlatform = other.gameObject;
			onPlatform = true;

			// During a pending escape, a platform starts the escape and skips scoring; platforms
			// reached after the escape is done do nothing but set the platform fields.
			if(EscapeSequenceInitiated && !EscapeSequenceDone && !rideMode) {
				myState = State.ESCAPE_SPECIAL_START;
				return;
			} else if(!EscapeSequenceInitiated && !EscapeSequenceDone) {
				if(!GameManager.bossBattleStatic) {
					GameManager.IncrementScore();
				}

				GameManager.TreesPassed++;
				FlyPastTreeCount++;

				GameTree g = other.GetComponentInParent<GameTree>();
				if(g) {
					if(g.treeSpike.activeSelf) {
						FlyPastTreeSpikeCount++;
						ReachTreeSpikeCount++;
						platformWithSpike = true;
					} else {
						platformWithSpike = false;
					}
				} else {
					platformWithSpike = false;
				}

				ReachTreeCountNoCollectible++;

				// Beeps start at the third tree and alternate: 3 plays BEEP2, 4 plays BEEP1, 5
				// plays BEEP2.
				if(GameManager.TreesPassed > 2 && !GameManager.bossBattleStatic) {
					if((GameManager.TreesPassed % 2) == 0) { 
						SoundManager.PlaySfx(SoundManager.SfxIndex.BEEP1);
					}
					else {
						SoundManager.PlaySfx(SoundManager.SfxIndex.BEEP2);
					}
				}
				
				clearForJump = true;
			}
		}

		// Shield quest counters are bumped on any shielded contact, before the checks for
		// invincibility or ride mode.
		if(myTag == GameConstants.TAG_KILLS_PLAYER && ActivePower == PowerUp.SHIELD) {

			if(other.name.StartsWith(GameConstants.NAME_BLACK_FEATHERBLADE)) {
				GameManager.questCounterDeflectBlackFeatherblades++;
			}else if(other.name.StartsWith(GameConstants.NAME_WHITE_FEATHERBLADE)){
				GameManager.questCounterShieldUsedOnWhiteFeatherblades++;
			}else if(other.name.StartsWith(GameConstants.NAME_WHIRLPOOL)) {
				GameManager.questIsShieldUsedOnWhirlpool = true;
			}
		}

		if(myTag == GameConstants.TAG_KILLS_PLAYER || myTag == GameConstants.TAG_BOSS_MELEE) {
			if(!invincible && !rideMode) {
				if(other.tag == GameConstants.TAG_KILLS_PLAYER && other.name.StartsWith(GameConstants.NAME_BLACK_FEATHERBLADE)) {
					GameManager.questIsAvoidBlackFeatherblades = false;
				} else if(other.tag == GameConstants.TAG_KILLS_PLAYER && other.name.StartsWith(GameConstants.NAME_WHITE_FEATHERBLADE)) {
					GameManager.questIsAvoidWhiteFeatherblades = false;
				} else if(other.tag == GameConstants.TAG_KILLS_PLAYER && other.name.StartsWith(GameConstants.NAME_WHIRLPOOL)) {
					GameManager.questIsAvoidWhirlpool = false;
				}
				// A Boss component marked harmless blocks the kill, while a non-boss hazard always
				// kills.
				bool toKill = true;
				Boss boss = other.GetComponent<Boss>();
				if(boss && boss.harmless) {
					toKill = false;
				}

 				if(toKill) {
					// Shield absorbs the hit while it is up (PowerUpActivate sets ActivePower to
					// SHIELD) and endurance is still above zero. After a shield ends, Update resets
					// ActivePower to NONE and endurance to 0, so later hits fall through.
					if(ActivePower == PowerUp.SHIELD && powerEndurance > 0) {
						// A hit in any other shield state is still absorbed by the return below
						// but isn't counted, so a second hit during the DAMAGE state is free.
						if(Shield.myShieldState == ShieldPowerUp.ShieldState.FADE ||
							Shield.myShieldState == ShieldPowerUp.ShieldState.IDLE ||
							Shield.myShieldState == ShieldPowerUp.ShieldState.WAIT_FOR_IDLE) {
							Shield.myShieldState = ShieldPowerUp.ShieldState.DAMAGE;
							
							PowShieldDamageCount++;
							shieldDmgConsec++;
 							if(other.name.Contains(GameConstants.EAGLE_OBSTACLE)) {
								shielddamageEagle = true;
							}
						}
						return;
					} else if(ActivePower == PowerUp.DASH) {
						PowDashOnSpike = true;
 						shieldDmgConsec = 0;
						return;
					} else {
						if(myState != State.DIE && myState != State.GAMEOVER && !EscapeSequenceInitiated) {
							Die();
						}
					}
				}
			}
		}
		
		// Checked against the game's input mode rather than rideMode, and only invincibility
		// blocks it.
		if(myTag == GameConstants.TAG_KILLS_PLAYER && GameManager.myInputMode == GameManager.InputMode.MODE_RIDE && !invincible) {

			myRide.Die();

		}
			
		
		if(myTag == GameConstants.TAG_CAPTURES_PLAYER && !invincible && !rideMode) {
			if(ActivePower == PowerUp.DASH) {
 				return;
			} else {
				
				if(ActivePower == PowerUp.SHIELD) {
					Shield.myShieldState = ShieldPowerUp.ShieldState.INVISIBLE;
				}


				// INVISIBLE is moved to GAMEOVER on the next physics step, with the body stopped.
				if(myState != State.INVISIBLE) {
					myState = State.INVISIBLE;
				}
			}
		}

		if(myTag == GameConstants.TAG_HOLDS_PLAYER && myState != State.HOLD && myState != State.GAMEOVER && !EscapeSequenceInitiated && !invincible && !rideMode) {
			capturer = other.transform;
			myState = State.HOLD;
	
			if(ActivePower == PowerUp.DASH) {

 				return;
			} else {
				// The shield is hidden because the hold already ended the run by setting HOLD.
				if(ActivePower == PowerUp.SHIELD) {
					PowShieldOnHold = true;
					Shield.myShieldState = ShieldPowerUp.ShieldState.INVISIBLE;
				}
			}
		}
	}
	
	void OnTriggerExit2D(Collider2D other) {
		string myTag = other.tag;
		
		if(myTag == GameConstants.TAG_PLAYER) {
			return;
		}

		// Leaving a platform closes the jump gate and forgets the platform.
		if(myTag == GameConstants.TAG_JUMP_PLATFORM || myTag == GameConstants.TAG_JUMP_PLATFORM_SPECIAL) {
			clearForJump = false;
			onPlatform = false;
			CurrentPlatform = null;
		}

		if(myTag == GameConstants.TAG_TREE_BUSH && myState != State.DIE && myState != State.GAMEOVER) {
			GameTree.TouchBush ++;
		}

		// Shield endurance is spent when the hazard leaves, not when it arrives, and only if the
		// shield is in one of the three counting states at that moment. With endurance 3, three
		// such exits bring it to 0, and Update ends the shield on its next frame.
		if(myTag == GameConstants.TAG_KILLS_PLAYER || myTag == GameConstants.TAG_BOSS_MELEE) {
 			if(ActivePower == PowerUp.SHIELD && powerEndurance > 0) {
				if(Shield.myShieldState == ShieldPowerUp.ShieldState.FADE ||
					Shield.myShieldState == ShieldPowerUp.ShieldState.IDLE ||
					Shield.myShieldState == ShieldPowerUp.ShieldState.WAIT_FOR_IDLE) {
					powerEndurance--;
				}
				return;
			}
		}
	}


	/// <summary>
	/// Handles only shield, power dash, spitoon, glide and dash; every other id keeps its zeroed
	/// row. The glide and kick timings are then taken from their rows.
	/// </summary>
	public static void InitializePowerUps() {
		SkillTable.Initialize();
		
		for(int i = 0; i < powerUp.Length; i++) {
			if(i == (int)PowerUp.SHIELD) {
				powerUp[i].level = GameManager.myGameSaveData.GetShieldLevel();
			} else if(i == (int)PowerUp.DASH) {
				powerUp[i].level = GameManager.myGameSaveData.GetPowDashLevel();
			} else if(i == (int)PowerUp.SPITOON) {
				powerUp[i].level = GameManager.myGameSaveData.GetSpitoonLevel();
 			} else if(i == (int)(SkillTable.SKILL_ID.SKILL_GLIDE)) {
				powerUp[i].level = GameManager.myGameSaveData.GetTailUpgradeLvl();
			} else if(i == (int)(SkillTable.SKILL_ID.SKILL_DASH)) {
				powerUp[i].level = GameManager.myGameSaveData.GetFeetUpgradeLvl();
			} else {
				continue;
			}
			
			powerUp[i].maxLevel = SkillTable.GetMaxLevel((SkillTable.SKILL_ID) i);
			powerUp[i].duration = SkillTable.GetDuration((SkillTable.SKILL_ID) i, powerUp[i].level);
			powerUp[i].strength = SkillTable.GetStrength((SkillTable.SKILL_ID) i, powerUp[i].level);
			powerUp[i].endurance = SkillTable.GetEndurance((SkillTable.SKILL_ID) i, powerUp[i].level);
			powerUp[i].cooldown = SkillTable.GetCoolDown((SkillTable.SKILL_ID) i);
			powerUp[i].coinCost = SkillTable.GetCoinCost((SkillTable.SKILL_ID) i, powerUp[i].level);
		}

		glideDuration = powerUp[(int)(SkillTable.SKILL_ID.SKILL_GLIDE)].duration;
		kickDuration = powerUp[(int)(SkillTable.SKILL_ID.SKILL_DASH)].duration;

	}
	
	
	public static int GetCurrentSkillLevel(SkillTable.SKILL_ID id) {
		return powerUp[(int)id].level;
	}
	
	public static void SetCurrentSkillLevel(SkillTable.SKILL_ID id, int level) {
		

		// Unknown ids return without saving. A known id is saved, and then the whole table is
		// rebuilt so the durations reflect the new level.
		if(id == SkillTable.SKILL_ID.SKILL_SHIELD) {
			GameManager.myGameSaveData.SetShieldLevel(level);
		} else if(id == SkillTable.SKILL_ID.SKILL_POWERDASH) {
			GameManager.myGameSaveData.SetPowDashLevel(level);
		} else if(id == SkillTable.SKILL_ID.SKILL_SPITOON) {
			GameManager.myGameSaveData.SetSpitoonLevel(level);
 		} else if(id == SkillTable.SKILL_ID.SKILL_GLIDE) {
			GameManager.myGameSaveData.SetTailUpgradeLvl(level);
		} else if(id == SkillTable.SKILL_ID.SKILL_DASH) {
			GameManager.myGameSaveData.SetFeetUpgradeLvl(level);
		} else {
			return;
		}
		GameManager.SaveGame();
		InitializePowerUps();
	}
	
	void ChangeAnimation(string newAnimation) {
		
		// Setting the same animation again is skipped, so state code can call this every step.
		// Clearing the previous trigger stops it from firing later.
		if(newAnimation != currentAnimation) {
			myAnim.ResetTrigger(currentAnimation);
			myAnim.SetTrigger(newAnimation);
			currentAnimation = newAnimation;
		}
	}
	
	void Update () {
		
		if(GameManager.Paused) {
			return;
		}
		
		// With a halo, invincibility lasts until the halo turns invisible. Without one, it lasts
		// powDashInvincibilityTime seconds from invincibilityTimer.
		if(invincible) {
			if(myHalo != null) {
				if(myHalo.IsInvisible()) {
					InvincibilityOff();
				}
			} else { //Because halo is not there?
				if((GameManager.GameTimer - invincibilityTimer) >= powDashInvincibilityTime) {
					InvincibilityOff();
				}
			}
		}
		
		if(!EscapeSequenceInitiated) {
			GameManager.ScrollSpeed = horizontalSpeed;
		}

		if(ActivePower != PowerUp.NONE) {
			if(ActivePower == PowerUp.SHIELD) {
				// The shield starts fading 2 seconds before it ends; with a 10-second duration it
				// fades from 8 seconds on.
				if((GameManager.GameTimer - powerTimer) > (powerDuration - 2f) && Shield.myShieldState != ShieldPowerUp.ShieldState.FADE) {
					Shield.myShieldState = ShieldPowerUp.ShieldState.FADE;
				}
			}
			
			
			// A power ends when its duration passes or its endurance reaches 0. The spitoon has
			// both at 0, so it ends on the first Update after firing and starts its cooldown at
			// once.
			if((GameManager.GameTimer - powerTimer) >= powerDuration || powerEndurance <= 0f) {
				
				if(ActivePower == PowerUp.DASH) {
					myState = State.POWERDASH_END;
					startDashCooldown = true;
				} else if(ActivePower == PowerUp.SHIELD) {
					startShieldCooldown = true;
					Shield.myShieldState = ShieldPowerUp.ShieldState.DISAPPEAR;
					finalShieldPowEndurance = powerEndurance;
					// If no hit spent endurance during the shield, the start and end values match
					// and the shield counts as unused for quests.
					if(initShieldPowEndurance == finalShieldPowEndurance) {
						shieldPowerNotUsed = true;
					}
					shieldUpTime = GameManager.GameTimer - powerTimer;
					
				} else if(ActivePower == PowerUp.SPITOON) {
					startSpitoonCooldown = true;
				}
				ActivePower = PowerUp.NONE;
				activePowDash = false;
				powerTimer = 0f;
				powerDuration = 0f;
				powerEndurance = 0f;
			}
		} 

		// Dropping below the camera floor while not invincible stops the body, then forces a jump
		// if lives remain, or kills otherwise.
		if(myTransform.position.y < floor.y && !invincible) {
			horizontalSpeed = 0f;
			myRigidBody.gravityScale = 0f;
			myRigidBody.velocity = Vector2.zero;
			
			if(life > 0) {
				clearForJump = true; //Like a magic.
				Jump (false); //Force.
			} else { 
				Die();
			}
		}
	}
	

	public void PowerUpActivate(PowerUp pow) {

		// Stats are loaded before the switch so the shield can record its starting endurance and
		// the spitoon its bullet strength.
		StatsValue(pow, out powerDuration, out powerEndurance, out powerStrength);
		
		switch(pow) {
		case PowerUp.SHIELD:
			GameManager.questShieldDoNotUseInAGame = false;
			myState = State.BLOW;
			initShieldPowEndurance = powerEndurance;
			finalShieldPowEndurance = powerEndurance;
			shieldPowerNotUsed = false;
			shieldUpTime = 0f;
			break;
		case PowerUp.DASH:
 			myState = State.POWERDASH_START;
			activePowDash = true;
			shieldDmgConsec = 0;
			
 			break;
		case PowerUp.SPITOON:
			// Shots go right unless riding, when they follow the ride's direction; the target is
			// 20 units along that direction at the marker's height.
			int dir = 1;

			if(myState == State.RIDE_IDLE) {
				ChangeAnimation(GameConstants.ANIM_STRING_PLAYER_RIDE_BLOW);
				dir = myRide.rideDirection;
			}

			BulletPower = (int)powerStrength;
			GameObject instBullet = Instantiate(bulletPrefab, bulletMarker.position, Quaternion.identity);
 			ProjectileStraight p = instBullet.GetComponent<ProjectileStraight>(); 
 			p.damage = BulletPower;
 			p.SetSpeed(12f);
			p.SetTarget(new Vector3(20f * dir,bulletMarker.position.y));
			p.SetDirection(dir);
			SoundManager.PlaySfx(SoundManager.SfxIndex.SPITOON);
			break;
		}
		// For the shield this start time is replaced in BLOW_DONE; the dash and spitoon time from
		// here.
		powerTimer = GameManager.GameTimer;
		ActivePower = pow;
	}
	
	void StatsValue(PowerUp type, out float Duration, out float Endurance, out float Strength) {
		Duration = 0f;
		Endurance = 0f;
		Strength = 0f;
		
		switch(type) {
		case PowerUp.SHIELD:
			Duration = powerUp[(int)PowerUp.SHIELD].duration;
			Endurance = powerUp[(int)PowerUp.SHIELD].endurance;
			
			break;
		case PowerUp.DASH:
			// Dash endurance is fixed at 1 because Update ends any power whose endurance is 0 or
			// less; with 0 the dash would end on the next frame.
			Endurance = 1f;
			
			Duration = powerUp[(int)PowerUp.DASH].duration;
			Strength = powerUp[(int)PowerUp.DASH].strength;
			break;
		case PowerUp.SPITOON:
			Endurance = 0f;
			Duration = 0f;
			Strength = powerUp[(int)PowerUp.SPITOON].strength;
			break;
		}
	}
}
