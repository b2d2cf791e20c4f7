/*
 * A crab enemy that wanders between two markers on its platform and snaps its pincers. Update runs
 * a state machine: each time the idle animation plays, it rolls a random choice between moving
 * west or east and attacking. Both choices end after AI_RESET_INTERVAL seconds and return to IDLE.
 * While attacking, the pincer objects are tagged KILLS_PLAYER, and IDLE clears the tag. Contact
 * from a living player or a player bullet knocks the crab out. A change in the parent Platform's
 * resetCount respawns it at a random point between the markers.
 */
using UnityEngine;

public class EnemyCrab : MonoBehaviour {
    const string ANIM_STRING_IDLE = "IDLE";
    const string ANIM_STRING_DIE = "DIE";
    const string ANIM_INT_DIRECTION = "DIRECTION"; // *1 for east *-1 west 0 for staying put
    const string ANIM_STRING_ATTACK1 = "ATTACK1";
    const string ANIM_STRING_ATTACK2 = "ATTACK2";
    /// <summary>
    /// The number of seconds a move or attack lasts before the crab returns to IDLE, counted from
    /// aiTimer.
    /// </summary>
    const float AI_RESET_INTERVAL = 2.0f;
    public Transform eastMarker;
    public Transform westMarker;
    private Transform destination;
    public GameObject HitEffectPrefab;
    public enum State
    {
        IDLE,
        MOVE,
        ATTACK,
        HIT,
        DIE,
        INVISIBLE,
        RESET
    }
    /// <summary>
    /// Assigned from outside this class; its resetCount drives RESET.
    /// </summary>
    public Platform     parentPlatform;
    /// <summary>
    /// Indexed as 0 and 1 below, so at least two entries are needed.
    /// </summary>
    public GameObject[] pincers;
    private State currentState;
    private State lastState;
    private Animator animator;
    private AnimatorStateInfo aInfo;
    private AudioSource audioSource;
    private Rigidbody2D rigidBody;
    private Vector3 startPosition;
    private Transform myTransform;
    private Vector3 screenP1;
    private Vector3 screenP2;
    private Collider2D[] myColliders;
    private PlayerCharacter player;
    private float aiTimer;
    private int resetsSeen;
	// Use this for initialization
	void Start () 
    {
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        rigidBody = GetComponent<Rigidbody2D>();
        Camera mainCam = Camera.main;
        // Starting in RESET places the crab at a random point between the markers on the first
        // unpaused frame.
        currentState = State.RESET;
        myTransform = transform;
        startPosition = transform.localPosition;
        myColliders = gameObject.GetComponentsInChildren<Collider2D>();
        player = GameObject.Find(GameConstants.TAG_PLAYER).GetComponent<PlayerCharacter>();
        screenP1 = mainCam.ViewportToWorldPoint(new Vector3(0,0, mainCam.nearClipPlane));
        screenP2 = mainCam.ViewportToWorldPoint(new Vector3(1,1, mainCam.nearClipPlane));
        aiTimer = 0;

	}
	
