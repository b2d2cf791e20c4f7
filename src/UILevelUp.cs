/*
 * Plays a level-up banner using Animator tags. APPEAR starts the animation and a looping level-up
 * sound, and WAIT_FOR_IDLE waits for the idle animation. IDLE then holds until a caller sets
 * DISAPPEAR. DISAPPEAR triggers the exit, and once the invisible animation is reached it stops the
 * sound and destroys the object. Initialize must run before the first Update, since it fetches the
 * Animator.
 */
using UnityEngine;

public class UILevelUp : MonoBehaviour {
	
	public enum State
	{
		INVISIBLE,
		APPEAR,
		WAIT_FOR_IDLE,
		DISAPPEAR,
		IDLE,
	};
	public State myState {get;set;}
	public TextMesh newLeveltext;

	Animator myAnim;

	public void Initialize(){
		myAnim = gameObject.GetComponent<Animator>();
		myState = State.INVISIBLE;
	}

	void Update () {
		AnimatorStateInfo aInfo = myAnim.GetCurrentAnimatorStateInfo(0);  

		switch (myState)
		{
		case State.APPEAR:
			if (!aInfo.IsTag(GameConstants.ANIM_STRING_UI_LEVELUP_APPEAR)){
				transform.localScale = Vector3.one;
				myAnim.SetTrigger(GameConstants.ANIM_STRING_UI_LEVELUP_APPEAR);
				gameObject.GetComponent<AudioSource>().loop = true;
				SoundManager.PlaySfx(SoundManager.SfxIndex.LEVEL_UP, gameObject.GetComponent<AudioSource>());
				myState = State.WAIT_FOR_IDLE;
			}
			break;
		case State.WAIT_FOR_IDLE:
			if (aInfo.IsTag(GameConstants.ANIM_STRING_UI_LEVELUP_IDLE)){
				myState = State.IDLE;
			}
			break;
		case State.DISAPPEAR:
			if (!aInfo.IsTag(GameConstants.ANIM_STRING_UI_LEVELUP_DISAPPEAR)
			    && (!aInfo.IsTag(GameConstants.ANIM_STRING_UI_LEVELUP_INVISIBLE))){
				myAnim.SetTrigger(GameConstants.ANIM_STRING_UI_LEVELUP_DISAPPEAR);
			} else if (aInfo.IsTag(GameConstants.ANIM_STRING_UI_LEVELUP_INVISIBLE)){
				gameObject.GetComponent<AudioSource>().Stop();
				myState = State.INVISIBLE;
				Destroy(gameObject);
			}
			break;
		// Zero scale keeps the banner hidden while invisible; APPEAR restores it to scale one.
		case State.INVISIBLE:
			transform.localScale = Vector3.zero;
			break;
		}
	}

	public void SetText(string t){
		newLeveltext.text = t;
	}
}
