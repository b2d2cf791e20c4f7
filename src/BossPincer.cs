/*
 * Runs a boss as a per-frame state machine. Update pauses the animator while the game is paused,
 * reads three animator layers, applies any hits through CheckHit, and then acts on currentState.
 * The boss waits unseen, walks in, plays an intro and settles in IDLE, where RunAI sets a phase
 * from the HP ratio and picks an attack. Each attack passes through ATTACK_BEGIN, ATTACK_WAIT,
 * ATTACK and ATTACK_END, gated by pincer-layer tags. The InvokeRepeating callbacks AcidSpit and
 * WaterBullet count down bulletsFired, which Update watches to end those attacks. When HP reaches
 * zero the DIE steps run in order, and the last one saves a win count in PlayerPrefs.
 */
using UnityEngine;

public class BossPincer : Boss
{
    /// <summary>
    /// Update's outer switch runs once per frame on currentState. The three GO_TO states and DIE
    /// also step through introPhase or diePhase sub-steps. STAGGER_HARD, GRAVITATE_TO_PLAYER,
    /// APPEAR and DIE_END have no case in Update, so setting one of them would leave the boss doing
    /// nothing.
    /// </summary>
    public enum State
    {
        INVISIBLE,
        GO_TO_INITIAL_POS,
        GO_TO_PHASE3_POS,
        GO_TO_PHASE4_POS,
        APPEAR,
        INTRO,
        WAIT_FOR_IDLE,
        IDLE,
        GRAVITATE_TO_PLAYER,
        STAGGER,
        STAGGER_HARD,
        ATTACK_BEGIN,
        ATTACK_WAIT,
        ATTACK,
        ATTACK_END,
        BACK_TO_POSITION,
        DIE,
        DIE_END,
    }


    /// <summary>
    /// These strings serve twice: as animator parameter names passed to SetTrigger, SetInteger and
    /// SetFloat, and as state tags tested with IsTag. Renaming one must match both the parameter
    /// and the tag in the animator controller.
    /// </summary>
    const string ANIM_TRIGGER_STAGGER = "STAGGER";
    const string ANIM_TRIGGER_IDLE = "IDLE";
    const string ANIM_TRIGGER_STAGGER_END = "STAGGER_END";
    const string ANIM_FLOAT_WALK_SPEED = "WALK_SPEED";
    const string ANIM_INT_DIRECTION = "DIRECTION";
    const string ANIM_TRIGGER_GRAB_PREP = "GRAB_PREP";
    const string ANIM_TRIGGER_BASH_PREP = "BASH_PREP";
    const string ANIM_TRIGGER_GRAB = "GRAB";
    const string ANIM_TRIGGER_BASH = "BASH";
    const string ANIM_TRIGGER_DEAD = "DEAD";
    const string ANIM_TRIGGER_BASH_END = "BASH_END";
    const string ANIM_TRIGGER_INTRO = "INTRO";
    const string ANIM_TRIGGER_INTRO_END = "INTRO_END";
    const string ANIM_TRIGGER_BULLET_PREP = "BULLET_PREP";
    const string ANIM_TRIGGER_BULLET = "BULLET";
    const string ANIM_INT_BULLET_COUNT = "BULLET_COUNT";
    const string ANIM_TRIGGER_ACID_SPIT = "ACID_SPIT";
    const string ANIM_INT_SPIT_COUNT = "SPIT_COUNT";

    /// <summary>
    /// These are indices into both the animator's layers and the animState array. The array is
    /// sized by ANIM_LAYER_COUNT, so a new layer needs the count raised as well.
    /// </summary>
    const int ANIM_LAYER_BASE = 0;
    const int ANIM_LAYER_LEGS = 1;
    const int ANIM_LAYER_PINCERS = 2;
    const int ANIM_LAYER_BODY = 3;
    const int ANIM_LAYER_COUNT = 4;

    /// <summary>
    /// The direction is multiplied into the acid spit's horizontal force and passed to every
    /// straight projectile. It is also sent to the animator, so the sign decides which way shots
    /// travel.
    /// </summary>
    const int DIRECTION_WEST = -1;
    const int DIRECTION_EAST = 1;

    /// <summary>
    /// These are the waypoints for the entrance walks. The cutscene points are where the boss turns
    /// around during a phase change, and the three phase points are its resting spots in IDLE.
    /// </summary>
    public Transform cutscenePosition1;
    public Transform cutscenePosition2;
    public Transform phase1Position;
    public Transform phase2Position;
    public Transform phase3Position;

    public ParticleSystem sandDust;
    public GameObject pincerBombPrefab;
    public GameObject pincerBulletPrefab;
    public GameObject pincerAcidSpitPrefab;

    public Transform acidSpitSource;
    public Transform projectileSource1;
    public Transform projectileSource2;

    /// <summary>
    /// During the phase 3 and 4 walks this marker is shifted six units in its own local frame. A
    /// player who is not riding is then carried onto it.
    /// </summary>
    public Transform playerPosition;
    public Transform core;
    
    /// <summary>
    /// In DIE the ride is ejected, and it is only activated when phase 4 begins.
    /// </summary>
    public PlayerRide playerRide;

    /// <summary>
    /// This is the number of seconds on GameManager.GameTimer that ATTACK_WAIT will wait for its
    /// animator tag before it forces ATTACK anyway.
    /// </summary>
    const float MAX_ATTACK_WAIT_TIME = 30f;

    /// <summary>
    /// This guard keeps the win count in DIE step 2 from being added more than once.
    /// </summary>
    public bool isDied = false;

    /// <summary>
    /// Update refills this array each frame, before any state logic runs, so every IsTag check
    /// reads this frame's animator state.
    /// </summary>
    AnimatorStateInfo[] animState;

    SpriteRenderer[] sprites;

    int currentDirection;
    State currentState;
    /// <summary>
    /// This is the state to return to when STAGGER ends. Stagger only fires from IDLE, so it always
    /// holds IDLE.
    /// </summary>
    State nextState;
    /// <summary>
    /// This is the sub-step counter shared by all three GO_TO states. RunAI resets it to 0 before
    /// starting the phase 3 or phase 4 walk.
    /// </summary>
    int introPhase;

    /// <summary>
    /// Despite its name, this counts the shots still to fire. ATTACK_BEGIN sets it to 10 or 5, each
    /// AcidSpit or WaterBullet call lowers it by one, and ATTACK ends the attack when it reaches 0
    /// or below.
    /// </summary>
    int bulletsFired;

