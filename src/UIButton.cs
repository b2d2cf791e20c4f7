/*
 * Wraps a UI Button with a small state machine, animator triggers and keyboard or gamepad input,
 * and latches presses into a flag that callers poll with GetStatus. Update refreshes the cached
 * animator state and scans input only while ENABLED. It then re-evaluates the state every frame:
 * social-platform buttons follow online and internet availability, and others are re-enabled
 * unless DISABLED. Start also deactivates the object on platforms not selected by the android and
 * ios flags, but keeps it in both editors.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButton : MonoBehaviour {
	public enum State
	{
		ENABLED,
		DISABLED,
		COOLDOWN,
		GLOW_TO_IDLE,
		GLOW_TO_COOLDOWN,
	}
	protected static string ANIM_TRIGGER_IDLE = "IDLE";
	protected static string ANIM_TRIGGER_BOUNCE = "BOUNCE";
	protected static string ANIM_TRIGGER_GLOW = "GLOW";
	protected static string ANIM_TRIGGER_DISABLED = "DISABLED";
	public bool scanForInput;

	public bool socialPlatformButton;
	public bool android = true;
	public bool ios = true;

	public Button button;
	public string gamepad;
	public KeyCode keyCode;

	public Animator myAnimator;
	protected State myState;

	protected bool status;

	/// <summary>
	/// Holds the animator state from the last Update. Disable, Enable and Bounce check its tag so
	/// they don't re-fire a trigger for an animation that is already playing.
	/// </summary>
	AnimatorStateInfo aInfo;
	State savedState; 

	public void SetActive(bool active){
		this.gameObject.SetActive(active);
	}
	public State GetState(){
		return myState;
	}

	public bool IsInteractable(){
		return button.interactable;
	}

	public void Disable(){
		myState = State.DISABLED;
		if (myAnimator && (!aInfo.IsTag(ANIM_TRIGGER_DISABLED))){
			myAnimator.SetTrigger(ANIM_TRIGGER_DISABLED);
		}
		
		if (button){
			button.interactable = false;
		}
	}

	public void Enable(){
		myState = State.ENABLED;
		if (myAnimator && (!aInfo.IsTag(ANIM_TRIGGER_IDLE))){
			myAnimator.SetTrigger(ANIM_TRIGGER_IDLE);			
		}
		button.interactable = true;
	}

	public void Bounce(){
		myState = State.ENABLED;
		button.interactable = true;
		if (myAnimator && (!aInfo.IsTag(ANIM_TRIGGER_BOUNCE))){
			myAnimator.SetTrigger(ANIM_TRIGGER_BOUNCE);
		}
	}

	/// <summary>
	/// Reads the press latch set by Press. With the default reset it clears the flag, so each press
	/// is reported once; pass false to peek without consuming it.
	/// </summary>
	public bool GetStatus(bool reset = true){
			bool ret = status;
			if (reset){
				status = false;
			}
			return ret;
	}

	public void Lock(bool a, bool b){
		Disable();
	}

	public void Unlock(){
		Enable();
	}

	void Start () {
		if (socialPlatformButton){

			if (SocialPlatform.IsOnline && SocialPlatform.CheckInternet()){
				Enable ();
			} else {
				Disable ();
			}
		} else {
			Enable();
		}


		if ((android && Application.platform == RuntimePlatform.Android)
				|| (ios && Application.platform == RuntimePlatform.IPhonePlayer)
					|| (Application.platform == RuntimePlatform.OSXEditor)
					|| (Application.platform == RuntimePlatform.WindowsEditor)){
			return;
		}
		this.gameObject.SetActive(false);
	}

	

	void Update(){
		if (myAnimator){
			aInfo = myAnimator.GetCurrentAnimatorStateInfo(0);
		}
		switch (myState){
		case State.ENABLED:
			if (scanForInput){
				ScanInput();	
			}
			break;

		}

		// Because this runs every frame, connectivity overrides any state set elsewhere on a
		// social-platform button by the next frame.
		if (socialPlatformButton){

			if (SocialPlatform.IsOnline && SocialPlatform.CheckInternet()){
				Enable ();
			} else {
				Disable ();
			}
		} else if (myState != State.DISABLED) {
			Enable();
		}
	}

	public virtual void Press(){
		status = true;
		SoundManager.PlaySfx(SoundManager.SfxIndex.CURSOR);
	}

	void Release(){
	}

	protected void ScanInput(){
		if (keyCode != KeyCode.None){
			if (Input.GetKeyDown(keyCode)){
				Press();
			}
			if (Input.GetKeyUp(keyCode)){
				Release();
			}
		}
		if (gamepad != string.Empty){
			if (Input.GetButtonDown(gamepad)){
				Press();
			}
			if (Input.GetButtonUp(gamepad)){
				Release();
			}
		}
	}
}
