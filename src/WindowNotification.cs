/*
 * Runs a notification window with an Animator-driven state machine. Initialize must run first,
 * since it caches the Animator and resets the buttons. The owner sets myState to APPEAR to show
 * the window. Update waits for the idle animation, then turns button presses or a tap into Value,
 * which GetMessage consumes. Setting DISAPPEAR plays the exit animation and destroys the object.
 */
using UnityEngine;

public class WindowNotification : UIInputListener
{

	public	enum Message
	{
		NONE,
		SHOW_HINT,
		NEXT
	};
	
	public	enum ButtonActive
	{
		NONE,
		HINT,
		NEXT
	};

	public	enum State
	{
		INVISIBLE,
		APPEAR,
		WAIT_FOR_IDLE,
		IDLE,
		WAIT_FOR_INPUT,
		DISAPPEAR
	};
	
	public	TextMesh		myText;
	public	UIButton		hintButton;
	public	UIButton		nextButton;
	public	State			myState		{ get; set; }
	Message					Value;
	ButtonActive			ActiveButton;
	Animator				myAnim;

	public	bool GetMessage(Message compare)
	{
		if( compare == Value)
		{
			Value = Message.NONE;
			return true;
		}
		
		return false;
	}

	public	void SetTextMessage(string s)
	{
		myText.text = s;
	}

	/// <summary>
	/// Shows at most one button. The choice is kept in ActiveButton, which decides what a plain tap
	/// means in IDLE.
	/// </summary>
	public	void SetButtonActive(ButtonActive b)
	{
		ActiveButton = b;
		hintButton.SetActive(false);
		nextButton.SetActive(false);
		
		if( b == ButtonActive.NEXT)
		{
			nextButton.SetActive(true);
		}
		else if( b == ButtonActive.HINT)
		{
			hintButton.SetActive(true);
		}
	}
	
	/// <summary>
	/// ActiveButton is left unchanged, so a tap still follows the earlier SetButtonActive choice.
	/// </summary>
	public	void ShowNextButton()
	{
		nextButton.SetActive(true);
	}
	
	public	void Initialize()
	{
		myAnim			= gameObject.GetComponent<Animator>();
		Value			= Message.NONE;
		myState			= State.INVISIBLE;
		SetButtonActive(ButtonActive.NONE);
		Status			= InputStatus.RELEASED;
	}
	
	void Update()
	{
		AnimatorStateInfo	aInfo;
		aInfo = myAnim.GetCurrentAnimatorStateInfo(0);
		
		switch ( myState )
		{
		case State.APPEAR:
			// The trigger fires only if the animator is not already in an appear-tagged state, and
			// the state then waits for idle.
			if( !aInfo.IsTag(GameConstants.ANIM_STRING_WINDOW_NOTIFICATION_APPEAR) )
			{
				myAnim.SetTrigger(GameConstants.ANIM_STRING_WINDOW_NOTIFICATION_APPEAR);
				myState = State.WAIT_FOR_IDLE;
				SoundManager.PlaySfx(SoundManager.SfxIndex.NOTIFY1, gameObject.GetComponent<AudioSource>());
			}
			break;

		case State.WAIT_FOR_IDLE:
			if( aInfo.IsTag(GameConstants.ANIM_STRING_WINDOW_NOTIFICATION_IDLE))
			{
				myState = State.IDLE;
				// The input status is reset on reaching idle, so a tap made during the appear
				// animation is dropped.
				Status = InputStatus.RELEASED;
			}
			break;
		
		case State.IDLE:
			ScanInput();

			if( hintButton.GetStatus(true) )
			{
				Value 		= Message.SHOW_HINT;
			}
			else if( nextButton.GetStatus(true) )
			{
				Value 		= Message.NEXT;
			}
			else if( Status == InputStatus.TAP)
			{
				Status = InputStatus.RELEASED;
				if( ActiveButton == ButtonActive.HINT)
				{
					Value 		= Message.SHOW_HINT;
				}
				else
				{
					Value 		= Message.NEXT;
				}
			}

			break;
				
		case State.DISAPPEAR:
			// The disappear trigger is refired until the animator is in the disappear or invisible
			// tag. Once invisible, the object is destroyed at the end of the frame.
			if( !aInfo.IsTag(GameConstants.ANIM_STRING_WINDOW_NOTIFICATION_DISAPPEAR) && 
			    !aInfo.IsTag(GameConstants.ANIM_STRING_WINDOW_NOTIFICATION_INVISIBLE ) )
			{
				myAnim.SetTrigger(GameConstants.ANIM_STRING_WINDOW_NOTIFICATION_DISAPPEAR);
			}
			else if( aInfo.IsTag(GameConstants.ANIM_STRING_WINDOW_NOTIFICATION_INVISIBLE) )
			{
				GameObject.Destroy(gameObject);
				myState = State.INVISIBLE;
			}

			break;
		}
	}
}