    /// <summary>
    /// This is the GameTimer stamp taken when an attack enters ATTACK_WAIT, and it is used for the
    /// MAX_ATTACK_WAIT_TIME timeout.
    /// </summary>
    float attackWaitTimer;

    /// <summary>
    /// This is the step counter for the DIE sequence. Once it reaches 3, no case matches and the
    /// DIE state does nothing more.
    /// </summary>
    int diePhase;

    // Use this for initialization
    void Start()
    {
        // The base setup runs first, because the lines below rely on members it provides, such as
        // myAnim and myTransform.
        base.Start();

        currentState = State.INVISIBLE;

        // The array has one slot per animator layer. It is filled in Update, never here.
        animState = new AnimatorStateInfo[ANIM_LAYER_COUNT];

        EnableColliders();

        currentDirection = DIRECTION_EAST;

        // GO_TO_INITIAL_POS snaps the boss to this point when it arrives, and IDLE later drifts
        // back toward it.
        currentDefaultPos = phase1Position;

        currentPhase = 1;
        introPhase = 0;

        sprites = GetComponentsInChildren<SpriteRenderer>(true);

        // This loads how many times the boss has been beaten before. DIE adds one to it and writes
        // it back under the same key.
        DieCount = PlayerPrefs.GetInt(GameConstants.QUEST_BEAT_PINCER, 0);


        diePhase = 0;
    }

