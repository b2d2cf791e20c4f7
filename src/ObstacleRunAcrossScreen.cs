/*
 * Moves an obstacle across the camera view in its heading. It starts positionMargin units beyond
 * one edge and travels to the same distance beyond the opposite edge, optionally after a warning
 * marker shows at the entry edge for three seconds of game time. A player bullet, or touching the
 * player during a dash power-up, sends it through a death animation and, for FALL, a drop off
 * screen. When done it either destroys itself or, with selfDestroy off, returns to its pre-Prepare
 * position and deactivates so a pool can reuse it. Static counters track eagle obstacles for
 * quests.
 */
using UnityEngine;

public class ObstacleRunAcrossScreen : ObstacleBase
{

    /// <summary>
    /// The heading: NORTH starts below the view and moves up, EAST starts on the left and moves
    /// right.
    /// </summary>
    public enum Direction { NORTH, EAST, SOUTH, WEST };
    public enum State { NOTIFY, WAIT, RUN, DIE_START, DIE, DESTROY };
    public enum DeathAnimation { FALL, STAY };

    public GameObject notifierPrefab;
	public AudioClip defaultAudio;
	public AudioClip deathAudio;

    public GameObject hitPrefab;
    public DeathAnimation myDeathAnim;
    public Direction myDirection;
    public float speed;

    State myState;
    Vector3 targetPos;
    Vector3 initialPos;
    float timer;
    GameObject notifierInstance;
    Rigidbody2D myRigidBody;
    Animator myAnim;
    AnimatorStateInfo aInfo;
    Collider2D myCollider;

    bool collidedWithPlayer;

    public static int countAvoidedEagle;
    public static bool questpowDashWhileEagle;

    /// <summary>
    /// World-space corners of the camera view, set in Prepare: p1 bottom-left, p2 bottom-right, p3
    /// top-right.
    /// </summary>
    Vector3 p1;
    Vector3 p2;
    Vector3 p3;
    Vector2 saveVelocity;
    float positionMargin = 20f;

    // Use this for initialization
    void Start()
    {
        if (notifyOnSpawn)
        {
            this.myState = State.NOTIFY;
        }
        else
        {
            this.myState = State.WAIT;
        }

        if (autoStart)
        {
            this.Prepare();
        }

		this.myRigidBody = this.gameObject.GetComponent<Rigidbody2D> ();

        this.myAnim = this.GetComponent<Animator>();

        // The notification's three seconds are counted from this moment.
        timer = GameManager.GameTimer;

        this.collidedWithPlayer = false;

        myCollider = this.GetComponent<Collider2D>();
        // Falls back to a collider on a child when the obstacle has none of its own.
        if (myCollider == null) {
          myCollider= this.GetComponentInChildren<Collider2D>();
        }
    }

