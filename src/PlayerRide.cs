/*
 * A rideable flyer that drifts across the screen in platform mode, carries the player after
 * touching them, and is then steered by touch or stick input in ride mode until the player ejects,
 * it is hit, or it escapes. Update branches first on GameManager.myInputMode and then on the
 * private State. In platform mode it runs the spawn pass (HIDDEN to APPEAR and back) and, once
 * mounted, the approach to rideStartMarker that starts ride mode. In ride mode it handles escape,
 * death, eject and directional moves. OnTriggerEnter2D does the mounting and the hazard hits, Die
 * goes through Eject, and the static counters and eject flag are shared with other classes and
 * reset in Start.
 */
using UnityEngine;

public class PlayerRide : UIInputListener {
	 
	/// <summary>
	/// Seconds of GameManager.GameTimer that must pass after spawnTimer before a HIDDEN ride may
	/// appear.
	/// </summary>
	public float spawnTimeMarker = 0f;
	public Transform riderPosition;
	public Transform spawnMarker;
	public Transform vanishMarker;
	public Transform vanishMarkerSky;
	public Transform rideStartMarker;
	public Transform cameraShiftMarker;
	
	private const string ANIM_STRING_FLY = "FLY";
	private const string ANIM_STRING_DIE = "DIE";
	
	private const float FLOOR = -10f;
	private const float CEILING = 10f;
	
	private const float MOVE_SPEED_NORMAL = 6f;
	
	public UIButton EjectButton;
	
	public GameObject skyObjects;
	
	public GameManager gameManager;
	
	public static int rideCount = 0;
	public static float rideDuration = 0f;
	public static int birdsShotCount = 0;
	/// <summary>
	/// Set by Eject and cleared every platform-mode frame while HIDDEN; while true, each ride-mode
	/// frame forces State.EJECT.
	/// </summary>
	public static bool eject = false;
	
	/// <summary>
	/// While true, Update leaves skyObjects active or inactive as it is instead of toggling it per
	/// input mode.
	/// </summary>
	public static bool tutorialActive = false;	

	private enum State {
		FLY_START,
		FLY,
		ASCEND,
		DESCEND,
		ADVANCE,
		RETREAT,		
		DIE,
		HIDDEN,
		APPEAR,
		RIDE,
		EJECT,
		ESCAPE,
		ESCAPE_FINISH,
	}
	
	public int rideDirection = 1;
	
	private Transform myTransform;
	private Vector3 targetPos;
	private float currentMoveSpeed;
	private bool playerEngage;
	
	/// <summary>
	/// When true, TAG_KILLS_PLAYER triggers in ride mode do not call Die; set while mounting and
	/// escaping, cleared when the ride reaches rideStartMarker.
	/// </summary>
	private bool ignoreDamage;
	
	private PlayerCharacter player;
	private GameBounds.Direction lastBoundReached;
	private Collider2D[] myColliders;
	
	/// <summary>
	/// Zero means the spawn delay has not started; platform-mode Update stamps it with GameTimer,
	/// and both vanish paths reset it to zero so the next spawn waits the full delay again.
	/// </summary>
	private float spawnTimer;
	/// <summary>
	/// GameTimer when ride mode began; rideDuration is measured from it on every ride-mode frame.
	/// </summary>
	private float rideStart;
	private State myState;
	
	private float ejectTimer;
	
	/// <summary>
	/// Passed to StartRideMode and EndRideMode, and also selects whose height, the player's or this
	/// ride's, ends the EJECT flight.
	/// </summary>
	public bool shiftCamera = true;
	
	private Animator myAnim;
	private AnimatorStateInfo aInfo;
	
	/// <summary>
	/// Set true only when an escape reaches spawnMarker; cleared on each APPEAR frame.
	/// </summary>
	public bool Escaped { get; set; }
	
	#region collider - our air bounds
	private Rigidbody2D myRigidBody;
	
	private Vector3 lowerLeftBounds;
	private Vector3 upperRightBounds;
	#endregion
	 
	// Use this for initialization
	void Start () {
		myRigidBody = this.GetComponent<Rigidbody2D>();
		myTransform = transform;
		myState = State.HIDDEN;
		currentMoveSpeed = MOVE_SPEED_NORMAL;
		touchMoveTreshold = 0f;
		playerEngage = false;
		lastBoundReached = GameBounds.Direction.NONE;
		myColliders = GetComponentsInChildren<Collider2D>();
		myAnim = GetComponent<Animator>();		
		rideCount = 0;
		rideDuration = 0f;
		birdsShotCount = 0;
		Escaped = false;
		ignoreDamage = false;
	}
	