    /// <summary>
    /// This is started with InvokeRepeating at a one-second interval when an entrance or phase walk
    /// begins. The walk cancels it once it reaches its second leg, and DIE cancels it too.
    /// </summary>
    void Intro_Sfx()
    {
        SoundManager.PlaySfx(SoundManager.SfxIndex.EARTH_BASH);
    }
    // Update is called once per frame
    void Update()
    {
        // While paused, the animator is switched off and the whole frame is skipped, including hit
        // checks, so no state advances until play resumes.
        if (GameManager.Paused)
        {
            myAnim.enabled = false;
            return;
        }
        else
        {
            myAnim.enabled = true;
        }

        // The body layer is not read here, and only the pincer, base and legs slots are refreshed.
        animState[ANIM_LAYER_PINCERS] = myAnim.GetCurrentAnimatorStateInfo(ANIM_LAYER_PINCERS);
        animState[ANIM_LAYER_BASE] = myAnim.GetCurrentAnimatorStateInfo(ANIM_LAYER_BASE);
        animState[ANIM_LAYER_LEGS] = myAnim.GetCurrentAnimatorStateInfo(ANIM_LAYER_LEGS);


        // Hits are handled before the state switch, so a killing hit can move currentState to DIE
        // and that step runs in this same frame.
        CheckHit();

        switch (currentState)
        {
            // DIE moves one step per frame at most. Step 0 stops the repeating callbacks, step 1
            // waits for the platform input mode, and step 2 records the win.
            case State.DIE:
                {
                    switch(diePhase)
                    {
                        // Cancelling here stops spits, bullets or intro sounds that were still
                        // scheduled when the killing hit landed.
                        case 0:
                            {
                                CancelInvoke("WaterBullet");
                                CancelInvoke("Intro_Sfx");
                                CancelInvoke("AcidSpit");
                                SocialPlatform.UnlockAchievement(GameConstants.ACHIEVEMENT_CLAW_DADDY);

                                diePhase++;

                                // A riding player is ejected, and step 1 then waits until the
                                // input mode has become platforms before moving on.
                                if (GameManager.myInputMode == GameManager.InputMode.MODE_RIDE)
                                {
                                    playerRide.Eject();
                                }
                            }
                            break;

                        // This step can sit here for many frames. It only advances once
                        // GameManager reports MODE_PLATFORMS, for example after the eject
                        // finishes.
                        case 1:
                            {
                                if (GameManager.myInputMode == GameManager.InputMode.MODE_PLATFORMS)
                                {
                                    GameManager.myState = GameManager.State.ESCAPE_SPECIAL_START;
                                    diePhase++;
                                }
                            }
                            break;

                        // isDied makes the PlayerPrefs increment happen once, even if this object
                        // re-enters the sequence.
                        case 2:
                            {
                                if (!isDied)
                                {
                                    DieCount++;
                                    PlayerPrefs.SetInt(GameConstants.QUEST_BEAT_PINCER, DieCount);
                                    isDied = true;
                                    diePhase++;
                                }
                            }
                            break;
                    }
                }
                break;
            // canBeDamaged is false while the boss is unseen, so CheckHit ignores dashes and
            // bullets until IDLE turns it back on.
            case State.INVISIBLE:
                canBeDamaged = false;
                // The boss stays hidden until more than ten trees have been passed. The count is
                // then only checked again while in this state.
                if (GameManager.TreesPassed > 10)
                {
                    // A negative x scale mirrors the sprite for the first leg of the walk.
                    // GO_TO_INITIAL_POS flips it back to 1 at the cutscene point.
                    myTransform.localScale = new Vector3(-1, 1, 1);
                    currentState = State.GO_TO_INITIAL_POS;
                    hpBarUI.myState = HPBar.State.APPEAR;
                    UnharmColliders();

                    // A delay of 0 plays the sound at once and then every second until the walk
                    // reaches its second leg.
                    InvokeRepeating("Intro_Sfx", 0, 1f);
                }
                break;
            // This is the phase 4 entrance. The boss walks to cutscene point 2, pulls a non-riding
            // player to a marker six units the other way, and then walks to phase2Position, facing
            // west.
            case State.GO_TO_PHASE4_POS:
                {
                    canBeDamaged = false;
                    switch (introPhase)
                    {
                        case 0:
                            {
                                Walk();
                                GameManager.Earthquake(2.75f);
                                // MoveToPoint returns false only once the boss already sits on the
                                // target. At 4 units per second and a 0.02 s frame, that is 0.08
                                // units per frame.
                                if (!MoveToPoint(4, cutscenePosition2.position))
                                {
                                    introPhase = 2;
                                    // This moves the marker six units along its own negative x
                                    // axis. It is the mirror of the +6 shift used in the phase 3
                                    // walk.
                                    playerPosition.Translate(Vector2.right * -6f, playerPosition.transform);

                                    // A riding player skips step 1, because introPhase was already
                                    // set to 2 above. Only a player who is not riding is moved by
                                    // hand.
                                    if (!playerCharacter.GetRideMode())
                                    {
                                        introPhase = 1;
                                        // The player's body is made kinematic so physics cannot
                                        // push it while step 1 moves it by hand. Step 1 turns
                                        // physics back on once the player arrives.
                                        playerCharacter.GetComponent<Rigidbody2D>().isKinematic = true;
                                        // Zeroing both power values ends an active dash before the
                                        // player is glided to the marker.
                                        if (playerCharacter.ActivePower == PlayerCharacter.PowerUp.DASH)
                                        {
                                            playerCharacter.powerDuration = 0;
                                            playerCharacter.powerEndurance = 0;
                                        }
                                        playerCharacter.Glide();
                                    }

                                }
                            }
                            break;
                        // This moves the player toward the marker at GameManager.ScrollSpeed units
                        // per second. MoveTowards lands exactly on the target, so the exact
                        // zero-distance check below does eventually pass.
                        case 1:
                            {
                                playerCharacter.transform.position = Vector3.MoveTowards(playerCharacter.transform.position, playerPosition.transform.position, GameManager.ScrollSpeed * Time.deltaTime);

                                if (Vector2.Distance(playerCharacter.transform.position, playerPosition.transform.position)==0f)
                                {
                                    playerCharacter.GetComponent<Rigidbody2D>().isKinematic = false;
                                    introPhase = 2;
                                }
                            }
                            break;
                        case 2:
                            {
                                // Scale 1 faces the boss the other way for the walk to
                                // phase2Position. Once it arrives it snaps there, sets the
                                // direction to west and goes to IDLE.
                                Walk();
                                CancelInvoke("Intro_Sfx");
                                myTransform.localScale = new Vector3(1, 1, 1);
                                if (!MoveToPoint(3, phase2Position.position))
                                {
                                    currentDefaultPos = phase2Position;
                                    myTransform.position = currentDefaultPos.position;
                                    currentState = State.IDLE;
                                    currentDirection = DIRECTION_WEST;
                                }
                            }
                            break;
                    }

                }
                break;
            // This is the phase 3 entrance, which mirrors the phase 4 walk. It uses cutscene point
            // 1, shifts the marker by +6, ends at phase3Position and faces east.
            case State.GO_TO_PHASE3_POS:
                {
                    canBeDamaged = false;
                    switch(introPhase)
                    {
                        case 0:
                            {
                                Walk();
                                GameManager.Earthquake(2.75f);
                                if(!MoveToPoint(4, cutscenePosition1.position))
                                {
                                    introPhase = 2;
                                    // The marker is moved six units along its own x axis.
                                    playerPosition.Translate(Vector2.right *6f, playerPosition.transform);

                                    if(!playerCharacter.GetRideMode())
                                    {
                                        introPhase = 1;
                                        playerCharacter.GetComponent<Rigidbody2D>().isKinematic = true;
                                        if(playerCharacter.ActivePower == PlayerCharacter.PowerUp.DASH)
                                        {
                                            playerCharacter.powerDuration = 0;
                                            playerCharacter.powerEndurance = 0;
                                        }
                                        playerCharacter.Glide();
                                    }
                                    
                                }
                            }
                            break;
                        case 1:
                            {
                                // Unlike the phase 4 walk, the step here is a fixed 0.1 units per
                                // frame rather than being scaled by deltaTime. How fast the player
                                // arrives therefore depends on frame rate.
                                playerCharacter.transform.position = Vector3.MoveTowards(playerCharacter.transform.position, playerPosition.transform.position, 0.1f);

                                if(Vector2.Distance(playerCharacter.transform.position, playerPosition.transform.position)==0f)
                                {
                                    playerCharacter.GetComponent<Rigidbody2D>().isKinematic = false;
                                    introPhase = 2;
                                }
                            }
                            break;
                        case 2:
                            {
                                Walk();
                                CancelInvoke("Intro_Sfx");
                                // A negative scale mirrors the boss for the walk back to
                                // phase3Position, and currentDirection is set to east on arrival.
                                myTransform.localScale = new Vector3(-1, 1, 1);
                                if(!MoveToPoint(3, phase3Position.position))
                                {
                                    currentDefaultPos = phase3Position;
                                    myTransform.position = currentDefaultPos.position;
                                    currentState = State.IDLE;
                                    currentDirection = DIRECTION_EAST;
                                }
                            }
                            break;
                    }
                    
                }
                break;
            // This is the first entrance. Step 0 walks from behind the scene to cutscene point 2,
            // and step 1 walks to phase1Position, then triggers the intro animation.
            case State.GO_TO_INITIAL_POS:
                {
                    canBeDamaged = false;
                    switch(introPhase)
                    {
                        case 0:
                            {
                                Walk();
                                GameManager.Earthquake(2.75f);
                                // The sprites are drawn on the Background2 layer at order 100
                                // while the boss walks in the background, and step 1 moves them
                                // back to the Player layer.
                                MoveToLayer("Background2", 100);
                                if (!MoveToPoint(4, cutscenePosition2.position))
                                {
                                    // Scale 1 turns the boss around at the cutscene point before
                                    // it walks forward.
                                    myTransform.localScale = new Vector3(1, 1, 1);
                                    introPhase = 1;
                                }
                            }
                            break;
                        case 1:
                            {
                                Walk();
                                CancelInvoke("Intro_Sfx");
                                MoveToLayer("Player", 0);
                                if (!MoveToPoint(3, phase1Position.position))
                                {
                                    // currentDefaultPos is still phase1Position from Start at this
                                    // point, so the snap removes any leftover distance to the
                                    // target it just reached.
                                    myTransform.position = currentDefaultPos.position;
                                    myAnim.SetTrigger(ANIM_TRIGGER_INTRO);
                                    currentState = State.INTRO;
                                    currentDirection = DIRECTION_WEST;
                                }
                            }
                            break;
                    }
                    
                }
                break;
            // The intro ends when the pincer layer enters a state tagged INTRO_END. WAIT_FOR_IDLE
            // then waits for the IDLE tag before the fight starts.
            case State.INTRO:
                {
                    canBeDamaged = false;
                    if (animState[ANIM_LAYER_PINCERS].IsTag(ANIM_TRIGGER_INTRO_END))
                    {
                        currentState = State.WAIT_FOR_IDLE;
                    }
                }
                break;
            // HarmColliders is only called once the pincer layer shows IDLE, so it happens after
            // the intro animation has settled.
            case State.WAIT_FOR_IDLE:
                {
                    if (animState[ANIM_LAYER_PINCERS].IsTag(ANIM_TRIGGER_IDLE))
                    {
                        HarmColliders();
                        currentState = State.IDLE;
                    }
                }
                break;
            // While the boss is still drifting back to currentDefaultPos, RunAI is not called and
            // UnharmColliders is used instead. With a scroll speed of 3, the drift runs at 6 units
            // per second.
            case State.IDLE:
                {
                    canBeDamaged = true;
                    if (MoveToPoint(GameManager.ScrollSpeed * 2, currentDefaultPos.position))
                    {
                        UnharmColliders();
                    }
                    else
                    {
                        HarmColliders();
                        RunAI();
                    }
                    // Walk runs every IDLE frame, so the walk blend follows the scroll speed even
                    // while the boss stands still.
                    Walk();
                }
                break;
            // The stagger trigger is set each frame until the base layer shows STAGGER or
            // STAGGER_END. It is not set again once the animation is running.
            case State.STAGGER:
                {
                    Walk();
                    if (!animState[ANIM_LAYER_BASE].IsTag(ANIM_TRIGGER_STAGGER)
                        && !animState[ANIM_LAYER_BASE].IsTag(ANIM_TRIGGER_STAGGER_END))
                    {
                        myAnim.SetTrigger(ANIM_TRIGGER_STAGGER);
                    }

                    // The stagger ends on either the STAGGER_END or the IDLE tag. The IDLE check
                    // covers an animator that reached idle without the end-tagged state being
                    // observed.
                    if (animState[ANIM_LAYER_BASE].IsTag(ANIM_TRIGGER_STAGGER_END)
                        || animState[ANIM_LAYER_BASE].IsTag(ANIM_TRIGGER_IDLE))
                    {
                        currentState = nextState;
                    }
                }
                break;
            // ATTACK_BEGIN lasts exactly one frame for each listed attack. It sets animator
            // triggers, fills bulletsFired where needed and stamps attackWaitTimer for the
            // ATTACK_WAIT timeout.
            case State.ATTACK_BEGIN:
                {
                    switch (currentAttackType)
                    {
                        case AttackType.ACID_WATER_COMBO:
                            {
                                Walk();
                                // The combo sets both the bullet-prep and acid-spit triggers, then
                                // spits ten times through AcidSpit while ATTACK fires bombs.
                                bulletsFired = 10;
                                currentState = State.ATTACK_WAIT;
                                myAnim.SetTrigger(ANIM_TRIGGER_BULLET_PREP);
                                DisableColliders();
                                attackWaitTimer = GameManager.GameTimer;

                                // SPIT_COUNT mirrors bulletsFired and is lowered by AcidSpit as
                                // each spit goes out.
                                myAnim.SetTrigger(ANIM_TRIGGER_ACID_SPIT);
                                myAnim.SetInteger(ANIM_INT_SPIT_COUNT, bulletsFired);
                            }
                            break;
                        case AttackType.ACID_SPIT_T1:
                            {
                                Walk();
                                bulletsFired = 10;
                                currentState = State.ATTACK_WAIT;
                                attackWaitTimer = GameManager.GameTimer;
                                myAnim.SetTrigger(ANIM_TRIGGER_ACID_SPIT);
                                myAnim.SetInteger(ANIM_INT_SPIT_COUNT, bulletsFired);
                            }
                            break;
                        case AttackType.CLAW_GRAB:
                            {
                                Walk();
                                myAnim.SetTrigger(ANIM_TRIGGER_GRAB_PREP);
                                DisableColliders();
                                currentState = State.ATTACK_WAIT;
                                attackWaitTimer = GameManager.GameTimer;
                            }
                            break;
                        // Root sets the walk speed to 0, so during a bash the boss stops walking
                        // and only follows the player's x position through ScrollWithBackground.
                        case AttackType.CLAW_BASH:
                            {
                                Root();
                                ScrollWithBackground();
                                myAnim.SetTrigger(ANIM_TRIGGER_BASH_PREP);
                                DisableColliders();
                                currentState = State.ATTACK_WAIT;
                                attackWaitTimer = GameManager.GameTimer;
                            }
                            break;
                        // Both bullet attacks share this setup of five volleys. They differ only
                        // in the repeat interval chosen in ATTACK_WAIT.
                        case AttackType.WATER_BULLET:
                        case AttackType.WATER_BULLET2:
                            {
                                Walk();
                                myAnim.SetTrigger(ANIM_TRIGGER_BULLET_PREP);
                                DisableColliders();
                                currentState = State.ATTACK_WAIT;
                                bulletsFired = 5;
                                myAnim.SetInteger(ANIM_INT_BULLET_COUNT, bulletsFired);
                                attackWaitTimer = GameManager.GameTimer;
                            }
                            break;
                        case AttackType.WATER_BOMB:
                            {
                                Walk();
                                myAnim.SetTrigger(ANIM_TRIGGER_BULLET_PREP);
                                DisableColliders();
                                currentState = State.ATTACK_WAIT;

                                attackWaitTimer = GameManager.GameTimer;
                            }
                            break;
                        // Any other attack type only restamps the timer and stays in ATTACK_BEGIN.
                        // RunAI does not run again until currentState is IDLE.
                        default:
                            {
                                attackWaitTimer = GameManager.GameTimer ;
                            }
                            break;
                    }
                }
                break;
            // Each attack waits here for its pincer-layer tag and then moves to ATTACK. The
            // timeout check after the switch forces ATTACK after 30 s, whatever the tag.
            case State.ATTACK_WAIT:
                {
                    // This is read again from the animator, though Update already read the same
                    // layer at the start of this frame.
                    animState[ANIM_LAYER_PINCERS] = myAnim.GetCurrentAnimatorStateInfo(ANIM_LAYER_PINCERS);
                    switch (currentAttackType)
                    {
                        case AttackType.ACID_WATER_COMBO:
                            {
                                Walk();
                                if (animState[ANIM_LAYER_PINCERS].IsTag(ANIM_TRIGGER_BULLET))
                                {
                                    // The first spit comes after one second and then every 0.75 s.
                                    // Ten spits therefore take about 7.75 s.
                                    InvokeRepeating("AcidSpit", 1, 0.75f);
                                    EnableColliders();

                                    // BULLET_COUNT is set to 1 as a flag that tells ATTACK to keep
                                    // firing bomb pairs until the BULLET tag clears it.
                                    myAnim.SetInteger(ANIM_INT_BULLET_COUNT, 1);
                                    currentState = State.ATTACK;
                                }

                            }
                            break;
                        case AttackType.ACID_SPIT_T1:
                            {
                                Walk();
                                // The acid spit does not wait for an animator tag. It starts its
                                // callback and enters ATTACK on the same frame.
                                InvokeRepeating("AcidSpit", 1, 0.75f);
                                currentState = State.ATTACK;
                            }
                            break;
                        case AttackType.CLAW_GRAB:
                            {
                                Walk();
                                if (animState[ANIM_LAYER_PINCERS].IsTag(ANIM_TRIGGER_GRAB))
                                {
                                    EnableColliders();
                                    currentState = State.ATTACK;
                                }

                            }
                            break;
                        case AttackType.CLAW_BASH:
                            {
                                ScrollWithBackground();
                                if (animState[ANIM_LAYER_PINCERS].IsTag(ANIM_TRIGGER_BASH))
                                {
                                    EnableColliders();
                                    currentState = State.ATTACK;
                                }
                            }
                            break;
                        case AttackType.WATER_BULLET:
                            {
                                Walk();
                                if (animState[ANIM_LAYER_PINCERS].IsTag(ANIM_TRIGGER_BULLET))
                                {
                                    EnableColliders();
                                    currentState = State.ATTACK;
                                    // Volleys start at once and repeat every 0.4 s. The fifth and
                                    // last comes at 1.6 s, after which WaterBullet leaves
                                    // bulletsFired at 0.
                                    InvokeRepeating("WaterBullet", 0, 0.4f);
                                }
                            }
                            break;
                        case AttackType.WATER_BULLET2:
                            {
                                Walk();
                                if (animState[ANIM_LAYER_PINCERS].IsTag(ANIM_TRIGGER_BULLET))
                                {
                                    EnableColliders();
                                    currentState = State.ATTACK;
                                    // This is the same five volleys at one-second spacing, so the
                                    // last comes at 4 s.
                                    InvokeRepeating("WaterBullet", 0, 1f);
                                }
                            }
                            break;
                        case AttackType.WATER_BOMB:
                            {
                                Walk();
                                if (animState[ANIM_LAYER_PINCERS].IsTag(ANIM_TRIGGER_BULLET))
                                {
                                    EnableColliders();

                                    // As in the combo, the count is set to 1 so the animator knows
                                    // a shot is pending. ATTACK clears it when it sees the BULLET
                                    // tag.
                                    myAnim.SetInteger(ANIM_INT_BULLET_COUNT, 1);
                                    currentState = State.ATTACK;
                                }
                            }
                            break;
                    }

                }
                // The timeout uses GameManager.GameTimer. When it fires, no InvokeRepeating is
                // started, so a bullet attack forced here has nothing lowering bulletsFired.
                if (GameManager.GameTimer - attackWaitTimer >= MAX_ATTACK_WAIT_TIME
                    && currentState != State.ATTACK)
                {
                    EnableColliders();
                    currentState = State.ATTACK;
                }
                break;
            // ATTACK runs until its end condition is met. Spit and bullet attacks end when
            // bulletsFired runs out, claws end when the pincer layer returns to IDLE, and the bomb
            // ends on the BULLET tag.
            case State.ATTACK:
                {
                    switch (currentAttackType)
                    {
                        case AttackType.ACID_WATER_COMBO:
                            {
                                // While BULLET_COUNT is above 0, a pair of bombs is spawned each
                                // frame. The count is set to 0 as soon as the BULLET tag is seen,
                                // which can happen on the first ATTACK frame.
                                if (myAnim.GetInteger(ANIM_INT_BULLET_COUNT) > 0)
                                {
                                    PincerBomb();
                                }

                                if (animState[ANIM_LAYER_PINCERS].IsTag(ANIM_TRIGGER_BULLET))
                                {
                                    myAnim.SetInteger(ANIM_INT_BULLET_COUNT, 0);
                                }

                                // The combo ends only when the spit count is used up, not when the
                                // bombs stop.
                                if (bulletsFired <= 0)
                                {
                                    CancelInvoke("AcidSpit");
                                    myAnim.SetInteger(ANIM_INT_SPIT_COUNT, 0);
                                    currentState = State.ATTACK_END;
                                }

                            }
                            break;
                        case AttackType.ACID_SPIT_T1:
                            {
                                if (bulletsFired <= 0)
                                {
                                    CancelInvoke("AcidSpit");
                                    myAnim.SetInteger(ANIM_INT_SPIT_COUNT, 0);
                                    currentState = State.ATTACK_END;
                                }
                            }
                            break;
                        // During the grab the boss keeps walking and tracks the player's x
                        // position until the pincers are idle again.
                        case AttackType.CLAW_GRAB:
                            {
                                Walk();
                                ScrollWithBackground();

                                if (animState[ANIM_LAYER_PINCERS].IsTag(ANIM_TRIGGER_IDLE))
                                {
                                    currentState = State.ATTACK_END;
                                }
                            }
                            break;
                        // A bash keeps the boss rooted while it follows the player's x position.
                        case AttackType.CLAW_BASH:
                            {
                                Root();
                                ScrollWithBackground();

                                if (animState[ANIM_LAYER_PINCERS].IsTag(ANIM_TRIGGER_IDLE))
                                {
                                    currentState = State.ATTACK_END;
                                }
                            }
                            break;
                        // bulletsFired is lowered by WaterBullet, not here. BULLET_COUNT is set to
                        // 0 and the callback is cancelled so no extra volley follows.
                        case AttackType.WATER_BULLET:
                        case AttackType.WATER_BULLET2:
                            {
                                if (bulletsFired <= 0)
                                {
                                    myAnim.SetInteger(ANIM_INT_BULLET_COUNT, 0);
                                    CancelInvoke("WaterBullet");
                                    currentState = State.ATTACK_END;
                                }

                            }
                            break;
                        case AttackType.WATER_BOMB:
                            {
                                // A pair of bombs is spawned every frame until the BULLET tag is
                                // seen. When ATTACK was reached through that tag, the same frame
                                // usually ends it after one pair.
                                PincerBomb();
                                if (animState[ANIM_LAYER_PINCERS].IsTag(ANIM_TRIGGER_BULLET))
                                {
                                    myAnim.SetInteger(ANIM_INT_BULLET_COUNT, 0);
                                    currentState = State.ATTACK_END;
                                }
                            }
                            break;

                    }
                }
                break;
            // attackTimer is restamped every frame here, so RunAI's cooldown of 2 to 4 seconds
            // counts from when the boss leaves ATTACK_END.
            case State.ATTACK_END:
                {
                    attackTimer = GameManager.GameTimer;

                    switch (currentAttackType)
                    {
                        case AttackType.CLAW_GRAB:
                            {
                                // This records that a grab was performed. CheckHit uses it to
                                // clear the avoid-grab quest flag if the player is touched during
                                // a grab.
                                GameManager.questIsPerformedClawGrab = true;
                                UnharmColliders();
                                if (animState[ANIM_LAYER_PINCERS].IsTag(ANIM_TRIGGER_IDLE))
                                {
                                    currentState = State.IDLE;

                                }
                            }
                            break;
                        case AttackType.CLAW_BASH:
                            {
                                GameManager.questIsPerformedClawBash = true;
                                Root();
                                UnharmColliders();
                                ScrollWithBackground();

                                if (animState[ANIM_LAYER_PINCERS].IsTag(ANIM_TRIGGER_IDLE))
                                {
                                    currentState = State.IDLE;
                                }
                            }
                            break;
                        // All the projectile attacks wait here only for the pincer layer's IDLE
                        // tag before returning to IDLE.
                        default:
                            {
                                if (animState[ANIM_LAYER_PINCERS].IsTag(ANIM_TRIGGER_IDLE))
                                {
                                    currentState = State.IDLE;
                                }
                            }
                            break;

                    }

                }
                break;

        }
    }

