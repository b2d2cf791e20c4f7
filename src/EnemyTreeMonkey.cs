/*
 * A tree-dwelling enemy run by a per-frame state machine in Update: it waits at a random spawn
 * point, turns attentive when the player is within attentionRange, may climb or drop to the
 * player's height, then whacks when within attackRange. Trigger contacts lower a working copy of
 * its armor. At zero it switches to DIE, bumps the static counters in EnemyTreeMonkeyMonitor, and
 * falls under physics until it is below the view bottom captured in Start. A change in the parent
 * platform's reset count restores it to IDLE with full armor at a new spawn point.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyTreeMonkey : MonoBehaviour
{
    public enum AttackType { ATTACK_WHACK = 0, ATTACK_THROW = 1 };
    /// <summary>
    /// RESET lasts a single frame: its case always ends by setting IDLE.
    /// </summary>
    public enum State {
        IDLE = 0, ATTENTION = 1, PREPARE = 2, THROW_START = 3, THROW = 4, ASCEND = 5, DESCEND = 6, WHACK = 7,
        ANGRY = 8, ANGRY2 = 9, HIT = 10, DIE = 11, INVISIBLE = 12, RESET = 13
    };

    /// <summary>
    /// These strings are Animator trigger names, and IDLE, ANGRY LOOP and EYES NEUTRAL are also
    /// checked as state tags with IsTag, so they must match the controller.
    /// </summary>
    const string ANIM_STRING_IDLE = "IDLE";
    const string ANIM_STRING_ATTENTION = "ATTENTION";
    const string ANIM_STRING_ANGRY = "ANGRY";
    const string ANIM_STRING_ANGRY_LOOP = "ANGRY LOOP";
    const string ANIM_STRING_WHACK = "WHACK";
    const string ANIM_STRING_ASCEND = "ASCEND";
    const string ANIM_STRING_EYES_WEST = "EYES WEST";
    const string ANIM_STRING_EYES_EAST = "EYES EAST";
    const string ANIM_STRING_EYES_NEUTRAL = "EYES NEUTRAL";
    const string ANIM_STRING_DIE = "DIE";


	public AttackType attackType;
    /// <summary>
    /// Full armor, copied into tempArmor at Start and on every reset; damage lowers only the copy.
    /// </summary>
    public int Armor = 1;
    public bool movesFromSpot = false;

    /// <summary>
    /// Both ranges are 2D world-space distances to the player, compared inclusively by
    /// DistanceCheck.
    /// </summary>
    public float attentionRange;
    public float attackRange;

    public Transform vanishMarker;
    public List<Transform> SpawnPoints;
    public GameObject HitEffectPrefab;
    public GameObject projectile1Prefab;
    public Transform projectileSource;
    public GameManager.InputMode RequiredInputMode;
    /// <summary>
    /// Cast to int as an index into deadCountPerType, which has three slots.
    /// </summary>
    public EnemyTreeMonkeyMonitor.MonkeyType MonkeyType;

    State myState;
    Animator myAnim;
    Transform myTransform;
    /// <summary>
    /// Local-space target, since ASCEND and DESCEND compare it with localPosition.
    /// </summary>
    Vector3 targetPos;
    PlayerCharacter player;
    Platform parentPlatform;
    /// <summary>
    /// Last platform resetCount acted on; it starts at 0.
    /// </summary>
    int resetsSeen;

    Vector3 originalPosition;
    int tempArmor;
    bool listenToDamage = true;
    
    AudioSource myAudio;
    List<Collider2D> myColliders;
    
    /// <summary>
    /// Needs a parent with a Platform component and at least one spawn point; Random.Range with
    /// ints excludes the upper bound, so every index can be picked.
    /// </summary>
    void Start()
    {
        Camera cam = Camera.main;

        myState = State.IDLE;
        myAnim = GetComponent<Animator>();
        myTransform = transform;
        player = GameObject.Find(GameConstants.TAG_PLAYER).GetComponent<PlayerCharacter>();
        myColliders = new List<Collider2D>(gameObject.GetComponentsInChildren<Collider2D>());
        parentPlatform = transform.parent.GetComponent<Platform>();
        transform.position = SpawnPoints[Random.Range(0, SpawnPoints.Count)].position;
        originalPosition = transform.position;
        tempArmor = Armor;
        myAudio = gameObject.GetComponent<AudioSource>();

        // World corners of the view: bottom-left and top-right. They are captured once here and
        // are not refreshed.
        screenP1 = cam.ViewportToWorldPoint(new Vector3(0f, 0f, cam.nearClipPlane));
        screenP2 = cam.ViewportToWorldPoint(new Vector3(1f, 1f, cam.nearClipPlane));
    }

    /// <summary>
    /// Ignores z. Example: player at (3,4) and monkey at (0,0) are 5 apart, which is in range for a
    /// range of 5.
    /// </summary>
    bool DistanceCheck(float range) {
        bool result = false;
        Vector2 P1 = new Vector2(player.transform.position.x, player.transform.position.y);
        Vector2 P2 = new Vector2(myTransform.position.x, myTransform.position.y);
        float distance = Vector2.Distance(P1, P2);
        if (distance <= range) {
            result = true;
        }
        return result;
    }
	
	void Update()
	{

        // Layer 0 holds the body states and layer 1 the eye states, going by the tags checked on
        // each.
        AnimatorStateInfo anim0 = myAnim.GetCurrentAnimatorStateInfo(0);
        AnimatorStateInfo anim1 = myAnim.GetCurrentAnimatorStateInfo(1);
        AnimatorStateInfo anim2 = myAnim.GetCurrentAnimatorStateInfo(2);

        if (GameManager.Paused)
            return;

        // The counters rise only on the frame the state first becomes DIE, because DIE and
        // INVISIBLE are excluded here.
        if (tempArmor == 0 && (myState != State.INVISIBLE && myState != State.DIE)) {
            myState = State.DIE;
            
            EnemyTreeMonkeyMonitor.deadCountPerType[(int)MonkeyType]++;
            EnemyTreeMonkeyMonitor.deadCountTotal++;
        }

        // A platform reset overrides any state, including a death; the count seen is kept so it
        // triggers only once.
        if (parentPlatform.resetCount != resetsSeen) {
            myState = State.RESET;
            resetsSeen = parentPlatform.resetCount;
        }

        switch(myState) {
            case State.IDLE:
                // While nothing is near, IDLE is re-sent whenever the body layer has left an
                // idle-tagged state.
                if (DistanceCheck(attentionRange)) {
                    myState = State.ATTENTION;
                    myAnim.SetTrigger(ANIM_STRING_ATTENTION);
                    myAnim.SetTrigger(ANIM_STRING_EYES_WEST);
                } else {
                    if (!anim0.IsTag(ANIM_STRING_IDLE))
                        myAnim.SetTrigger(ANIM_STRING_IDLE);
                }
                break;
            
            case State.ASCEND:
                // MoveTowards lands exactly on the target, so the test against zero ends. A target
                // 0.35 away takes four frames: 0.1, 0.1, 0.1, 0.05. The speed is per frame, not
                // per second.
                if (Vector2.Distance(targetPos, myTransform.localPosition) > 0) {
                        myTransform.localPosition = Vector3.MoveTowards(myTransform.localPosition, targetPos, 0.1f);
                } else {
                    myState = State.ANGRY;
                    myAnim.SetTrigger(ANIM_STRING_ANGRY);
                }
                break;
            case State.DESCEND:
                if (Vector2.Distance(targetPos, myTransform.localPosition) > 0) {
                    myTransform.localPosition = Vector3.MoveTowards(myTransform.localPosition, targetPos, 0.1f);
                } else {
                    myState = State.ANGRY;
                    myAnim.SetTrigger(ANIM_STRING_ANGRY);
                }
                break;
            case State.ATTENTION:
                // The attention and eye triggers are re-sent until the body layer reaches the
                // angry loop.
                if (anim0.IsTag(ANIM_STRING_IDLE)) {
                    myAnim.SetTrigger(ANIM_STRING_ATTENTION);
                }
                if (anim1.IsTag(ANIM_STRING_EYES_NEUTRAL)) {
                    myAnim.SetTrigger(ANIM_STRING_EYES_WEST);
                }
                if (anim0.IsTag(ANIM_STRING_ANGRY_LOOP)) {
                    if (movesFromSpot 
                        && (GameManager.myInputMode == RequiredInputMode)) {
                        bool triggered = false;
                        // The world-space vertical gap is added to local y. Example: player y 5
                        // and monkey y 2 give 3, so the target is 3 above, which matches the
                        // player's height when the parent is unscaled and unrotated.
                        float length = Mathf.Abs(player.transform.position.y - myTransform.position.y);
                        if (player.transform.position.y > myTransform.position.y) {
                            targetPos = new Vector3(myTransform.localPosition.x, myTransform.localPosition.y + length);
                            myState = State.ASCEND;
                            triggered = true;
                        } else if (player.transform.position.y < myTransform.position.y) {
                            targetPos = new Vector3(myTransform.localPosition.x, myTransform.localPosition.y - length);
                            myState = State.DESCEND;
                            triggered = true;
                        } else {
                            myState = State.ANGRY;
                            triggered = false;
                        }
                        if (triggered) {
                            // The same ASCEND trigger animates both the climb and the drop.
                            myAnim.SetTrigger(ANIM_STRING_ASCEND);
                        }
                    } else {
                        myState = State.ANGRY;
                    }
                    
                }
                break;
            case State.PREPARE:
                break;

            case State.WHACK:
                // Once the whack animation returns to the angry loop, the monkey only tracks the
                // player with its eyes.
                if (anim0.IsTag(ANIM_STRING_ANGRY_LOOP)) {
                    myState = State.ANGRY2;
                }
                break;

            case State.THROW_START:
                break;

            case State.THROW:
                break;

            case State.ANGRY:
                // Both checks run on the same frame. If the player is also to the right, the state
                // ends as ANGRY2 even though the whack trigger was already sent.
                if (DistanceCheck(attackRange)) {
                    myAnim.SetTrigger(ANIM_STRING_WHACK);
                    myState = State.WHACK;
                }
                if (myTransform.position.x < player.transform.position.x) {
                    myState = State.ANGRY2;
                }
                break;
            case State.ANGRY2:
                // EYES EAST is re-sent each frame while the player is to the right. Only death or
                // a reset leaves this state.
                if (myTransform.position.x < player.transform.position.x) {
                    myAnim.SetTrigger(ANIM_STRING_EYES_EAST);
                }
                break;
            case State.HIT:
                break;

            case State.DIE:

                // Runs once, on the first DIE frame (damage is still listened to until just below):
                // gravity takes over, an upward impulse lifts the body, and colliders are turned
                // off so it falls through everything.
                if (listenToDamage) {
                    myAnim.SetTrigger(ANIM_STRING_DIE);
                    GetComponent<Rigidbody2D>().isKinematic = false;
                    GetComponent<Rigidbody2D>().AddForce(Vector2.up * 1.5f, ForceMode2D.Impulse);
                    DisableColliders();
                } 

                listenToDamage = false;
                // screenP1.y is the bottom of the view captured at Start.
                if (myTransform.position.y < screenP1.y) {
                    myState = State.INVISIBLE;
                }
                break;

            case State.INVISIBLE:
                // The body is held still every frame until a platform reset.
                GetComponent<Rigidbody2D>().isKinematic = true;
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                listenToDamage = false;
                break;

            case State.RESET:
                // Colliders come back and physics is frozen before the monkey is moved, so it
                // reappears standing at the new spawn point.
                EnableColliders();
                GetComponent<Rigidbody2D>().isKinematic = true;
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                myAnim.SetTrigger(ANIM_STRING_IDLE);
                myAnim.SetTrigger(ANIM_STRING_EYES_NEUTRAL);
                myState = State.IDLE;
                tempArmor = Armor;
                myTransform.position = SpawnPoints[Random.Range(0, SpawnPoints.Count)].position;
                originalPosition = myTransform.position;
                listenToDamage = true;
                break;
        }
	}

    Vector3 screenP1;
    Vector3 screenP2;
    
    /// <summary>
    /// Aims at the screen edge on the player's side, at the player's current height. A monkey right
    /// of the player targets the left edge.
    /// </summary>
    public void LaunchProjectile() {
        float x;
        if (myTransform.position.x > player.transform.position.x) {
            x = screenP1.x;
        } else {
            x = screenP2.x;
        }
        GameObject projectile = Instantiate(projectile1Prefab, myTransform.position, Quaternion.identity);
        var projectileScript = projectile.GetComponent<ProjectileStraight>();
        projectileScript.SetSpeed(8f);
        projectileScript.SetDirection(-1);
        projectileScript.SetTarget(new Vector3(x, player.transform.position.y));
    }

    void EnableColliders() {
        foreach (Collider2D col in myColliders) {
            col.enabled = true;
        }
    }
    void DisableColliders() {
        foreach (Collider2D col in myColliders) {
            col.enabled = false;
        }
    }

    /// <summary>
    /// Player contact hurts only while the dash power is active. Bullets always hurt and are
    /// destroyed; Destroy takes effect at the end of the frame, so the bullet's component can still
    /// be read afterwards.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other) {
        string tag = other.tag;
        if (!listenToDamage) return;
        if (tag == GameConstants.TAG_PLAYER) {
            var player = other.GetComponent<PlayerCharacter>();
            if (player.ActivePower == PlayerCharacter.PowerUp.DASH) {
                SoundManager.PlaySfx(SoundManager.SfxIndex.SHIELD_DAMAGE, myAudio);
                TakeDamage(player.OffensivePower);
            }
        } else if (tag == GameConstants.TAG_PLAYER_BULLET) {
            Instantiate(HitEffectPrefab, other.transform.position, Quaternion.identity);
            Destroy(other.gameObject);
            ProjectileStraight pj = other.GetComponent<ProjectileStraight>();
            TakeDamage(pj.damage);
        }
    }

    /// <summary>
    /// Clamping at zero lets Update's equality test catch overkill. Example: armor 1 hit for 3
    /// gives -2, which is clamped to 0.
    /// </summary>
    void TakeDamage(int damage) {
        tempArmor -= damage;
		if (tempArmor < 0)
			tempArmor = 0;
        myAnim.SetTrigger("HIT");
    }
}