	/// <summary>
	/// Refreshes the screen corner fields from the main camera, then runs the base touch scan. A
	/// stick that is off-centre replaces it with a synthetic drag from the ride's position to that
	/// position plus the axis values. For example, a ride at (2, 1) with stick (0.5, -1) produces
	/// newTouchPos (2.5, 0).
	/// </summary>
	void ScanInput () {
        Camera camera = Camera.main;
		lowerLeftBounds = camera.ViewportToWorldPoint( new Vector3(0, 0, camera.nearClipPlane) );
		upperRightBounds = camera.ViewportToWorldPoint( new Vector3(1, 1, camera.nearClipPlane) );
		base.ScanInput();
		if ((Input.GetAxis(GameConstants.STICK_X) != 0) || (Input.GetAxis(GameConstants.STICK_Y) != 0)) {
			released = true;
			// mimicked click on current position
			oldTouchPos = new Vector2 (myTransform.position.x, myTransform.position.y);
			// simulate "click" at the point where the player moves
			newTouchPos = new Vector2 (myTransform.position.x+Input.GetAxis(GameConstants.STICK_X), myTransform.position.y+Input.GetAxis(GameConstants.STICK_Y));
			Status = InputStatus.MOVED;
		}
	}
	
	/// <summary>
	/// Eject runs first so the player is unparented and colliders are off. The impulse equals the
	/// mass, giving a velocity change of one unit per second upward whatever the mass. The body
	/// stays dynamic until the EJECT branch in Update makes it kinematic again.
	/// </summary>
	public void Die() {
		Eject();
		myRigidBody.isKinematic = false;
		myRigidBody.AddForce(Vector2.up*myRigidBody.mass, ForceMode2D.Impulse);
		myState = State.DIE;
	}
	
	/// <summary>
	/// Disabling colliders here stops further mount or hazard triggers; the eject flag makes the
	/// next ride-mode Update switch to EJECT.
	/// </summary>
	public void Eject() {
		player.Eject();
		eject = true;
		ejectTimer = GameManager.GameTimer;
		player.transform.parent = player.originalParent;		
		DisableColliders();
		gameManager.buttonSet.Disappear();
	}
	
	/// <summary>
	/// Ignored once dead, also after the crash has moved on to EJECT, so a crash cannot be turned
	/// into an escape.
	/// </summary>
	public void Escape() {
		if(myState == State.DIE || myState == State.EJECT) {
			return;
		}
		player.InvincibilityOn(false);
		// Together with the disabled colliders, this keeps hazards from calling Die during the
		// escape flight.
		ignoreDamage = true;
		DisableColliders();
		myState = State.ESCAPE;
	}
	
	private void DisableColliders() {
		foreach(Collider2D c in myColliders) {
			c.enabled = false;
		}
	}
	