    /// <summary>
    /// This is called by InvokeRepeating during acid attacks. Each call spawns one spit and lowers
    /// bulletsFired and SPIT_COUNT by one.
    /// </summary>
    void AcidSpit()
    {
        GameObject projectile = Instantiate(pincerAcidSpitPrefab, acidSpitSource.position, Quaternion.identity);

        SoundManager.PlaySfx(SoundManager.SfxIndex.SPITOON);

        projectile.GetComponent<Rigidbody2D>().isKinematic = false;

        // The integer Random.Range excludes its upper bound, so the horizontal speed is 4 to 10
        // times the direction and the vertical speed is 8 to 12. For example, rolls of 3 and 6
        // with east give an impulse of (6, 9).
        projectile.GetComponent<Rigidbody2D>().AddForce(new Vector2((3+Random.Range(1,8)) * currentDirection , 3+Random.Range(5,10)), ForceMode2D.Impulse);

        // This can go below zero if the callback runs after the count is spent. ATTACK checks for
        // values at or below zero, not for an exact zero.
        bulletsFired--;
        myAnim.SetInteger(ANIM_INT_SPIT_COUNT, bulletsFired);

        GameManager.questIsPerformedAcidSpit = true;
    }
    /// <summary>
    /// Each volley spawns one bullet at each of the two projectile sources, both heading in
    /// currentDirection. It then lowers bulletsFired by one.
    /// </summary>
    void WaterBullet()
    {
        GameObject projectile = Instantiate(pincerBulletPrefab, projectileSource1.position, Quaternion.identity);
        ProjectileStraight projectileStraight = projectile.GetComponent<ProjectileStraight>();
        projectileStraight.SetDirection(currentDirection);
        SoundManager.PlaySfx(SoundManager.SfxIndex.SPITOON);


        projectile = Instantiate(pincerBulletPrefab, projectileSource2.position, Quaternion.identity);
        projectileStraight = projectile.GetComponent<ProjectileStraight>();
        projectileStraight.SetDirection(currentDirection);
        SoundManager.PlaySfx(SoundManager.SfxIndex.SPITOON);



        // The count is clamped at 0 here, unlike in AcidSpit, so BULLET_COUNT never goes negative.
        bulletsFired--;

        if (bulletsFired <= 0)
        {
            bulletsFired = 0;
        }        
        myAnim.SetInteger(ANIM_INT_BULLET_COUNT, bulletsFired);

        GameManager.questIsPerformedWaterBullet = true;
    }