    public override void Prepare()
    {
        // Needs a parent transform, whose collider bounds set the range for the random lane.
        Collider2D parentCollider = transform.parent.gameObject.GetComponent<Collider2D>();
        Camera cam = Camera.main;
        // Recorded before any repositioning, so Reset returns the obstacle here rather than to its
        // off-screen start.
        initialPos = transform.position;

        p1 = cam.ViewportToWorldPoint(new Vector3(0, 0, cam.nearClipPlane));
        p2 = cam.ViewportToWorldPoint(new Vector3(1, 0, cam.nearClipPlane));
        p3 = cam.ViewportToWorldPoint(new Vector3(1, 1, cam.nearClipPlane));

        float ranY;
        float ranX;

        Vector3 notifierPos = Vector3.zero;

        switch (myDirection)
        {

		// With the view spanning x -10 to 10 and a margin of 20, the obstacle starts at x -30, the
		// notifier sits at -9.35 and the target is x 30 at the same y.
		case Direction.EAST:
			if (autoPositionSelf) {
				ranY = Random.Range (parentCollider.bounds.min.y, parentCollider.bounds.max.y);
				this.transform.position = new Vector3 (p1.x - this.positionMargin, ranY, 0);
			} else {
				ranY = this.transform.position.y;
			}

            if (this.notifyOnSpawn) {
                notifierPos = new Vector3(p1.x + 0.65f, ranY, 0);
            }
            this.targetPos = new Vector3(p3.x + this.positionMargin, this.transform.position.y, this.transform.position.z);
            
            break;

		case Direction.WEST:
			if (this.autoPositionSelf) {
				ranY = Random.Range (parentCollider.bounds.min.y, parentCollider.bounds.max.y);
				this.transform.position = new Vector3 (p3.x + this.positionMargin, ranY, 0);
			} else {
				ranY = this.transform.position.y;
			}

            if (this.notifyOnSpawn) {
                notifierPos = new Vector3(p3.x - 0.65f, ranY, 0);
            }
			this.targetPos = new Vector3 (p1.x - this.positionMargin, this.transform.position.y, this.transform.position.z);
			break;

		case Direction.NORTH:
			if (this.autoPositionSelf) {
				ranX = Random.Range (parentCollider.bounds.min.x, parentCollider.bounds.max.x);
				this.transform.position = new Vector3 (ranX, p1.y - this.positionMargin, 0);
            } else {
                ranX = this.transform.position.x;
            }

            if (this.notifyOnSpawn) {
                notifierPos = new Vector3(ranX, p1.y + 0.65f, 0);
            }

            this.targetPos = new Vector3 (this.transform.position.x, p3.y + this.positionMargin, this.transform.position.z);
            break;

		case Direction.SOUTH:
			if (this.autoPositionSelf) {
				ranX = Random.Range (parentCollider.bounds.min.x, parentCollider.bounds.max.x);
				this.transform.position = new Vector3 (ranX, p3.y + this.positionMargin, 0);
			} else {
				ranX = this.transform.position.x;
			}

            if (this.notifyOnSpawn)
            {
                notifierPos =  new Vector3(ranX, p3.y - 0.65f, 0);
            }

            this.targetPos = new Vector3 (this.transform.position.x, p1.y - this.positionMargin, this.transform.position.z);
            break;

        }

        if (notifyOnSpawn)
        {
            this.notifierInstance = Instantiate(this.notifierPrefab, notifierPos, Quaternion.identity);
        }
    }

    public override void Run()
    {
        // Reactivates the object, which Reset may have deactivated, and puts it straight into RUN.
        this.gameObject.SetActive(true);
        myState = State.RUN;
    }

