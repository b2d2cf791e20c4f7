using UnityEngine;

public class Heart : MonoBehaviour {
	
	private Animator myAnim;
	public enum State
		{
		INVISIBLE,
		APPEAR,
		IDLE,
		DISAPPEAR,
		}
	
	public State myState;

	// Use this for initialization
	void Start () {
		myState = State.IDLE;
		myAnim = GetComponent<Animator>();
	}
	
	/// <summary>
	/// The animator is re-enabled here because IDLE and INVISIBLE switch it off.
	/// </summary>
	public void SetState(State s)
		{
		myAnim.enabled = true;
		myState = s;
		}
	
	void Update () {
		
		AnimatorStateInfo stateInfo = myAnim.GetCurrentAnimatorStateInfo(0);
		switch(myState)
			{
			case State.INVISIBLE:
				// Deactivates the heart only after the invisible animation is reached.
				if(stateInfo.IsTag(GameConstants.ANIM_STRING_INVISIBLE) && myAnim.enabled)
					{
					myAnim.enabled = false;
					gameObject.SetActive(false);
					}
				break;
			case State.DISAPPEAR:
				if(!stateInfo.IsTag(GameConstants.ANIM_STRING_DISAPPEAR))
					{
					myAnim.SetTrigger(GameConstants.ANIM_STRING_DISAPPEAR);
					myState = State.INVISIBLE;
					}
				break;
			case State.APPEAR:
				if(!stateInfo.IsTag(GameConstants.ANIM_STRING_IDLE))
					{
					myAnim.SetTrigger(GameConstants.ANIM_STRING_IDLE);
					myState = State.IDLE;
					}
				break;
			case State.IDLE:
				if(stateInfo.IsTag(GameConstants.ANIM_STRING_IDLE) && myAnim.enabled)
					{
					myAnim.enabled = false;
					}						
				break;
			}
		}
	}