    /// <summary>
    /// Only an idle boss staggers. Hits taken during attacks, entrances or death do damage without
    /// interrupting the state.
    /// </summary>
    void Stagger()
    {
        if (currentState == State.IDLE)
        {
            nextState = currentState;
            currentState = State.STAGGER;
        }
    }

    /// <summary>
    /// This is called every frame before the state switch. It reads each boss hit area that reports
    /// a contact and applies damage from a dashing player or a player bullet.
    /// </summary>
    void CheckHit()
    {
        foreach(BossHitArea hitArea in myHitAreas)
        {
            if(hitArea.GetStatus())
            {
                if (hitArea.otherObject.tag == GameConstants.TAG_PLAYER)
                {
                    // Only dashing contact hurts the boss, and only while canBeDamaged is set,
                    // which happens in IDLE. Ordinary contact falls through to the quest checks
                    // below.
                    if (playerCharacter.ActivePower == PlayerCharacter.PowerUp.DASH && canBeDamaged)
                    {
                        bool hit = false;
                        // Armored areas pass hitIndex 1 and combo false, and they never stagger.
                        // Weak spots stagger first and then use hitIndex 0 with the default combo
                        // value.
                        if (hitArea.armored)
                        {
                            // The cast to int truncates. For example, an offensive power of 10
                            // with a reduction of 0.35 gives 3.5, which becomes 3.
                            hit = TakeDamage((int)(playerCharacter.OffensivePower * hitArea.damageReduction), hitArea.otherObject.transform.position, 1, false);
                        }
                        else
                        {
                            Stagger();
                            hit = TakeDamage((int)(playerCharacter.OffensivePower * hitArea.damageReduction), hitArea.otherObject.transform.position, 0);
                        }

                        if(hit)
                        {
                            // These counters only rise when TakeDamage reports a hit.
                            GameManager.questCounterPowerDash ++;
                            if (currentAttackType == AttackType.CLAW_BASH)
                            {
                                GameManager.questIsPowerDashDuringClawBash = true;
                            }
                            if (!hitArea.armored)
                            {
                                GameManager.questCounterHitWeakSpot ++;
                            }
                        }

                        // Restamping attackTimer on every dash contact pushes RunAI's next attack
                        // back by the full phase cooldown.
                        attackTimer = GameManager.GameTimer;

                        // CheckHP runs after a dash contact whether or not TakeDamage reported a
                        // hit.
                        CheckHP();
                    }

                    // This handles any player contact, dashing or not. Once a bash or grab has
                    // been performed during that attack type, touching the player clears its avoid
                    // flag.
                    if (currentAttackType == AttackType.CLAW_BASH
                        && GameManager.questIsPerformedClawBash
                        && GameManager.questIsAvoidClawBash)
                    {
                        GameManager.questIsAvoidClawBash = false;
                    }

                    else if (currentAttackType == AttackType.CLAW_GRAB
                        && GameManager.questIsPerformedClawGrab
                        && GameManager.questIsAvoidClawGrab)
                    {
                        GameManager.questIsAvoidClawGrab = false;
                    }
                }

                // Bullets are only handled, and only destroyed, while the boss can be damaged. At
                // other times a bullet in a hit area is left alone.
                if (hitArea.otherObject.tag == GameConstants.TAG_PLAYER_BULLET && canBeDamaged)
                {
                    // The damage comes from the bullet's own ProjectileStraight component and is
                    // scaled by the area's reduction.
                    int bulletDamage = hitArea.otherObject.GetComponent<ProjectileStraight>().damage;
                    bool hit = false;
                    if(hitArea.armored)
                    {
                        hit = TakeDamage((int)(bulletDamage * hitArea.damageReduction), hitArea.otherObject.transform.position, 1, false);
                    }
                    else
                    {
                        Stagger();
                        hit = TakeDamage((int)(bulletDamage * hitArea.damageReduction), hitArea.otherObject.transform.position, 0);
                    }

                    if(hit)
                    {
                        GameManager.questCounterSpitoon ++;

                        if(playerCharacter.GetRideMode())
                        {
                            GameManager.questIsHitPincerWithSpitoonWhileRiding = true;
                        }

                        if (!hitArea.armored)
                        {
                            GameManager.questCounterHitWeakSpot ++;
                        }
                    }

                    CheckHP();
                    // The bullet object is destroyed after damage and the HP check, so each bullet
                    // counts once.
                    Destroy(hitArea.otherObject);
                }                
            }
        }
    }

