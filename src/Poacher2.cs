/*
 * A hidden enemy that appears when the player comes within 12 units, idles, and on player contact
 * swings both PoacherCatch hands. When the capture animation ends, either hand's Status decides
 * between success, which loops a laugh, and failure, which returns to idle. Transitions wait on
 * animator state tags and go through ChangeAnimation. SUCCESS never changes state in Update; Reset
 * puts it back to INVISIBLE.
 */
using UnityEngine;

public class Poacher2 : MonoBehaviour {
	
	public PoacherCatch LeftHand;
	public PoacherCatch RightHand;
	
	protected Animator myAnim;
	protected AnimatorStateInfo myAInfo;
	
	private enum State {
		INVISIBLE,
		APPEAR,
		IDLE,
		CAPTURE,
		FAIL,
		SUCCESS
	}
	
	private State myState;
	
	/// <summary>
	/// Compared with 30 before appearing; Reset sets it to 0.
	/// </summary>
	private int chance;
	
	private PlayerCharacter player;
    
    private AudioSource myAudio;
	
	public static bool QuestCatchFail { get; set; }	
	public static bool QuestPowDashAvoid { get; set; }
    
	private string currentAnimation;
	
	void ChangeAnimation(string newAnimation) {
		if (newAnimation != currentAnimation) {
			myAnim.ResetTrigger(currentAnimation);
			myAnim.SetTrigger(newAnimation);
			currentAnimation = newAnimation;
		}		
	}	
	
	/// <summary>
	/// Start calls this before the animator is fetched, so it must only touch plain fields.
	/// </summary>
	public void Reset() {
		myState = State.INVISIBLE;
		chance = 0;
	}
	
	// Use this for initialization
	void Start () {
		Reset();
		myAnim = GetComponent<Animator>();	
		player = GameObject.Find(GameConstants.TAG_PLAYER).GetComponent<PlayerCharacter>();
        myAudio = gameObject.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		myAInfo = myAnim.GetCurrentAnimatorStateInfo(0);
		if (GameManager.Paused) {		
			return;
		}
		switch(myState) {
		case State.APPEAR:
			if (myAInfo.IsTag(GameConstants.ANIM_STRING_POACHER2_IDLE)) {
				myState = State.IDLE;
			}
			break;
		case State.IDLE:
			if (!myAInfo.IsTag(GameConstants.ANIM_STRING_POACHER2_IDLE)) {
				ChangeAnimation(GameConstants.ANIM_STRING_POACHER2_IDLE);
			}
			break;
		case State.CAPTURE:
			if (PlayerCharacter.PowDashActive) {
				QuestPowDashAvoid = true;
			}
			if (myAInfo.IsTag(GameConstants.ANIM_STRING_POACHER2_CAPTURE_END)) {
				// A hold by either hand counts as a catch.
				if (LeftHand.Status || RightHand.Status) {
					myState = State.SUCCESS;
					ChangeAnimation(GameConstants.ANIM_STRING_POACHER2_SUCCESS);
                    // Looping keeps the laugh going for as long as SUCCESS lasts.
                    myAudio.loop = true;
					SoundManager.PlaySfx(SoundManager.SfxIndex.POACHER2_LAUGH, myAudio);
				}
				else {
					myState = State.FAIL;
					ChangeAnimation(GameConstants.ANIM_STRING_POACHER2_FAIL);
					SoundManager.PlaySfx(SoundManager.SfxIndex.POACHER2_FAIL, myAudio);
					QuestCatchFail = true;
				}
			}				
			break;
		case State.FAIL:
			// After a miss it returns to IDLE once the idle animation plays, so it can capture
			// again.
			if (myAInfo.IsTag(GameConstants.ANIM_STRING_POACHER2_IDLE)) {
				myState = State.IDLE;
			}
			break;
		case State.INVISIBLE:
			if (!myAInfo.IsTag(GameConstants.ANIM_STRING_POACHER2_INVISIBLE)) {
				ChangeAnimation(GameConstants.ANIM_STRING_POACHER2_INVISIBLE);
			}
			else if ((Vector3.Distance(transform.position, player.transform.position) <= 12f) && (chance <= 30)) {
				myState = State.APPEAR;
				ChangeAnimation(GameConstants.ANIM_STRING_POACHER2_APPEAR);
                SoundManager.PlaySfx(SoundManager.SfxIndex.POACHER2_DOWN, myAudio);
			}
			break;
		case State.SUCCESS:
			break;
		}
	}

    private void OnTriggerEnter2D(Collider2D other) {
		string tag = other.tag;
		if (tag == GameConstants.TAG_PLAYER) {
			// Only IDLE or APPEAR can start a capture, so a swing already in progress is not
			// restarted.
			if (myState == State.IDLE || myState == State.APPEAR) {
				bool evacuating = false;
				if(player) {
					evacuating = player.EscapeSequenceInitiated;
				}
				if (!evacuating) {
					myState = State.CAPTURE;
					// Only a hold during this swing counts as a catch.
					LeftHand.Status = false;
					RightHand.Status = false;
					ChangeAnimation(GameConstants.ANIM_STRING_POACHER2_CAPTURE);
                    SoundManager.PlaySfx(SoundManager.SfxIndex.POACHER2_UP, myAudio);
				}
			}
		}
    }
	
}
