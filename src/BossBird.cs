/*
 * Runs a flying boss as a per-frame state machine: it stays hidden until enough trees are passed,
 * flies to its start point, plays an intro, and then idles and picks attacks based on how much HP
 * it has left. An attack moves through ATTACK_BEGIN (prep animation), ATTACK_WAIT (until
 * NotifyCanExecuteAttack sets canExecuteAttack), ATTACK (spawns projectiles or starts movement),
 * ATTACK_END, BACK_TO_POSITION and finally IDLE again. The collision callbacks only set isHit or
 * isDamaged, and the next Update turns those flags into a hit reaction or the DAMAGE state.
 * CheckHP runs before the state switch and moves the boss into DIE. Many steps also set
 * GameManager quest flags.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BossBird : Boss {

	// BossBird Specific Animations
	const string ANIM_IDLE="IDLE";
	const string ANIM_DAMAGE="DAMAGE";
	const string ANIM_MELEE_PREP="MELEE PREP";
	const string ANIM_MELEE="MELEE";
	const string ANIM_LAUNCH_PROJECTILE="LAUNCH_PROJECTILE";
	const string ANIM_TAIL_PROJECTILE="TAIL PROJECTILE";
	const string ANIM_WHIRLPOOL_PREP ="WHIRLPOOL PREP";
	const string ANIM_RAIN_PREP ="RAIN PREP";
	const string ANIM_INTRO="INTRO";
	const string ANIM_INTRO_END="INTRO_END";
	const string ANIM_DIE="DIE";
	const string ANIM_HIT_WEAK="HIT_WEAK";

	/// <summary>
	/// Update runs the case for the current value once per frame. ATTACK_MELEE and
	/// ATTACK_RAIN_START are entered from ATTACK only when the attack needs the boss to move.
	/// </summary>
	public enum State {
		INVISIBLE,
		GO_TO_INITIAL_POS,
		INTRO,
		IDLE,
		GRAVITATE_TO_PLAYER,
		DAMAGE,
		ATTACK_BEGIN,
		ATTACK_WAIT,
		ATTACK,
		ATTACK_MELEE,
		ATTACK_END,
		ATTACK_RAIN_START,
		ATTACK_RAIN,
		BACK_TO_POSITION,
		DIE,
		DIE_END
	}
	/// <summary>
	/// Number of regular phase-3 attack rolls before a special roll. specialCounter rises on every
	/// regular roll, even one that returns NONE. With 5, rolls at counts 0 to 4 are regular and the
	/// sixth roll picks WHIRLPOOL2 or rain.
	/// </summary>
	const float specialCooldown = 5f;

	// Positions
	public Transform meleeTarget;
	/// <summary>
	/// Rest points picked at random in phase 2. Index 0, 1 and 2 set stays of 30, 20 and 10
	/// seconds. Any other index keeps the previous duration.
	/// </summary>
	public Transform[] positionsPhase2;
	public Transform[] positionsPhase3;
	public Transform positionRainofBlades;
	/// <summary>
	/// Needs at least two entries. Rain blades spawn at element 0's x plus a random offset up to
	/// the straight-line distance between elements 0 and 1.
	/// </summary>
	public Transform[] rainSpawnBounds;

	/// <summary>
	/// projectileSource1 is where whirlpools spawn; projectileSource2 is where the tail
	/// (PROJECTILE_T4/T5) blades spawn.
	/// </summary>
	public Transform projectileSource1;
	public Transform projectileSource2;

	// Projectiles
	public GameObject projectile1Prefab;
	public GameObject projectile2Prefab;
	public GameObject whirlpoolPrefab1;
	public GameObject whirlpoolPrefab2;

	/// <summary>
	/// Snapshot of the player's life taken when an attack begins, and again on each frame of the
	/// rain approach.
	/// </summary>
	public int questCounterHeart;
	public int questHPAtAttackStart;

	/// <summary>
	/// While the assistant is active, the idle boss holds still and runs no AI.
	/// </summary>
	public GameAssistantRazorWings assistant;

	/* Private Vars */
	GameObject g;
	/// <summary>
	/// Set by a damaging bullet hit and consumed by the next Update, which fires the weak-hit
	/// trigger without entering DAMAGE.
	/// </summary>
	bool isHit;
	/// <summary>
	/// Counts rain volleys fired; the third volley ends the attack.
	/// </summary>
	int rainCounter;
	float attackTolerance;
	float specialCounter;

	public State myState;


	// Use this for initialization
	protected override void Start () {
		// Common
		base.Start ();

		// BossBird-specific
		EnableColliders();

		myState=State.INVISIBLE;
		// Every spawned projectile and whirlpool gets this value as its horizontal direction.
		direction=-1;
		myTransform=transform; // Unity Transform

		// Defeat count is loaded from PlayerPrefs and saved again on each defeat, so it persists
		// between sessions.
		DieCount = PlayerPrefs.GetInt (GameConstants.QUEST_BEAT_RAZORWINGS, 0);

		specialCounter = 0;
	}
		
	
	// Update is called once per frame
	void Update () {

		if (GameManager.Paused)
			return;

		/** Get Animation States **/
		AnimatorStateInfo anim0 = myAnim.GetCurrentAnimatorStateInfo (0);
		AnimatorStateInfo anim1 = myAnim.GetCurrentAnimatorStateInfo (1);
		AnimatorStateInfo anim3 = myAnim.GetCurrentAnimatorStateInfo (3);

		/** Handle Hit **/
		if (isHit) {
			isHit = false;
			if (!anim3.IsTag(ANIM_HIT_WEAK))
				myAnim.SetTrigger (ANIM_HIT_WEAK);
		} else if (isDamaged) {
			if (isDamaged)
				UnharmColliders ();

			myState = State.DAMAGE;
		}

		// Use this for HUD etc.
		CheckHP ();

		/** State **/
		switch (myState) {
			case State.DIE:
				// The body falls under physics that CheckHP enabled. Once it drops below
				// screenP1.y, the defeat is recorded and the object is deactivated, which stops
				// Update, so this block runs once.
				if (myTransform.position.y < screenP1.y) {
					SocialPlatform.UnlockAchievement (GameConstants.ACHIEVEMENT_RAZOR_WINGS);
					DieCount++;
					PlayerPrefs.SetInt(GameConstants.QUEST_BEAT_RAZORWINGS, DieCount);
					gameObject.SetActive (false);
					GameManager.myState = GameManager.State.ESCAPE_SPECIAL_START;
				}
			break;

			case State.INVISIBLE:
				// The boss appears once more than ten trees have been passed, that is, from the
				// eleventh.
				if (GameManager.TreesPassed > 10) {
					myState = State.GO_TO_INITIAL_POS;
					hpBarUI.myState = HPBar.State.APPEAR;
				}
			break;

			case State.GO_TO_INITIAL_POS:
				GravitateToTarget (6f, currentDefaultPos.position);
				// Snapping to the exact point makes the position comparison in IDLE see the boss
				// as home, so it runs the AI instead of returning again.
				if (Vector2.Distance (currentDefaultPos.position, myTransform.position) <= 0.001f) {
					myTransform.position = currentDefaultPos.position;

					ChangeAnimation (ANIM_INTRO);
					myState = State.INTRO;
				}
			break;
			case State.INTRO:
				if (anim0.IsTag (ANIM_INTRO_END)) {
					// Starting this timer here means the first phase-2 or phase-3 relocation is
					// timed from the end of the intro.
					positionChangeTimer = GameManager.GameTimer;
					GoIdle ();
				}
			break;
			case State.ATTACK_BEGIN:
				/* NO Damage to enemy */
				canBeDamaged = false;
				ignorePlayerSpeed = true;
				canExecuteAttack = false;

				questCounterHeart = playerCharacter.life;
				questHPAtAttackStart = HP;
				switch (currentAttackType) {
				case AttackType.PROJECTILE_T1:
				case AttackType.PROJECTILE_T2:
				case AttackType.PROJECTILE_T3:
					ChangeAnimation (ANIM_LAUNCH_PROJECTILE);
					break;
				case AttackType.PROJECTILE_T4:
				case AttackType.PROJECTILE_T5:
					if (playerCharacter.ActivePower == PlayerCharacter.PowerUp.SHIELD) {
						GameManager.questCounterShieldUsedOnWhiteFeatherblades++;
					}
					// If layer 0 is not in an IDLE-tagged state, the IDLE animation is requested
					// before TAIL PROJECTILE.
					if (!anim0.IsTag (ANIM_IDLE))
						ChangeAnimation (ANIM_IDLE);
					ChangeAnimation (ANIM_TAIL_PROJECTILE);
					break;
				case AttackType.WHIRLPOOL1:
				case AttackType.WHIRLPOOL2:
					ChangeAnimation (ANIM_WHIRLPOOL_PREP);
					break;
				case AttackType.RAIN_OF_BLADES:
					ChangeAnimation (ANIM_RAIN_PREP);
					break;
				case AttackType.MELEE:
					ChangeAnimation (ANIM_MELEE_PREP);
					GameManager.questLastHeartCountMelee = playerCharacter.life;
					break;
				}
				// ATTACK_WAIT measures its STATE_TIMEOUT from here. If the release never comes,
				// the boss drops straight back to IDLE without attacking.
				stateTimer = GameManager.GameTimer;
				myState = State.ATTACK_WAIT;
			break;

			case State.ATTACK_WAIT:
				if (canExecuteAttack) {
					myState = State.ATTACK;
				} else if (GameManager.GameTimer - stateTimer > STATE_TIMEOUT) {
					GoIdle ();
				}
			break;

			/////Attack Types/////
				
			case State.ATTACK_MELEE:
			// Quest flags are checked on every frame of the claw lunge, not only at its start.
			if(playerCharacter.myState == PlayerCharacter.State.DIVE_TRAVEL)
				GameManager.questIsDiveDuringClaw = true;
			if(playerCharacter.myState == PlayerCharacter.State.KICK_TRAVEL)
				GameManager.questIsDashDuringClaw = true;
				// Moves toward the player's position captured in ATTACK, so the lunge does not
				// track the player. attackTimer is set on arrival, so the AI cooldown counts from
				// the end of the attack.
				if (GravitateToTarget (GameManager.ScrollSpeed + 4f, targetPos)) {
					canExecuteAttack = false;
					attackTimer = GameManager.GameTimer;
					ChangeAnimation (ANIM_IDLE);
					stateTimer = GameManager.GameTimer;
					myState = State.ATTACK_END;
				}
			break;

			case State.ATTACK_RAIN_START:
				questCounterHeart = playerCharacter.life;
				// Flies to positionRainofBlades at a fixed 15 units per second before the volleys
				// begin.
				if (GravitateToTarget (15f, targetPos)) {
					canExecuteAttack = false;
					attackTimer = GameManager.GameTimer;
					ChangeAnimation (ANIM_IDLE);
					myState = State.ATTACK_RAIN;
					rainCounter = 0;
				}
			break;
			case State.ATTACK_RAIN:
				// One volley every 2 seconds after arrival. Integer Random.Range excludes its
				// maximum, so each volley has 4 to 10 blades. Three volleys end the attack about 6
				// seconds after arrival.
				if (GameManager.GameTimer - attackTimer >= 2f) {
					int total = UnityEngine.Random.Range (4, 11);
					for (int i = 0; i < total; i++) {
						float startY = screenP1.y - 10f;

						// X-axis must be random
						float total_x = Vector3.Distance(rainSpawnBounds[0].position, rainSpawnBounds[1].position);
						// Example: bounds at x 0 and x 12 on the same height give total_x 12, so
						// startX falls between 1 and 12.
						float startX = rainSpawnBounds[0].position.x + UnityEngine.Random.Range (1f, total_x);

						// Get a random start position
						Vector3 start = new Vector3 (startX, transform.position.y);

						// Create the weapon
						g = Instantiate (projectile2Prefab, start, Quaternion.identity);

						// Extract ProjectileStraight
						ProjectileStraight p = g.GetComponent<ProjectileStraight> ();
						// Each blade starts at the boss's height and aims straight down to 10
						// units below screenP1.y at its own x.
						p.SetTarget (new Vector3 (startX, startY));
						p.SetSpeed (UnityEngine.Random.Range (8f, 13f));
						p.SetDirection (direction);
					}

					rainCounter++;
					if (rainCounter >= 3) {
						ChangeAnimation (ANIM_IDLE);
						stateTimer = GameManager.GameTimer;
						myState = State.ATTACK_END;
					}

					attackTimer = GameManager.GameTimer;
				}
			break;


			// Ranged attacks spawn everything in this one frame. MELEE and RAIN_OF_BLADES instead
			// capture a target and switch to their own movement states.
			case State.ATTACK:
				switch (currentAttackType) {
				case AttackType.MELEE:
					canBeDamaged = true;
					targetPos = playerCharacter.transform.position;
					ChangeAnimation (ANIM_MELEE);
					myState = State.ATTACK_MELEE;
					break;
				case AttackType.RAIN_OF_BLADES:
					targetPos = positionRainofBlades.position;
					myState = State.ATTACK_RAIN_START;
					break;
				case AttackType.PROJECTILE_T1:
					// Example: boss x 8, screenP1.x -10 and direction -1 give -18. Both blades aim
					// at that x and the player's current y, and differ only in speed (8 and 6).
					float horizontalTargetPosition1 = (direction * Mathf.Abs (myTransform.position.x - screenP1.x));

					// Projectile #1
					g = Instantiate (projectile1Prefab, myTransform.position, Quaternion.identity);
					ProjectileStraight p = g.GetComponent<ProjectileStraight> ();
					p.SetSpeed (8f);
					p.SetDirection (direction);
					p.SetTarget (new Vector3 (horizontalTargetPosition1, playerCharacter.transform.position.y));

					// Projectile #2
					g = Instantiate (projectile1Prefab, myTransform.position, Quaternion.identity);
					p = g.GetComponent<ProjectileStraight> ();
					p.SetSpeed (6f);
					p.SetDirection (direction);
					p.SetTarget (new Vector3 (horizontalTargetPosition1, playerCharacter.transform.position.y));
					break;
				case AttackType.PROJECTILE_T2:
					// Projectile #1
					g = Instantiate (projectile1Prefab, myTransform.position, Quaternion.identity);
					// Three identical blades at speed 5 with no target set, so their paths depend
					// only on how ProjectileStraight uses speed and direction.
					ProjectileStraight p0 = g.GetComponent<ProjectileStraight> ();
					p0.SetSpeed (5f);
					p0.SetDirection (direction);

					// Projectile #2
					g = Instantiate (projectile1Prefab, myTransform.position, Quaternion.identity);
					p0 = g.GetComponent<ProjectileStraight> ();
					p0.SetSpeed (5f);
					p0.SetDirection (direction);

					// Projectile #3
					g = Instantiate (projectile1Prefab, myTransform.position, Quaternion.identity);
					p0 = g.GetComponent<ProjectileStraight> ();
					p0.SetSpeed (5f);
					p0.SetDirection (direction);
					break;

				case AttackType.PROJECTILE_T3:
					float horizontalTargetPosition2 = (direction * Mathf.Abs (myTransform.position.x - screenP1.x));
					// The integer overload of Random.Range gives a whole-unit vertical offset from
					// -5 to 4. Each target keeps the blade's own y, so both fly level.
					Vector3 randomStart2 = new Vector3 (myTransform.position.x, myTransform.position.y + UnityEngine.Random.Range (-5, 5));

					// Projectile #1
					g = Instantiate (projectile1Prefab, randomStart2, Quaternion.identity);
					ProjectileStraight p2 = g.GetComponent<ProjectileStraight> ();
					p2.SetTarget (new Vector3 (horizontalTargetPosition2, g.transform.position.y));
					p2.SetSpeed (10f);
					p2.SetDirection (direction);

					// Projectile #2
					randomStart2 = new Vector3 (myTransform.position.x, myTransform.position.y + UnityEngine.Random.Range (-5, 5));
					g = Instantiate (projectile1Prefab, randomStart2, Quaternion.identity);
					p2 = g.GetComponent<ProjectileStraight> ();
					p2.SetTarget (new Vector3 (horizontalTargetPosition2, g.transform.position.y));
					p2.SetSpeed (10f);
					p2.SetDirection (direction);
					break;

				case AttackType.PROJECTILE_T4:
					// Four tail blades from projectileSource2: two at speed 5 and two at speed 12.
					g = Instantiate (projectile2Prefab, projectileSource2.position, Quaternion.identity);
					ProjectileStraight p3 = g.GetComponent<ProjectileStraight> ();
					p3.SetSpeed (5f);
					p3.SetDirection (direction);
	
					g = Instantiate (projectile2Prefab, projectileSource2.position, Quaternion.identity);
					p3 = g.GetComponent<ProjectileStraight> ();
					p3.SetSpeed (5f);
					p3.SetDirection (direction);

					g = Instantiate (projectile2Prefab, projectileSource2.position, Quaternion.identity);
					p3 = g.GetComponent<ProjectileStraight> ();
					p3.SetSpeed (12f);
					p3.SetDirection (direction);

					g = Instantiate (projectile2Prefab, projectileSource2.position, Quaternion.identity);
					p3 = g.GetComponent<ProjectileStraight> ();
					p3.SetSpeed (12f);
					p3.SetDirection (direction);
					break;
				case AttackType.PROJECTILE_T5:
					// Three tail blades aimed at the player's current height, at speed 8, a random
					// speed from 4 to 10, and a random speed from 8 to 12.
					float horizontalTargetPosition3 = direction * Mathf.Abs (myTransform.position.x - screenP1.x);
					g = Instantiate (projectile2Prefab, projectileSource2.position, Quaternion.identity);
					ProjectileStraight p4 = g.GetComponent<ProjectileStraight> ();
					p4.SetSpeed (8f);
					p4.SetDirection (direction);
					p4.SetTarget (new Vector3 (horizontalTargetPosition3, playerCharacter.transform.position.y));

					g = Instantiate (projectile2Prefab, projectileSource2.position, Quaternion.identity);
					p4 = g.GetComponent<ProjectileStraight> ();
					p4.SetSpeed (UnityEngine.Random.Range (4f, 10f));
					p4.SetDirection (direction);
					p4.SetTarget (new Vector3 (horizontalTargetPosition3, playerCharacter.transform.position.y));

					g = Instantiate (projectile2Prefab, projectileSource2.position, Quaternion.identity);
					p4 = g.GetComponent<ProjectileStraight> ();
					p4.SetSpeed (UnityEngine.Random.Range (8f, 12f));
					p4.SetDirection (direction);
					p4.SetTarget (new Vector3 (horizontalTargetPosition3, playerCharacter.transform.position.y));
					break;

				case AttackType.WHIRLPOOL1:
					// The quest flag is set if the player is in BLOW at the moment the whirlpool
					// spawns.
					if(playerCharacter.myState==PlayerCharacter.State.BLOW)
						GameManager.questIsShieldUsedOnWhirlpool = true;
					Vector3 v = new Vector3 (projectileSource1.position.x, projectileSource1.position.y);
					g = Instantiate (whirlpoolPrefab1, v, Quaternion.identity);
					ProjectileBounceAround g0 = g.GetComponent<ProjectileBounceAround>();
					g0.speed = 14f;
					g0.hDirection = direction;
					g0.bounceOnShield = false;
					// r is 0 or 1, since the maximum is excluded, so the vertical start direction
					// is up or down with equal odds.
					int r = UnityEngine.Random.Range(0, 2);
					g0.vDirection = (r == 0)? +1 : -1;
					break;
				
				case AttackType.WHIRLPOOL2:
					if(playerCharacter.myState==PlayerCharacter.State.BLOW)
						GameManager.questIsShieldUsedOnWhirlpool = true;
					// Vortex Phase #1
					Vector3 vPhase1 = new Vector3 (projectileSource1.position.x, projectileSource1.position.y);
					g = Instantiate (whirlpoolPrefab2, vPhase1, Quaternion.identity);
					ProjectileBounceAround g00 = g.GetComponent<ProjectileBounceAround>();
					g00.speed = 6f;
					g00.hDirection = direction;
					g00.bounceOnShield = false;
					g00.vDirection = -1;

					// Vortex Phase #2
					vPhase1 = new Vector3 (projectileSource1.position.x, projectileSource1.position.y);
					g = Instantiate (whirlpoolPrefab2, vPhase1, Quaternion.identity);
					g00 = g.GetComponent<ProjectileBounceAround>();
					g00.speed = 4f;
					g00.bounceOnShield = false;
					g00.hDirection = direction;
					g00.vDirection = +1;
					break;
				}
				// Shared exit for every ranged attack. Melee and rain reach ATTACK_END from their
				// own states.
				if (currentAttackType != AttackType.MELEE && currentAttackType != AttackType.RAIN_OF_BLADES) {
					canExecuteAttack = false;
					attackTimer = GameManager.GameTimer;
					stateTimer = GameManager.GameTimer;
					myState = State.ATTACK_END;
				}
				break;

			case State.ATTACK_END:
				// The quest flag is set again on every frame the boss waits here.
				if (currentAttackType == AttackType.MELEE)
					GameManager.questIsBossPerformedClaw = true;
				else if (currentAttackType == AttackType.RAIN_OF_BLADES)
					GameManager.questIsBossPerformedRainOfBlades = true;
				else if (currentAttackType == AttackType.WHIRLPOOL1 || currentAttackType == AttackType.WHIRLPOOL2)
					GameManager.questIsBossPerformedWhirlpool = true;
				else if (currentAttackType == AttackType.PROJECTILE_T1 || currentAttackType == AttackType.PROJECTILE_T2 || currentAttackType == AttackType.PROJECTILE_T3)
					GameManager.questIsBossPerformedBlackFeatherblades = true;
				else if (currentAttackType == AttackType.PROJECTILE_T5 || currentAttackType == AttackType.PROJECTILE_T4)
					GameManager.questIsBossPerformedWhiteFeatherblades = true;
				
				// Returns home only once layer 0 is back in idle. On timeout, GoIdle leaves the
				// boss wherever it is, and IDLE then sends it home.
				if (anim0.IsTag (ANIM_IDLE)) {
					GoBackToPosition ();
				} else if (GameManager.GameTimer - stateTimer > STATE_TIMEOUT) {
					GoIdle ();
				}
			break;

			case State.GRAVITATE_TO_PLAYER:
				// Follows a dashing player until GravitateToPlayerIfNeeded stops chasing, then
				// returns home.
				if (!GravitateToPlayerIfNeeded (true))
					GoBackToPosition ();
			break;

			case State.IDLE:
				// This returns from Update entirely, not just the switch, until layer 0 reaches an
				// IDLE-tagged state.
				if(!anim0.IsTag (ANIM_IDLE))
						return;

				// The animator came back to idle by itself; recording it lets the next attack of the
				// same kind send its trigger again.
				UpdateCurrentAnimation (ANIM_IDLE);
				// Resetting these every idle frame clears any damage bookkeeping before the next
				// attack.
				HarmColliders ();
				takeDamageTimer = 0f;
				damageTimer = 0f;
				diminishingReturn = 0;
				if (!GravitateToPlayerIfNeeded (true)) {
					if (myTransform.position != currentDefaultPos.position)
						GoBackToPosition ();
					else {
						// The boss may chase or return home in any game state, but picks attacks
						// only in NORMAL.
						if(GameManager.myState!=GameManager.State.NORMAL)
							break;
						if(assistant.isActive)
							break;
						RunAI ();
					}
				}
			break;

			case State.DAMAGE:
				// harmless is raised and the pending attack is cancelled, so a hit during
				// ATTACK_WAIT never fires.
				harmless = true;
				currentAttackType = AttackType.NONE;
				canExecuteAttack = false;
				isDamaged = false;

				if(!anim0.IsTag (ANIM_DAMAGE))
						ChangeAnimation (ANIM_DAMAGE);
				else {
					// Passing false means reaching the player sets ignorePlayerSpeed instead of
					// sending the boss home, which ends the chase while the DAMAGE animation
					// continues.
					GravitateToPlayerIfNeeded (false);
				
					// Leaves after 3 seconds past takeDamageTimer, or as soon as the player is not
					// dashing or is in POWERDASH_END.
					if (GameManager.GameTimer-takeDamageTimer>3f || playerCharacter.ActivePower != PlayerCharacter.PowerUp.DASH || playerCharacter.myState == PlayerCharacter.State.POWERDASH_END) {
						canBeDamaged = false;
						ignorePlayerSpeed = true;
						GoBackToPosition ();	
					}
				}
			break;

			case State.BACK_TO_POSITION:
				UnharmColliders ();
				// Returns home at 1.25 times scroll speed, with UnharmColliders called every frame
				// on the way.
				GravitateToTarget (GameManager.ScrollSpeed * 1.25f, currentDefaultPos.position);
	
				if (Vector2.Distance (currentDefaultPos.position, myTransform.position) <= 0.001f) {
					myTransform.position = currentDefaultPos.position;
					GoIdle ();
				}
			break;
		}
	}

	/// <summary>
	/// hitIndex is always forced to 0 and combo to true, whatever the caller passes.
	/// </summary>
	public override bool TakeDamage (int damage, Vector3 position, int hitIndex=0, bool combo=false){
		if(myState==State.ATTACK_MELEE)
			GameManager.questIsDamageBossDuringClaw = true;
		return base.TakeDamage(damage, position, 0, true);
	}

	void CheckHP(){
		// Update HP
		UpdateHP ();

		// Once dying, the fall runs on: the push and the death animation are given once.
		if (HP <= 0 && myState != State.DIE) {
			// While the player has no life left, HP is pinned at 1, so the boss cannot be defeated
			// on the same frame the player dies.
			if (playerCharacter.life > 0) {
				myState = State.DIE;
				ChangeAnimation (ANIM_DIE);
				canBeDamaged = false;

				// Making the rigidbody non-kinematic and pushing it up starts the fall that the
				// DIE case waits on.
				myRigidBody.isKinematic = false;
				myRigidBody.AddForce (Vector2.up * 5);
			} else
				HP = 1;
		}
	}

	/// <summary>
	/// The only place in this class that sets canExecuteAttack to true, which lets ATTACK_WAIT
	/// proceed.
	/// </summary>
	void NotifyCanExecuteAttack(){
		canExecuteAttack = true;
	}

	public override void RunAI(){
		if (playerCharacter.life == 0) {
			return;
		}
		// Example with maxHP 100: HP 76 is phase 1, 75 is phase 2, and 30 is phase 3. A ratio
		// above 1 also falls to phase 3.
		float hpPercent = (float)HP / maxHP;
		if (hpPercent <= 1f && hpPercent > 0.75f)
			currentPhase = 1;
		else if (hpPercent <= 0.75f && hpPercent > 0.3f)
			currentPhase = 2;
		else
			currentPhase = 3;

		currentAttackType = AttackType.NONE;
		switch (currentPhase) {
		case 1:
			// A NONE result leaves the boss in IDLE, and it rolls again on the next idle frame.
			if (GameManager.GameTimer-attackTimer>=4F) {
				currentAttackType = DecideToAttack (30, AttackType.MELEE, AttackType.PROJECTILE_T1);
				if (currentAttackType != AttackType.NONE)
					myState = State.ATTACK_BEGIN;
			}
		break;

		case 2:
			// Relocation takes priority: while the stay timer has run out, the boss moves before
			// it attacks.
			if (GameManager.GameTimer-positionChangeTimer>=stayOnPositionDuration) {
				int t0 = UnityEngine.Random.Range (0, positionsPhase2.Length);
				if (t0 == 0)
					stayOnPositionDuration = 30f;
				else if (t0 == 1)
					stayOnPositionDuration = 20f;
				else if (t0 == 2)
					stayOnPositionDuration = 10f;
				currentDefaultPos = positionsPhase2 [t0];
				GoBackToPosition ();
				positionChangeTimer = GameManager.GameTimer;
			} else if (GameManager.GameTimer-attackTimer>=3F) {
				currentAttackType = DecideToAttack (50, AttackType.PROJECTILE_T1, AttackType.PROJECTILE_T2, AttackType.PROJECTILE_T3, AttackType.PROJECTILE_T4);
				if (currentAttackType != AttackType.NONE)
					myState = State.ATTACK_BEGIN;
			}
		break;

		case 3:
			if (GameManager.GameTimer-positionChangeTimer>=stayOnPositionDuration) {
				int t1 = UnityEngine.Random.Range (0, positionsPhase3.Length);
				// Only indices 0 and 1 set a duration here; any other index keeps the previous
				// one.
				if (t1 == 0) {
					stayOnPositionDuration = 30f;
				} else if (t1 == 1) {
					stayOnPositionDuration = 20f;
				}
				currentDefaultPos = positionsPhase3 [t1];
				GoBackToPosition ();
				positionChangeTimer = GameManager.GameTimer;
			} else if (GameManager.GameTimer-attackTimer>=2F) {
				if (specialCounter >= specialCooldown) {
					currentAttackType = DecideToAttack (90, AttackType.WHIRLPOOL2, AttackType.RAIN_OF_BLADES);
					specialCounter = 0;
				} else {
					currentAttackType = DecideToAttack (90, AttackType.PROJECTILE_T4, AttackType.PROJECTILE_T5, AttackType.WHIRLPOOL1);
					specialCounter++;
				}

				if (currentAttackType != AttackType.NONE)
					myState = State.ATTACK_BEGIN;
			}
		break;
		}
	}

	bool GravitateToPlayerIfNeeded(bool goBackWhenReached){
		bool result = false;
		// Chases only while the player dashes and ignorePlayerSpeed is clear. It moves
		// horizontally at scroll speed and keeps its own height. The return value reports whether
		// a chase step happened.
		if (playerCharacter.ActivePower == PlayerCharacter.PowerUp.DASH && !ignorePlayerSpeed) {
			targetPos = new Vector3 (playerCharacter.transform.position.x, myTransform.position.y, myTransform.position.z);
			GravitateToTarget (GameManager.ScrollSpeed);
			result = true;
		}
		// This distance test runs on every call, against whatever targetPos currently holds, even
		// when no chase happened this call.
		float distance = Vector2.Distance (targetPos, myTransform.position);
		if (distance <= 0.5f) {
			if (goBackWhenReached)
				GoBackToPosition ();
			else
				ignorePlayerSpeed = true;
		}
		return result;
	}

	void GoBackToPosition(){
		// Only switches state; the movement itself happens in the BACK_TO_POSITION case.
		canBeDamaged=false;
		myState=State.BACK_TO_POSITION;
	}

	void GoIdle(){
		// Restores vulnerability and re-enables the dash chase after an attack, timeout or return.
		harmless=false;
		canBeDamaged=true;
		myState=State.IDLE;
		ignorePlayerSpeed=false;
	}

	bool GravitateToTarget(float speed, Vector3 target){
		bool finished=false;
		// MoveTowards never overshoots and lands exactly on the target once within one step, which
		// makes the zero-distance test reliable. At speed 10 and 0.02 s per frame, each step is
		// 0.2 units.
		myTransform.position=Vector3.MoveTowards(myTransform.position, target, speed * Time.deltaTime);
		if (Vector3.Distance (myTransform.position, target) == 0) {
			finished=true;
		}
		return finished;
	}

	void GravitateToTarget(float speed){
		// Same step toward the targetPos field, without reporting arrival.
		myTransform.position=Vector3.MoveTowards(myTransform.position, targetPos, speed * Time.deltaTime);
	}

	void FakeDamage(int hitPrefabIndex, Vector3 position){
		// Spawns only a hit effect, without calling TakeDamage.
		Instantiate(hitPrefab[hitPrefabIndex], position, Quaternion.identity);
	}

	void OnTriggerEnter2D(Collider2D other){

		// Cleared on every trigger entry, so isDamaged reflects only the last contact processed
		// before Update.
		isDamaged = false;

		if (other.tag == GameConstants.TAG_PLAYER) {
			// Player contact hurts the boss only while the player's active power is DASH.
			if (playerCharacter.ActivePower==PlayerCharacter.PowerUp.DASH) {
				if (canBeDamaged){
					isDamaged = TakeDamage(playerCharacter.OffensivePower, other.transform.position, 0, true);
				}else{
					FakeDamage(0, other.transform.position);
				}
			}
			if(myState==State.ATTACK_MELEE){
				GameManager.questIsAvoidClaw = false;
				if(playerCharacter.ActivePower==PlayerCharacter.PowerUp.SHIELD){
					GameManager.questIsShieldUsedOnClaw = true;
				}
			}
		}

		if (other.tag == GameConstants.TAG_PLAYER_BULLET) {
			Projectile p = other.GetComponent<Projectile>();
			if (canBeDamaged) {
				isHit = TakeDamage(p.damage, p.transform.position, 0, true);
				GameManager.questIsDamageBossWithSpitoon = true;
			}
			else
				FakeDamage(0, other.transform.position);
			// Player bullets are destroyed whether or not they did damage.
			Destroy(other.gameObject);
		}

		// This name check applies to any collider, whatever its tag.
		if (other.name.StartsWith (GameConstants.NAME_BLACK_FEATHERBLADE))
			GameManager.questIsDamageBossWithBlackFeatherblade = true;

	}

	void OnTriggerStay2D(Collider2D other){
		// Calls TakeDamage on every physics step of overlap with a dashing player, without
		// checking canBeDamaged here and without setting isDamaged.
		if (other.tag == GameConstants.TAG_PLAYER && playerCharacter.ActivePower==PlayerCharacter.PowerUp.DASH)
			TakeDamage(playerCharacter.OffensivePower, playerCharacter.transform.position, 0, true);
	}
		
	void PlaySound(SoundManager.SfxIndex i){
		SoundManager.PlaySfx (i, myAudio);
	}
}