    /// <summary>
    /// Death is refused while the player has no lives left. HP is then held at 1 so the boss
    /// survives a hit that would have ended the fight.
    /// </summary>
    void CheckHP()
    {
        UpdateHP();
        if (HP <= 0)
        {
            // Entering DIE here roots the boss, plays the death animation and lets Update run the
            // DIE steps from the next frame.
            if (playerCharacter.life > 0)
            {
                currentState = State.DIE;
                Root();
                myAnim.SetTrigger(ANIM_TRIGGER_DEAD);
                UnharmColliders();
            }
            else
            {
                HP = 1;
            }
        }
    }

    /// <summary>
    /// This chases the player's x position on the boss's own y. The speed depends on facing:
    /// ScrollSpeed when facing west, and NORMAL_H_SPEED minus ScrollSpeed when facing east.
    /// </summary>
    void ScrollWithBackground()
    {
        Vector3 position = new Vector3(playerCharacter.transform.position.x, myTransform.position.y);

        if (currentDirection == DIRECTION_WEST)
        {
            MoveToPoint(GameManager.ScrollSpeed, position);
        }
        else
        {
            MoveToPoint(GameConstants.NORMAL_H_SPEED - GameManager.ScrollSpeed, position);
        }
    }

    /// <summary>
    /// This returns true when the boss was away from the target at the start of this call and has
    /// stepped toward it. It returns false when the boss was already exactly on it, so callers use
    /// !MoveToPoint to mean it has arrived.
    /// </summary>
    bool MoveToPoint(float speed, Vector3 target)
    {
        bool m = false;
        // MoveTowards lands exactly on the target when the step covers the remaining distance.
        // That is why an exact zero check ends the movement on the following call.
        if (Vector3.Distance(myTransform.position, target) != 0)
        {
            myTransform.position = Vector3.MoveTowards(
            myTransform.position,
            target, speed * Time.deltaTime);

            m = true;
        }

        return m;
    }