    public override void Reset()
    {
        // Undoes what a death changed (collider, physics, animation) and deactivates the object;
        // ObstacleGroup and ObstacleGenerator2 look for that inactive state.
        myState = State.WAIT;
        myCollider.enabled = true;
        myAnim.SetTrigger (GameConstants.ANIM_STRING_IDLE);
        myRigidBody.isKinematic = true;
        myRigidBody.velocity = Vector2.zero;
        transform.position = this.initialPos;
        this.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // While paused, the animator is frozen and the body is put to sleep every frame.
        if (GameManager.Paused)
        {
            myAnim.enabled = false;
            // Velocity is saved on the pause's first frame, before Sleep zeroes it, and restored on
            // wake-up, so a falling body resumes its motion.
            if (!myRigidBody.IsSleeping())
            {
                saveVelocity = myRigidBody.velocity;
            }
            myRigidBody.Sleep();
            return;
        }

        if (myRigidBody.IsSleeping())
        {
            myRigidBody.WakeUp();

            myRigidBody.velocity = saveVelocity;
            saveVelocity = Vector2.zero;
        }

        myAnim.enabled = true;
        aInfo = this.myAnim.GetCurrentAnimatorStateInfo(0);

        switch (myState)
        {

        case ObstacleRunAcrossScreen.State.RUN:
            // Scroll speed is added to the obstacle's own speed, and MoveTowards never overshoots
            // targetPos.
            float currSpeed = this.speed + GameManager.ScrollSpeed;
            transform.position = Vector3.MoveTowards(transform.position, targetPos, currSpeed * Time.deltaTime);

            // Quest flag, set when a dash is active on any frame while an eagle is running.
            if (PlayerCharacter.activePowDash && this.name.Contains (GameConstants.EAGLE_OBSTACLE)) {
                questpowDashWhileEagle = true;
            }

            // Within 0.1 units the position snaps to the target and the pass ends; an eagle that
            // never touched the player counts as avoided.
            if (Vector3.Distance(transform.position, targetPos) < 0.1f)
            {
                transform.position = targetPos;
                myState = State.DESTROY;

                if (!collidedWithPlayer && this.name.Contains (GameConstants.EAGLE_OBSTACLE)) {
                    countAvoidedEagle += 1;
                }
            }
            break;

        case ObstacleRunAcrossScreen.State.DESTROY:
            if (selfDestroy)
            {
                Destroy(gameObject);
            }
            else
            {
                this.Reset();
            }
            break;

        case ObstacleRunAcrossScreen.State.DIE_START:
            // The trigger is set each frame until the animator reports a state with the die tag;
            // only then is the death carried out.
            if (!aInfo.IsTag(GameConstants.ANIM_STRING_PLAYER_DIE))
            {
                myAnim.SetTrigger(GameConstants.ANIM_STRING_PLAYER_DIE);

            }
            else
            {
                switch (this.myDeathAnim)
                {
                case DeathAnimation.FALL:
					myCollider.enabled = false;
					this.myRigidBody.isKinematic = false;
                    // The impulse is (0, -mass), so the velocity drops by exactly 1 unit per
                    // second downward before gravity takes over.
                    this.myRigidBody.AddForce(Vector2.up * -this.myRigidBody.mass, ForceMode2D.Impulse);

					this.gameObject.GetComponent<AudioSource>().clip = this.deathAudio;
					this.gameObject.GetComponent<AudioSource>().Play();

                    this.myState = State.DIE;
                    break;
                }

                // Rewards drop where the obstacle dies; with FALL this happens once, because the
                // state has already moved on to DIE.
                this.ApplyRewards();
            }
            break;

        case State.DIE:
                // The pass ends once the falling body leaves the view rectangle stored by Prepare.
                if (transform.position.x < p1.x || transform.position.x > p3.x || transform.position.y < p1.y || transform.position.y > p3.y)
                {
                    this.myState = State.DESTROY;
                }
            break;

        case ObstacleRunAcrossScreen.State.NOTIFY:
                // If play leaves the NORMAL state during the warning, the obstacle is dropped
                // before it ever runs.
                if (GameManager.myState != GameManager.State.NORMAL)
                {
                    this.myState = State.DESTROY;
                    if (notifyOnSpawn)
                    {
                        Destroy(this.notifierInstance);
                    }
                    return;
                }

                // Three seconds of GameManager.GameTimer after Start, movement begins and the
                // warning marker is removed.
                if (GameManager.GameTimer - timer > 3f)
                {
                    myState = State.RUN;

                    if (notifyOnSpawn)
                    {
                        Destroy(this.notifierInstance);
                    }
                }
                break;
        case ObstacleRunAcrossScreen.State.WAIT:
            // do nothing
            break;

        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        string otherTag = other.tag;

        // Contacts count only while running, so a dying or waiting obstacle ignores further hits.
        if (myState != State.RUN)
        {
            return;
        }

        if (otherTag == GameConstants.TAG_OBSTACLE_AREA)
        {
            if (this.defaultAudio != null)
            {
                this.gameObject.GetComponent<AudioSource>().clip = this.defaultAudio;
                this.gameObject.GetComponent<AudioSource>().Play();
            }

        }
        else if (otherTag == GameConstants.TAG_PLAYER)
        {
            // Any touch, dash or not, keeps this pass from counting as an avoided eagle.
            this.collidedWithPlayer = true;

            var playerChar = other.GetComponent<PlayerCharacter>();
            // Only a dash kills the obstacle here; without one, this method does nothing more.
            if (playerChar.ActivePower == PlayerCharacter.PowerUp.DASH)
            {
                // quest - eagle
                if (this.name.Contains (GameConstants.EAGLE_OBSTACLE)) {
                    PlayerCharacter.questpowDashKillEagle += 1;
                }

                this.gameObject.GetComponent<AudioSource>().clip = SoundManager.Sfx(SoundManager.SfxIndex.SHIELD_DAMAGE);
                this.gameObject.GetComponent<AudioSource>().Play();

                myState = State.DIE_START;

            }

        }
        else if (otherTag == GameConstants.TAG_PLAYER_BULLET)
        {
            // The bullet is consumed and a hit effect is spawned where it was.
            Instantiate(hitPrefab, other.transform.position, Quaternion.identity);
            Destroy(other.gameObject);
            myState = State.DIE_START;
        }
    }
}
