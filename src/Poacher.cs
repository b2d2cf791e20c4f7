/*
 * A ground enemy that runs in to a target marker, rolls for a net throw every idle frame, and
 * reacts to whether its PoacherNet touched the player. Its eye sprite turns toward the player
 * within a clamped angle. Appear, Disappear and GetMad are called from outside and take effect
 * only depending on IsVisible and IsAvailable. Update's state machine drives animations through
 * ChangeAnimation and uses GameTimer for the mad and respawn delays. Static quest flags record a
 * failed catch, an outrun and a power dash during a catch, and are reset in Start.
 */
using UnityEngine;

public class Poacher : MonoBehaviour {
	public GameObject targetMarker;
	public GameObject spawnMarker;	
	public PoacherNet myNet;
	
	public Transform eye;
	private PlayerCharacter player;
	private Transform eyeTarget;	
	private Transform myTransform;
	private Animator myAnim;
	private AnimatorStateInfo myAInfo;	
	private float timerStart;	
	
	public enum State {
		INVISIBLE,
		APPEAR,
		IDLE,
		READY_CATCH,
		CATCH,
		CATCH_FAIL,
		CATCH_SUCCESS,
		MAD,
		DISAPPEAR,
	}
	
	/// <summary>
	/// Seconds after disappearing before IsAvailable returns. APPEAR sets it to 10 and IDLE to 30,
	/// so after a visit that reached IDLE the wait is 30.
	/// </summary>
	private float respawnTime = 30f;
	
	public State myState { get; set; }
	public bool IsVisible { get; set; }
	public bool IsAvailable { get; set; }
	
	/// <summary>
	/// IsAvailable is cleared once the run animation is playing and restored only by the respawn
	/// delay in INVISIBLE.
	/// </summary>
	public void Appear() {
		if (!IsVisible && IsAvailable) {
			myState = State.APPEAR;
			SoundManager.PlaySfx(SoundManager.SfxIndex.POACHER1_APPEAR);
		}
	}

	public void Disappear() {
		if (IsVisible) {
			myState = State.DISAPPEAR;
		}
	}
	
	/// <summary>
	/// The mad phase waits 5 seconds from whatever timerStart last held before returning to IDLE.
	/// </summary>
	public void GetMad() {
		if (IsVisible) {
			myState = State.CATCH_FAIL;
		}
	}
	
	/// <summary>
	/// Degrees, matching the Atan2 result below; a player straight above the eye gives 90, which is
	/// clamped to 13.17.
	/// </summary>
	static float MAX_EYE_ANGLE_UP = 13.17f;
	static float MAX_EYE_ANGLE_DOWN = -40f;

	public static bool QuestCatchFail { get; set; }
	public static bool QuestOutrun { get; set; }
	public static bool QuestPowDashAvoid { get; set; }
	
	public void PlaySoundEffectLaugh() {
		SoundManager.PlaySfx(SoundManager.SfxIndex.POACHER1_LAUGH, gameObject.GetComponent<AudioSource>());
	}
	
	public void PlaySoundEffectMad() {
		SoundManager.PlaySfx(SoundManager.SfxIndex.POACHER1_MAD, gameObject.GetComponent<AudioSource>());
	}
	
	public void PlaySoundEffectCatch() {
		SoundManager.PlaySfx(SoundManager.SfxIndex.POACHER1_CATCH, gameObject.GetComponent<AudioSource>());
	}
	
	
	// Use this for initialization
	void Start () {
		myState = State.INVISIBLE;
		myAnim = GetComponent<Animator>();
		IsVisible = false;
		IsAvailable = true;
		timerStart = 0f;
        // GameObject.Find searches by object name, so the player object must be named with this
        // constant.
        GameObject pc =  GameObject.Find(GameConstants.TAG_PLAYER);
        player = pc.GetComponent<PlayerCharacter>();
        eyeTarget = player.transform;
		QuestCatchFail = false;
		QuestOutrun = false;
		QuestPowDashAvoid = false;
		myTransform = transform;
	}	
	
	private string currentAnimation;
	
	/// <summary>
	/// Resetting the previous trigger keeps a stale trigger from firing later. Repeating the same
	/// name is ignored, so calling this every frame is harmless.
	/// </summary>
	void ChangeAnimation(string newAnimation) {
		if (newAnimation != currentAnimation) {
			myAnim.ResetTrigger(currentAnimation);
			myAnim.SetTrigger(newAnimation);
			currentAnimation = newAnimation;
		}		
	}
	