    /// <summary>
    /// This stands the boss still, setting walk speed to 0 while keeping the facing direction in
    /// the animator.
    /// </summary>
    void Root()
    {
        myAnim.SetFloat(ANIM_FLOAT_WALK_SPEED, 0);
        myAnim.SetInteger(ANIM_INT_DIRECTION, currentDirection);
    }

    void Walk()
    {
        // The walk animation speed is the scroll speed as a fraction of NORMAL_H_SPEED. For
        // example, a scroll of 3 against 6 gives 0.5.
        myAnim.SetFloat(ANIM_FLOAT_WALK_SPEED, GameManager.ScrollSpeed / GameConstants.NORMAL_H_SPEED);
        myAnim.SetInteger(ANIM_INT_DIRECTION, currentDirection);
    }

    /// <summary>
    /// This spawns one bomb at each projectile source, both heading in currentDirection. ATTACK can
    /// call it on several frames in a row.
    /// </summary>
    void PincerBomb()
    {
        GameObject projectile = Instantiate(pincerBombPrefab, projectileSource1.position, Quaternion.identity);
        ProjectileStraight projectileStraight = projectile.GetComponent<ProjectileStraight>();
        projectileStraight.SetDirection(currentDirection);

        projectile = Instantiate(pincerBombPrefab, projectileSource2.position, Quaternion.identity);
        projectileStraight = projectile.GetComponent<ProjectileStraight>();
        projectileStraight.SetDirection(currentDirection);

        GameManager.questIsPerformedWaterBomb = true;
    }