	private void EnableColliders() {
		foreach(Collider2D c in myColliders) {
			c.enabled = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// While paused the animator is frozen and no state advances.
		if(GameManager.Paused) {
			myAnim.enabled = false;
			return;
		}
		aInfo = myAnim.GetCurrentAnimatorStateInfo(0);			
		myAnim.enabled = true;
		switch(GameManager.myInputMode) {
		case GameManager.InputMode.MODE_PLATFORMS:
			if (skyObjects != null) {
				if(skyObjects.activeSelf && !tutorialActive) {
					skyObjects.SetActive(false);
				}
			}
			// The first platform-mode frame after a reset starts the spawn delay.
			if (spawnTimer == 0f) {
				spawnTimer = GameManager.GameTimer;
			}
			switch(myState) {
			case State.HIDDEN:
				eject = false;
				// Random.Range(0,10) returns an integer from 0 to 9, so each eligible frame has a
				// 4-in-10 chance to spawn. With spawnTimeMarker 5 and spawnTimer stamped at 20,
				// rolling starts at GameTimer 25, and only once Score exceeds 15.
				if (GameManager.GameTimer - spawnTimer >= spawnTimeMarker && Random.Range(0,10) > 5 && GameManager.Score > 15) {
					float randomY = spawnMarker.position.y;
					myState = State.APPEAR;	
					// The start height is spawnMarker's y shifted by up to 3 units either way.
					randomY += Random.Range(-3f,3f);
					myTransform.position = new Vector3(spawnMarker.position.x, randomY);				
					EnableColliders();
					rideDuration = 0f;
					birdsShotCount = 0;
				}
				break;
			case State.APPEAR:
				Escaped = false;
				myTransform.position = Vector3.MoveTowards(myTransform.position, vanishMarker.position, (GameManager.ScrollSpeed-3f)*Time.deltaTime);
				// Reaching vanishMarker without a rider sends it back to HIDDEN and restarts the
				// spawn delay.
				if (Vector3.Distance(myTransform.position, vanishMarker.position) < 0.1f) {
					myState = State.HIDDEN;
					spawnTimer = 0f;						
				}
				// Incremented once per frame for as long as the ride is in APPEAR.
				GameManager.questCounterSpawnBeak++;
				break;
			case State.RIDE:
				// The approach waits until the player has finished mounting, then flies at twice
				// the normal speed (12 units per second). Within 0.1 units it snaps to the marker,
				// starts ride mode and turns damage back on.
				if (player.myState == PlayerCharacter.State.RIDE_IDLE) {
					myTransform.position = Vector3.MoveTowards(myTransform.position, rideStartMarker.position, currentMoveSpeed*2f*Time.deltaTime);
					if (Vector3.Distance(myTransform.position, rideStartMarker.position) < 0.1f) {
						myTransform.position = rideStartMarker.position;
						myState = State.FLY;
						GameManager.StartRideMode(shiftCamera);
						rideStart = GameManager.GameTimer;
						player.InvincibilityOff();
						ignoreDamage = false;
					}
				}
				break;
			}
			break;
		case GameManager.InputMode.MODE_RIDE:
			// In other GameManager states nothing here runs, including the rideDuration update.
			if (GameManager.myState != GameManager.State.NORMAL && GameManager.myState != GameManager.State.ESCAPE_SPECIAL && GameManager.myState != GameManager.State.ESCAPE_SPECIAL_START) {
				return;
			}
			if (skyObjects != null) {
				if(!skyObjects.activeSelf && !tutorialActive) {
					skyObjects.SetActive(true);
				}
			}
			rideDuration = GameManager.GameTimer-rideStart;
			// The escape flight returns before input, death and eject handling. It uses an
			// exact-zero test, which works because MoveTowards lands exactly on the target once it
			// is within one step.
			if (myState == State.ESCAPE) {
				myTransform.position = Vector3.MoveTowards(myTransform.position, spawnMarker.position, currentMoveSpeed * Time.deltaTime);
				if (Vector3.Distance(myTransform.position, spawnMarker.position) == 0) {
					myState = State.ESCAPE_FINISH;
					Escaped = true;
				}
				return;
			}
			// This check precedes the eject check, so after Die the DIE trigger fires on the first
			// frame only; from then on the state is EJECT.
			if (myState == State.DIE && !aInfo.IsTag(ANIM_STRING_DIE)) {
				myAnim.SetTrigger(ANIM_STRING_DIE);
			}		
			if (eject) {
				myState = State.EJECT;
			}
			if (myState == State.EJECT) {
				// Flies toward vanishMarkerSky at scroll speed. With shiftCamera, the eject ends
				// when the falling player drops below cameraShiftMarker. Otherwise it ends when
				// the ride itself drops below it or arrives at vanishMarkerSky.
				myTransform.position = Vector3.MoveTowards(myTransform.position, vanishMarkerSky.position, GameManager.ScrollSpeed * Time.deltaTime);
				if (shiftCamera) {
					if (player.transform.position.y < cameraShiftMarker.transform.position.y) {
						player.GetComponent<Rigidbody2D>().isKinematic = true;
						GameManager.EndRideMode(shiftCamera);
						myState = State.HIDDEN;
						spawnTimer = 0f;
						// Returns this body to kinematic with no velocity, which undoes the
						// dynamic body that Die set, before teleporting it back to the sky marker.
						myRigidBody.isKinematic = true;
						myRigidBody.velocity = Vector2.zero;
						this.transform.position = vanishMarkerSky.position;
						myAnim.SetTrigger(ANIM_STRING_FLY);
					}				
				}
				else {
					if (myTransform.position.y < cameraShiftMarker.transform.position.y || Vector3.Distance(myTransform.position, vanishMarkerSky.position) == 0) {
						player.GetComponent<Rigidbody2D>().isKinematic = true;
						GameManager.EndRideMode(shiftCamera);
						myState = State.HIDDEN;
						spawnTimer = 0f;
						myRigidBody.isKinematic = true;
						myRigidBody.velocity = Vector2.zero;
						this.transform.position = vanishMarkerSky.position;
						myAnim.SetTrigger(ANIM_STRING_FLY);
					}				
				}
			}
			else {
				// Vertical input is applied before horizontal, so diagonal input ends in ADVANCE
				// or RETREAT. All four move states run the same MoveToTarget, so the label only
				// sets which state is left when the target is reached.
				ScanInput();
				if (Status == InputStatus.MOVED) {
					if (VerticalDirection == InputDirection.UP) {
						Ascend();
					} else if (VerticalDirection == InputDirection.DOWN) {
						Descend();
					}
					if (HorizontalDirection == InputDirection.RIGHT) {
						Advance();
					} else if (HorizontalDirection == InputDirection.LEFT) {
						Retreat();
					}
					CalculateDestination();
				}
		
				switch(myState) {
				case State.ADVANCE:
					if (MoveToTarget(currentMoveSpeed, targetPos)) {
						myState = State.FLY;
					}
					break;
				case State.ASCEND:
					if (MoveToTarget(currentMoveSpeed, targetPos)) {
						myState = State.FLY;
					}
					break;
				case State.DESCEND:
					if (MoveToTarget(currentMoveSpeed, targetPos)) {
						myState = State.FLY;
					}
					break;			
				case State.RETREAT:
					if (MoveToTarget(currentMoveSpeed, targetPos)) {
						myState = State.FLY;
					}
					break;			
				// In FLY the target follows the current position, so a move state entered without
				// new input does not jump to an old target.
				case State.FLY :
					targetPos = myTransform.position;
					break;
				}
				if (EjectButton.GetStatus(true)) {
					Eject();
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Takes x and y from the inherited GetPosition and drops z to 0.
	/// </summary>
	public void CalculateDestination() {
		targetPos = new Vector3(GetPosition().x, GetPosition().y);
	}
	
	public void Ascend() {
		myState = State.ASCEND;
	}
	
	public void Descend() {
		myState = State.DESCEND;
	}
	
	public void Advance() {
		myState = State.ADVANCE;
	}
	
	public void Retreat() {
		myState = State.RETREAT;
	}
	
	// move the position to target and return true if target reached
	private bool MoveToTarget(float speed, Vector3 target) {				
		bool reached = false;
		// move position
		myTransform.position = Vector3.MoveTowards(myTransform.position, target, speed * Time.deltaTime);
		
		// check if target reached
		if (Vector3.Distance(myTransform.position, target) == 0) {
			reached = true;
		}
		return reached;
	}
	
    private void OnTriggerExit2D(Collider2D other) {
		string tag = other.tag;
		if (tag == GameConstants.TAG_GAME_BOUNDS && lastBoundReached != GameBounds.Direction.NONE) {
			lastBoundReached = GameBounds.Direction.NONE;
		}
    }
	
	
    /// <summary>
    /// In platform mode, touching the player mounts them unless they are dying, in game over,
    /// invisible, on hold, in a special escape, or already in an escape sequence. In ride mode,
    /// only hazards matter.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other) {
		switch(GameManager.myInputMode) {
		case GameManager.InputMode.MODE_PLATFORMS:
			string tag = other.tag;
			if(tag == GameConstants.TAG_PLAYER && myState != State.RIDE) {
				player = other.gameObject.GetComponent<PlayerCharacter>();
				if (player.myState == PlayerCharacter.State.DIE || 
				    player.myState == PlayerCharacter.State.GAMEOVER ||
				    player.myState == PlayerCharacter.State.INVISIBLE ||
				    player.myState == PlayerCharacter.State.HOLD ||
				    player.myState == PlayerCharacter.State.ESCAPE_SPECIAL_START ||
				    player.myState == PlayerCharacter.State.ESCAPE_SPECIAL_TRAVEL ||
				    player.EscapeSequenceInitiated) {
					return;
				}
				// Zeroing both durations is how an active power is ended before mounting.
				if (player.ActivePower != PlayerCharacter.PowerUp.NONE) {
					player.powerDuration = 0f;
					player.powerEndurance = 0f;
				}
				player.InvincibilityOn(false);
				ignoreDamage = true;
				player.myRide = this;
				// Parenting to riderPosition makes the player move with the ride until Eject
				// restores originalParent.
				player.transform.parent = riderPosition;
				player.transform.position = riderPosition.position;
				player.RideJump();
				myState = State.RIDE;
				rideCount++;
				gameManager.buttonSet.Disappear();
			}
			break;
		case GameManager.InputMode.MODE_RIDE:
			string tag2 = other.tag;
			if(tag2 == GameConstants.TAG_KILLS_PLAYER && !ignoreDamage) {
				Die();
			}	
			break;
		}		
    }
}