	// Update is called once per frame
	void Update () {
		myAInfo = myAnim.GetCurrentAnimatorStateInfo(0);
		if (GameManager.Paused) {
			return;
		}
		Vector3 lowerLeftBounds = Camera.main.ViewportToWorldPoint( new Vector3(0, 0, Camera.main.nearClipPlane) );
		// Visible once its x passes the left screen edge; only the end of DISAPPEAR clears it.
		if (myTransform.position.x  > lowerLeftBounds.x) {
			IsVisible = true;
		}

		if (IsVisible) {
	        //Calculate direction the eye should point.
	        Vector3 dir = eyeTarget.position - eye.position;
	        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
			if (angle > MAX_EYE_ANGLE_UP) {
				angle = MAX_EYE_ANGLE_UP;
			}
			else if (angle < MAX_EYE_ANGLE_DOWN) {
				angle = MAX_EYE_ANGLE_DOWN;
			}
	        //Rotate the eye in that direction.
	        eye.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
		}
		
		switch(myState) {
		case State.APPEAR:
			respawnTime = 10f;
			// It does not move until the run animation is actually playing, then walks toward
			// targetMarker at 1 unit per second.
			if (!myAInfo.IsTag(GameConstants.ANIM_STRING_POACHER_RUN)) {
				ChangeAnimation(GameConstants.ANIM_STRING_POACHER_RUN);
			}		
			else {				
				IsAvailable = false;
				float DISPLAY_RATIO = 0;
				if (GameManager.ScrollSpeed == 0f) {
					DISPLAY_RATIO = (float)0.005;
				}
				else {
					DISPLAY_RATIO = GameManager.ScrollSpeed/1000;
				}
				DISPLAY_RATIO = 1f;
				myTransform.position = Vector3.MoveTowards(myTransform.position, targetMarker.transform.position, DISPLAY_RATIO*Time.deltaTime);
				// On level 1 it stops 1.8 units short of the marker; on other levels it stops
				// within 0.1.
				if (GameManager.Level == 1) {
					if (Vector3.Distance(myTransform.position, targetMarker.transform.position) <= 2f) {
						IsVisible = true;
					}
					if (Vector3.Distance(myTransform.position, targetMarker.transform.position) <= 1.8f) {
						myState = State.IDLE;
					}
				}
				else {
					if (Vector3.Distance(myTransform.position, targetMarker.transform.position) <= 1f) {
						IsVisible = true;
					}
					if (Vector3.Distance(myTransform.position, targetMarker.transform.position) <= 0.1f) {
						myState = State.IDLE;
					}
				}
			}
			break;
		case State.IDLE:
			respawnTime = 30f;
			// Random.Range(1,10) returns an integer from 1 to 9, so each idle frame has a 4-in-9
			// chance to start a throw.
			if (Random.Range(1,10) > 5) {
				myState = State.CATCH;	
				ChangeAnimation(GameConstants.ANIM_STRING_POACHER_READY_CATCH);
				// Clearing the net flag means only a touch during this throw counts.
				myNet.Status = false;
			}
			break;
		case State.CATCH:
			if (PlayerCharacter.PowDashActive) {
				QuestPowDashAvoid = true;
			}
			if (myAInfo.IsTag(GameConstants.ANIM_STRING_POACHER_CATCH_END)) {
				if (myNet.Status) {
					myState = State.CATCH_SUCCESS;
					ChangeAnimation(GameConstants.ANIM_STRING_POACHER_SUCCESS);
					// On success the eye follows the net instead of the player.
					eyeTarget = myNet.transform;
				}
				else {
					myState = State.CATCH_FAIL;
					ChangeAnimation(GameConstants.ANIM_STRING_POACHER_FAIL);
					SoundManager.PlaySfx(SoundManager.SfxIndex.POACHER1_APPEAR);					
					timerStart = GameManager.GameTimer;
					QuestCatchFail = true;
				}
			}				
			break;
		case State.CATCH_SUCCESS:
			// If the player becomes invincible while caught, the catch turns into a failure and
			// the eye returns to the player.
			if (player.IsInvincible()) {
				myState = State.CATCH_FAIL;
				ChangeAnimation(GameConstants.ANIM_STRING_POACHER_FAIL);
				SoundManager.PlaySfx(SoundManager.SfxIndex.POACHER1_APPEAR);				
				timerStart = GameManager.GameTimer;
				eyeTarget = player.transform;
			}
			break;
		case State.CATCH_FAIL:
			if(!myAInfo.IsTag(GameConstants.ANIM_STRING_POACHER_MAD)) {
				ChangeAnimation(GameConstants.ANIM_STRING_POACHER_MAD);
			}
			else if (GameManager.GameTimer-timerStart > 5f) {
				myState = State.IDLE;
				myAnim.SetTrigger(GameConstants.ANIM_STRING_POACHER_RUN);
				SoundManager.PlaySfx(SoundManager.SfxIndex.POACHER1_APPEAR, gameObject.GetComponent<AudioSource>());
			}
			break;
		case State.DISAPPEAR:
			if(!myAInfo.IsTag(GameConstants.ANIM_STRING_POACHER_MAD)) {
				ChangeAnimation(GameConstants.ANIM_STRING_POACHER_MAD);
			}
			else if (myTransform.position.x > spawnMarker.transform.position.x) {
				myTransform.Translate(Vector3.left*Time.deltaTime*GameManager.ScrollSpeed);
			}
			else {				
				myState = State.INVISIBLE;
				IsVisible = false;
				timerStart = GameManager.GameTimer;
				ChangeAnimation(GameConstants.ANIM_STRING_POACHER_RUN);
			}
			QuestOutrun = true;
			break;
		case State.INVISIBLE:
			// No respawn while scrolling has stopped.
			if (GameManager.GameTimer-timerStart > respawnTime && GameManager.ScrollSpeed > 0) {
				IsAvailable = true;
			}
			break;
		}
	}
	
    /// <summary>
    /// A hazard touching the poacher sends it away, but only if it is visible.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other) {
		string tag = other.tag;
		if (tag == GameConstants.TAG_KILLS_PLAYER) {
			Disappear();
		}
    }
}