    /// <summary>
    /// This is only called from IDLE once the boss is back at currentDefaultPos. It picks a phase
    /// from the HP ratio, may start a relocation walk instead of attacking, and otherwise asks
    /// DecideToAttack for an attack once the phase cooldown has passed.
    /// </summary>
    public override void RunAI()
    {
        // Once the player has no lives left, no new attacks or phase changes are chosen.
        if (playerCharacter.life == 0)
        {
            return;
        }

        // For example, 75 of 100 HP gives 0.75, which is phase 2. A ratio between 0.2 and 0.4
        // matches no branch and keeps the phase already set.
        float currentHPrate = (float)HP / (float)maxHP;

        if (currentHPrate <= 1.0f && currentHPrate > 0.8f)
        {
            currentPhase = 1;
        }
        else if (currentHPrate <= 0.8f && currentHPrate > 0.6f)
        {
            currentPhase = 2;
            currentDefaultPos = phase2Position;
        }
        else if (currentHPrate <= 0.6f && currentHPrate > 0.4f)
        {
            // The first idle moment in the 0.6 to 0.4 band starts the phase 3 walk and the 60 s
            // timer. Phase 4 only starts if the boss is still in this band when that timer runs
            // out.
            if (currentPhase < 3)
            {
                currentPhase = 3;
                introPhase = 0;
                InvokeRepeating("Intro_Sfx", 0, 1f);
                currentState = State.GO_TO_PHASE3_POS;
                positionChangeTimer = GameManager.GameTimer;
                return;
            }
            else if (currentPhase == 3 && (GameManager.GameTimer - positionChangeTimer) >= 60f)
            {
                currentPhase = 4;
                introPhase = 0;
                InvokeRepeating("Intro_Sfx", 0, 1f);
                currentState = State.GO_TO_PHASE4_POS;
                playerRide.gameObject.SetActive(true);
                return;
            }
        }
        else if (currentHPrate <= 0.2f)
        {
            currentPhase = 5;
        }

        // NONE is the default, so any phase whose cooldown has not run out leaves currentState as
        // IDLE.
        currentAttackType = AttackType.NONE;

        // The cooldown shortens from 4 s through 3 s to 2 s, and the number passed to
        // DecideToAttack rises from 30 to 90 as the phase goes up. A type listed twice appears
        // twice in the array that DecideToAttack chooses from.
        switch (currentPhase)
        {
            case 1:
                {
                    if (GameManager.GameTimer - attackTimer >= 4)
                    {
                        currentAttackType = DecideToAttack(30, new Boss.AttackType[]{
                        Boss.AttackType.CLAW_GRAB,
                        Boss.AttackType.CLAW_BASH,
                    });

                        if (currentAttackType != Boss.AttackType.NONE)
                        {
                            currentState = State.ATTACK_BEGIN;
                        }
                    }
                }
                break;
            case 2:
                {
                    if (GameManager.GameTimer - attackTimer >= 3)
                    {
                        currentAttackType = DecideToAttack(50, new Boss.AttackType[]{
                        Boss.AttackType.CLAW_GRAB,
                        Boss.AttackType.CLAW_BASH,
                        Boss.AttackType.WATER_BOMB,
                        Boss.AttackType.WATER_BULLET,
                    });

                        if (currentAttackType != Boss.AttackType.NONE)
                        {
                            currentState = State.ATTACK_BEGIN;
                        }
                    }
                }
                break;
            case 3:
                {
                    if (GameManager.GameTimer - attackTimer >= 3)
                    {
                        // The array starts with two grabs and two bombs. A riding player has the
                        // last bomb swapped for a water bullet.
                        Boss.AttackType[] attacks = new Boss.AttackType[]
                        {
                            Boss.AttackType.CLAW_GRAB,
                            Boss.AttackType.CLAW_GRAB,
                            Boss.AttackType.WATER_BOMB,
                            Boss.AttackType.WATER_BOMB,
                        };

                        if (playerCharacter.GetRideMode())
                        {
                            attacks[3] = Boss.AttackType.WATER_BULLET;
                        }

                        currentAttackType = DecideToAttack(70, attacks);

                        if (currentAttackType != Boss.AttackType.NONE)
                        {
                            currentState = State.ATTACK_BEGIN;
                        }
                    }
                }
                break;
            // Phases 4 and 5 drop the claw attacks entirely and use only projectile attacks.
            case 4:
                {
                    if (GameManager.GameTimer - attackTimer >= 2)
                    {
                        currentAttackType = DecideToAttack(90, new Boss.AttackType[]{
                        Boss.AttackType.WATER_BULLET2,
                        Boss.AttackType.WATER_BULLET,
                        Boss.AttackType.WATER_BOMB,
                    });

                        if (currentAttackType != Boss.AttackType.NONE)
                        {
                            currentState = State.ATTACK_BEGIN;
                        }
                    }
                }
                break;
            case 5:
                {
                    if (GameManager.GameTimer - attackTimer >= 2)
                    {
                        currentAttackType = DecideToAttack(90, new Boss.AttackType[]{
                        Boss.AttackType.WATER_BULLET2,
                        Boss.AttackType.WATER_BULLET,
                        Boss.AttackType.ACID_SPIT_T1,
                        Boss.AttackType.ACID_SPIT_T1,
                        Boss.AttackType.ACID_WATER_COMBO,
                        });

                        if (currentAttackType != Boss.AttackType.NONE)
                        {
                            currentState = State.ATTACK_BEGIN;
                        }
                    }
                }
                break;

        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {

    }

    /// <summary>
    /// This applies one sorting layer and order to every SpriteRenderer gathered in Start,
    /// including children that were inactive at the time.
    /// </summary>
    void MoveToLayer(string layer, int order)
    {
        foreach (SpriteRenderer sprite in sprites)
        {
            sprite.sortingLayerName = layer;
            sprite.sortingOrder = order;
        }
    }

    /// <summary>
    /// This forwards the call to the base class unchanged. Weak-spot hits from CheckHit rely on the
    /// default combo value of true, while armored hits pass false.
    /// </summary>
    public override bool TakeDamage(int damage, Vector3 position, int hitIndex, bool combo = true)
    {
        return base.TakeDamage(damage, position, hitIndex, combo);
    }

    /// <summary>
    /// The dust object is turned off before being turned on. SetActive(true) on an object that is
    /// already active does nothing, and this way it is enabled again.
    /// </summary>
    public void SandDust()
    {
        if (sandDust.gameObject.activeSelf)
        {
            sandDust.gameObject.SetActive(false);
        }
        sandDust.gameObject.SetActive(true);
    }

    /// <summary>
    /// This shakes the screen for 2 s, which is shorter than the 2.75 s used by each walk step.
    /// </summary>
    public void Earthquake()
    {
        GameManager.Earthquake(2f);
    }
}
