using UnityEngine;

/// <summary>
/// Shield halo that appears on start, stays for duration, then fades and goes invisible.
/// </summary>
public class Halo : MonoBehaviour {
	
	const string ANIM_APPEAR = "APPEAR";
	const string ANIM_IDLE = "IDLE";
	const string ANIM_DISAPPEAR = "DISAPPEAR";
	const string ANIM_INVISIBLE = "INVISIBLE";
	public float duration;//single shield use
	private float timer;
    AudioSource myAudio;

	// Use this for initialization
	void Start () {
        myAnim = GetComponent<Animator>();
		myAudio=GetComponent<AudioSource>();
		myState = State.APPEAR;
	}

    Animator myAnim;
    public enum State//halo state is only changed by this class
        {
        INVISIBLE,
        APPEAR,
        IDLE,
        DISAPPEAR,
        }
    State myState;

    // Update is called once per frame
    void Update () {
		if(GameManager.Paused)
			return;
		AnimatorStateInfo stateInfo = myAnim.GetCurrentAnimatorStateInfo(0);
		switch(myState)
            {
            case State.APPEAR:
                if(!stateInfo.IsTag(ANIM_APPEAR))
					{
                   myAnim.SetTrigger(ANIM_APPEAR);
					// duration is measured against GameManager.GameTimer from this point. IDLE
					// also requires timer to be nonzero.
					timer = GameManager.GameTimer;
				   myState = State.IDLE;
					}
                break;
			case State.DISAPPEAR:
				{ 
				// The state becomes INVISIBLE only after the animator reaches the invisible tag,
				// so IsInvisible stays false while the fade plays.
				if(stateInfo.IsTag(ANIM_INVISIBLE))
					{
					SoundManager.PlaySfx(SoundManager.SfxIndex.HALO_DISAPPEAR,myAudio);
					myState = State.INVISIBLE;
					}
				break;
				}
			case State.IDLE:
				if(stateInfo.IsTag(ANIM_IDLE) && (GameManager.GameTimer - timer >= duration) && timer != 0 )
					{
					myAnim.SetTrigger(ANIM_DISAPPEAR);
					myState = State.DISAPPEAR;
					SoundManager.PlaySfx(SoundManager.SfxIndex.SHIELD_FADE,myAudio);
					}
				break;
			case State.INVISIBLE:
				break;
			}
		}
	
	public bool IsInvisible()
		{
		if(myState == State.INVISIBLE)
			return true;
		return false;
		}
	}
