/*
 * Shows one tutorial hint at a time. SetState hides every hint object before switching, and Update
 * keeps the current state's hint active each frame.
 */
using UnityEngine;

public class UIOverlay : MonoBehaviour {

	public enum State
	{
		IDLE,
		WITH_HINT,
		SWIPE_RIGHT,
		SWIPE_UP,
		SWIPE_DOWN,
		FADEOUT,
		INVISIBLE,
		INACTIVE,
	}
	public State MyState {get;set;}
	public GameObject uiTap;
	public GameObject uiSwipeUp;
	public GameObject uiSwipeDown;
	public GameObject uiSwipeRight;

	public void SetState(State newState){
		DeactivateAll();
		MyState = newState;
	}

	void DeactivateAll(){
		uiTap.SetActive(false);
		uiSwipeUp.SetActive(false);
		uiSwipeDown.SetActive(false);
		uiSwipeRight.SetActive(false);
	}

	void Start () {
		MyState = State.INVISIBLE;
	}

	/// <summary>
	/// IDLE, FADEOUT and INVISIBLE all hide everything. INACTIVE has no case, so it leaves all
	/// hints hidden as SetState left them.
	/// </summary>
	void Update () {
		switch (MyState)
		{
		case State.IDLE:
			DeactivateAll();
			break;
		case State.WITH_HINT:
			uiTap.SetActive(true);
			break;
		case State.FADEOUT:
			DeactivateAll();
			break;
		case State.SWIPE_RIGHT:
			uiSwipeRight.SetActive(true);
			break;
		case State.SWIPE_UP:
			uiSwipeUp.SetActive(true);
			break;
		case State.SWIPE_DOWN:
			uiSwipeDown.SetActive(true);
			break;
		case State.INVISIBLE:
			DeactivateAll();
			break;
		}
	}
}
