/*
 * Counts consecutive Tick calls and drives an Animator through appear, tick and disappear
 * triggers. A combo ends, and count returns to zero, once 3 seconds pass without a Tick.
 */
using UnityEngine;

public class UIComboCounter : MonoBehaviour {
	public enum State
	{
		APPEAR,
		IDLE,
		TICK,
		DISAPPEAR,
		INVISIBLE,
	};

	const string ANIM_APPEAR = "APPEAR"; 
	const string ANIM_IDLE = "IDLE"; 
	const string ANIM_TICK = "TICK"; 
	const string ANIM_DISAPPEAR = "DISAPPEAR"; 
	const string ANIM_INVISIBLE = "INVISIBLE";

	const float comboTime = 3.0f;

	public int count;

	Animator myAnim;
	State myState;
	float timer;

	void Start () {
		myAnim = GetComponent<Animator>();
		myState = State.INVISIBLE;
	}

	void Update () {

		AnimatorStateInfo aInfo = myAnim.GetCurrentAnimatorStateInfo(0);

		switch (myState)
		{
		case State.APPEAR:
			myAnim.SetTrigger(ANIM_APPEAR);
			myState = State.IDLE;
			break;
		case State.TICK:
			myAnim.SetTrigger(ANIM_TICK);
			myState = State.IDLE;
			break;
		case State.IDLE:
			if (Time.time - timer >= comboTime){
				count = 0;
				myState = State.DISAPPEAR;
			}
			break;
		case State.DISAPPEAR:
			myAnim.SetTrigger (ANIM_DISAPPEAR);
			myState = State.INVISIBLE;
			break;
		}
	}

	/// <summary>
	/// The first tick of a combo plays APPEAR and later ones play TICK. Update fires the trigger on
	/// the next frame and then waits in IDLE, timed from this call.
	/// </summary>
	public void Tick(){
		count++;
		if (count == 1){
			myState = State.APPEAR;
		} else {
			myState = State.TICK;
		}
		timer = Time.time;
	}

}
