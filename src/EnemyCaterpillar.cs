/*
 * An enemy that crawls along its platform toward a destination marker and curls up as the player
 * nears. In IDLE it waits until the player is within 25 units. In MOVE it crawls, and it starts
 * the transform animation when the player is within 10 units or when it arrives. TRANSFORM then
 * waits for the CURLED-tagged animation. A dash contact or a player bullet sets HIT, which lets
 * physics throw the body below the screen before it turns INVISIBLE. Whenever the parent
 * Platform's resetCount changes, the enemy returns to its start position in IDLE.
 */
using UnityEngine;

public class EnemyCaterpillar : MonoBehaviour 
{
    const string ANIM_STRING_IDLE = "IDLE";
    const string ANIM_STRING_CRAWL = "CRAWL";
    const string ANIM_STRING_CURLED = "CURLED";
    const string ANIM_STRING_TRANSFORM = "TRANSFORM";

    public Transform topMarker;
    public Transform bottomMarker;
    public Transform destination;
    public GameObject HitEffectPrefab;
    public enum State
    {
        IDLE,
        MOVE,
        TRANSFORM,
        CURLED,
        HIT,
        DIE,
        INVISIBLE,
        RESET
    }

    private State currentState;
    private Vector3 startPosition;
    private Transform myTransform;
    private Animator myAnim;
    private AnimatorStateInfo aInfo;
    private AudioSource myAudio;
    /// <summary>
    /// The bottom-left of the camera view in world space, taken once in Start; DIE uses its y as
    /// the off-screen line.
    /// </summary>
    private Vector3 screenP1;
    private Vector3 screenP2;
    private Platform parentPlatform;
    private Collider2D[] myColliders;
    private PlayerCharacter player;
    private int resetsSeen;
    // Use this for initialization
	void Start () 
    {
        Camera mainCam = Camera.main;
        currentState = State.MOVE;
        // Stored as a local position because the enemy moves in its platform's space and RESET
        // restores it there.
        startPosition = transform.localPosition;
        myTransform = transform;
        myAnim = GetComponent<Animator>();
        myAudio = gameObject.GetComponent<AudioSource>();
        myColliders = gameObject.GetComponentsInChildren<Collider2D>();
        // Needs a Platform on the parent, whose resetCount drives RESET.
        parentPlatform = transform.parent.GetComponent<Platform>();
        player = GameObject.Find(GameConstants.TAG_PLAYER).GetComponent<PlayerCharacter>();
        screenP1 = mainCam.ViewportToWorldPoint(new Vector3(0,0, mainCam.nearClipPlane));
        screenP2 = mainCam.ViewportToWorldPoint(new Vector3(1,1, mainCam.nearClipPlane));
	}
	
	// Update is called once per frame
	void Update ()
    {        
        aInfo = myAnim.GetCurrentAnimatorStateInfo(0);
        // While paused, no state changes or movement happen, though the animator info is still
        // read.
        if (GameManager.Paused == true)
            return;
        // Each enemy keeps the platform's reset count it last saw, so every enemy on the platform
        // sees each reset.
        if (parentPlatform.resetCount != resetsSeen)
        {
            currentState = State.RESET;
            resetsSeen = parentPlatform.resetCount;
        }
        switch (currentState)
        {
            case State.IDLE:
                if (DistanceCheck(25) == true)
                {
                    currentState = State.MOVE;
                }
                break;
            case State.MOVE:
                // Compares local positions; MoveTowards moves at most 0.02 units per Update call.
                if (Vector2.Distance(destination.localPosition, myTransform.localPosition) > 0)
                {
                    myTransform.localPosition = Vector3.MoveTowards(myTransform.localPosition, destination.localPosition, 0.02f);
                    if (DistanceCheck(10) == true)
                    {
                        currentState = State.TRANSFORM;
                        myAnim.SetTrigger(ANIM_STRING_TRANSFORM);
                    }
                }
                else
                {
                    // Reaching the destination also curls the enemy, even when the player is far
                    // away.
                    currentState = State.TRANSFORM;
                    myAnim.SetTrigger(ANIM_STRING_TRANSFORM);
                }
                break;
            case State.TRANSFORM:
                if (aInfo.IsTag(ANIM_STRING_CURLED))
                {
                    currentState = State.CURLED;
                }
                break;
            case State.HIT:
                // The body is made non-kinematic so gravity and the upward impulse act on it, and
                // its colliders are turned off so the falling body touches nothing.
                GetComponent<Rigidbody2D>().isKinematic = false;
                GetComponent<Rigidbody2D>().AddForce(Vector2.up * 1, ForceMode2D.Impulse);
                DisableColliders();
                myAnim.SetTrigger(ANIM_STRING_TRANSFORM);
                currentState = State.DIE;
                break;
            case State.DIE:
                // Once it falls below the bottom of the view, the body is frozen out of sight
                // until the next reset.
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
                // Skips the trigger when the idle animation is already playing.
                if (!aInfo.IsTag(ANIM_STRING_IDLE))
                {
                    myAnim.SetTrigger(ANIM_STRING_IDLE);
                }
                currentState = State.IDLE;
                // Restores the spawn position taken in Start.
                myTransform.localPosition = startPosition;
                break;
        }
	}
    // Returns true if enemy is within "range" units of player
    bool DistanceCheck(float range)
    {
        // Uses only the x and y of world positions; for example, an offset of 6 across and 8 up
        // gives a distance of 10, which passes a range of 10.
        bool withinDistance = false;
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
            PlayerCharacter player = other.GetComponent<PlayerCharacter>();
            // Touching the player knocks the caterpillar out only while the player is dashing;
            // plain contact changes nothing here.
            if (player.ActivePower == PlayerCharacter.PowerUp.DASH)
            {            
                SoundManager.PlaySfx (SoundManager.SfxIndex.SHIELD_DAMAGE, myAudio);
                currentState = State.HIT;
            }
        }
        else if (tag == GameConstants.TAG_PLAYER_BULLET)
        {
            Instantiate(HitEffectPrefab,other.transform.position,Quaternion.identity);
            // The bullet is destroyed on impact, after its hit effect is spawned at the bullet's
            // position.
            Destroy (other.gameObject);
            ProjectileStraight pStraight = other.GetComponent<ProjectileStraight>();
            currentState = State.HIT;
            
        }        
    }
}