	// Update is called once per frame
	void Update () 
    {
        aInfo = animator.GetCurrentAnimatorStateInfo(0);        

        if (GameManager.Paused == true)
            return;
        // A changed count means the platform was reset, so RESET is forced whatever the current
        // state, even partway through dying.
        if (parentPlatform.resetCount != resetsSeen)
        {
            currentState = State.RESET;
            resetsSeen = parentPlatform.resetCount;
        }
        switch (currentState)
        {
            case State.IDLE:
                if (aInfo.IsTag(ANIM_STRING_IDLE))
                {
                    pincers[0].tag = GameConstants.TAG_UNTAGGED;
                    pincers[1].tag = GameConstants.TAG_UNTAGGED;
                    // Random.Range(0, 100) returns 0 to 99. Values 1 to 30 move (30 in 100), while
                    // 0 and 31 to 99 attack (70 in 100).
                    int randomState = Random.Range(0, 100);
                    if ((randomState > 0) && (randomState <= 30))
                    {
                        currentState = State.MOVE;
                        // Returns 0 to 3: 0 and 1 head west and 2 and 3 head east, an even split.
                        randomState = Random.Range(0, 4);
                        if (randomState < 2)
                            animator.SetInteger(ANIM_INT_DIRECTION, -1);
                        else
                            animator.SetInteger(ANIM_INT_DIRECTION, 1);
                        aiTimer = GameManager.GameTimer;
                    }
                    else
                    {
                        currentState = State.ATTACK;
                        animator.SetTrigger(ANIM_STRING_ATTACK2);
                        aiTimer = GameManager.GameTimer;
                    }
                }
                break;
            case State.MOVE:
                // The animator's DIRECTION integer holds the heading and is read back every frame.
                if (animator.GetInteger(ANIM_INT_DIRECTION) == -1)
                    destination = westMarker;
                else if (animator.GetInteger(ANIM_INT_DIRECTION) == 1)
                    destination = eastMarker;

                if (Vector2.Distance(destination.localPosition, myTransform.localPosition) > 0)
                {
                    myTransform.localPosition = Vector3.MoveTowards(myTransform.localPosition, destination.localPosition, 0.02f);
                    // The timeout is only checked while the crab is still moving; on the frame it
                    // reaches a marker, only the direction flips.
                    if (GameManager.GameTimer - aiTimer > AI_RESET_INTERVAL)
                    {
                        currentState = State.IDLE;
                        animator.SetInteger(ANIM_INT_DIRECTION, 0);
                    }
                }
                else
                {
                    // At a marker the heading reverses; for example, 1 becomes -1, and the next
                    // frame targets westMarker.
                    int direction = animator.GetInteger(ANIM_INT_DIRECTION);
                    animator.SetInteger(ANIM_INT_DIRECTION, direction * -1);
                }
                break;
            case State.ATTACK:
                // Set every frame while attacking; IDLE clears the tags once the idle animation
                // plays.
                pincers[0].tag = GameConstants.TAG_KILLS_PLAYER;
                pincers[1].tag = GameConstants.TAG_KILLS_PLAYER;
                if (GameManager.GameTimer - aiTimer > AI_RESET_INTERVAL)
                {
                    currentState = State.IDLE;
                }
                break;
            case State.HIT:
                // Physics is turned on here, unlike in RESET, so the impulse of 5 lifts the body
                // before gravity drops it below screenP1.
                GetComponent<Rigidbody2D>().isKinematic = false;
                GetComponent<Rigidbody2D>().AddForce(Vector2.up * 5, ForceMode2D.Impulse);
                DisableColliders();
                animator.SetTrigger(ANIM_STRING_DIE);
                currentState = State.DIE;
                break;
            case State.DIE:
                if (myTransform.position.y < screenP1.y)
                {
                    GetComponent<Rigidbody2D>().isKinematic = true;
                    GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    currentState = State.INVISIBLE;
                }
                break;
            case State.INVISIBLE:
                break;
            case State.RESET:
                EnableColliders();
                GetComponent<Rigidbody2D>().isKinematic = true;
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                if (!aInfo.IsTag(ANIM_STRING_IDLE))
                {
                    animator.SetTrigger(ANIM_STRING_IDLE);
                }
                currentState = State.IDLE;
                // Respawns at a random x between the markers, keeping the start height and depth;
                // for floats, Random.Range can return either end.
                myTransform.localPosition = new Vector3(Random.Range(westMarker.localPosition.x, eastMarker.localPosition.x), startPosition.y, startPosition.z);
                break;
        }
	}
     // Returns true if enemy is within "range" units of player
    bool DistanceCheck(float range)
    {
        bool withinDistance = false;
        // Uses only the x and y of world positions; for example, a player 3 across and 4 up is 5
        // away.
        Vector2 playerPos = new Vector2(player.transform.position.x,player.transform.position.y);
        Vector2 enemyPos = new Vector2(myTransform.position.x, myTransform.position.y);
        if (Vector2.Distance(playerPos,enemyPos) <= range)
            withinDistance = true;
        return withinDistance;
    }
    void EnableColliders()
    {
        foreach(Collider2D col in myColliders)
        {
            col.enabled = true;
        }
    }
    void DisableColliders()
    {
        foreach(Collider2D col in myColliders)
        {
            col.enabled = false;
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        string tag = other.tag;
        if (tag == GameConstants.TAG_PLAYER)
        {
            // Checks the player found in Start; when that player has no life left, the contact is
            // ignored entirely.
            if (player.life <= 0)
                return;
            PlayerCharacter playerHit = other.GetComponent<PlayerCharacter>();
            // A dashing player breaks through with the hit effect, and any other player bounces
            // off with a jump. Both cases knock the crab out.
            if (playerHit.ActivePower == PlayerCharacter.PowerUp.DASH)
            {
                Instantiate(HitEffectPrefab,other.transform.position,Quaternion.identity);
                SoundManager.PlaySfx (SoundManager.SfxIndex.SHIELD_DAMAGE, audioSource);
            }
            else
            {
                SoundManager.PlaySfx(SoundManager.SfxIndex.JUMP,audioSource);
                player.clearForJump = true;
                player.Jump(false);
            }
            currentState = State.HIT;
        }
        else if (tag == GameConstants.TAG_PLAYER_BULLET)
        {
        	// The bullet is destroyed on impact, after its hit effect is spawned at the bullet's
        	// position.
        	Instantiate(HitEffectPrefab,other.transform.position,Quaternion.identity);
            Destroy (other.gameObject);
            ProjectileStraight pStraight = other.GetComponent<ProjectileStraight>();
            currentState = State.HIT;        
        }        
    }
}
