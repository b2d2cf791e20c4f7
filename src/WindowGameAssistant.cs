/*
 * Shows a tutorial assistant bubble that callers set up through its setters and that Update then
 * advances through APPEAR, IDLE, WAIT_FOR_INPUT, DISAPPEAR and INVISIBLE. While it is shown it can
 * block game input, pause the game or run slow motion, and it points the shared UI overlay at the
 * gesture it expects. When the required tap, swipe, button or timer is satisfied, it sets a
 * message that the caller consumes once through GetMessage. Reaching INVISIBLE destroys the
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowGameAssistant : UIInputListener
{
	public enum Message
	{
		NONE,
		NEXT,
		AVATAR,
		YES,
		NO
	}
	
	public enum TimeDistortion
	{
		NONE,
		SLOW,
		STOP,
		RESTORE
	}
	
	public enum RequiredInput
	{
		TAP,
		SWIPE_UP,
		SWIPE_RIGHT,
		SWIPE_DOWN,
		EXTERNAL_BUTTON,
		INTERNAL_BUTTON,
		TIMER
	}
	
	public enum Position
	{
		BOTTOM,
		TOP
	}
	
	public enum State
	{
		INVISIBLE,
		APPEAR,
		IDLE,
		WAIT_FOR_INPUT,
		DISAPPEAR
	}
	
	/// <summary>
	/// Slow motion runs at 2% speed for at most half a second of real time before switching to
	/// RESTORE.
	/// </summary>
	private const float slowmoTimeScale = 0.02f;
	private const float slowmoTimeout = 0.5f;
	
	private const string ANIM_STRING_APPEAR_TOP = "APPEAR TOP";
	private const string ANIM_STRING_IDLE_TOP = "IDLE TOP";
	private const string ANIM_STRING_DISAPPEAR_TOP = "DISAPPEAR TOP";
	private const string ANIM_STRING_INVISIBLE = "INVISIBLE";
	private const string ANIM_STRING_APPEAR = "APPEAR";
	private const string ANIM_STRING_IDLE = "IDLE";
	private const string ANIM_STRING_DISAPPEAR = "DISAPPEAR";
	
	private WindowGameAssistant.Message Value;
	
	public Text textDisplay;
	
	public State myState;
	
	public UIButton buttonNext;
	public UIOverlay uiOverlay;
	
	public UIButton buttonYes;
	public UIButton buttonNo;
	
	public Image AvatarFrame;
	
	private UIButton buttonRequired;
	private bool restoreTime;
	private TimeDistortion timeDistortion;
	private string text;
	private RequiredInput requiredInput;
	
	private Animator myAnim;
	private AnimatorStateInfo aInfo;

	private bool listenToPlayerInput;

	private float fixedDeltaTime;
	private float timer;
	private float curTime;
	
	private float inputTimer;
	private float durationTimer;
	private float slowmoTimer;
	private float duration;
	
	private string animTag;
	
	public bool GetMessage(Message compare)
	{
		if (compare == Value)
		{
			Value = Message.NONE;
			return true;
		}
		else
			return false;
	}
	
	public void SetAvatar( Sprite spr)
	{
		AvatarFrame.sprite = spr;
	}
	
	public void SetDuration(float d)
	{
		duration = d;
	}
	
	public void SetText(StringTable.STRING_ID textId)
	{
		text = StringTable.StringById(textId, 27);
		textDisplay.text = text;
	}

	public void SetListenToPlayer(bool v)
	{
		listenToPlayerInput = v;
	}
	
	public void SetTimeDistortion(TimeDistortion t, bool restore)
	{
		timeDistortion = t;
		restoreTime = restore;
	}
	
	public void SetRequiredButton( UIButton b)
	{
		buttonRequired = b;
	}
	
	public void SetRequiredInput(RequiredInput r)
	{
		requiredInput = r;
		if (requiredInput == RequiredInput.INTERNAL_BUTTON)
		{
			buttonYes.SetActive(true);
			buttonNo.SetActive(true);
		}
		else
		{
			buttonYes.SetActive(false);
			buttonNo.SetActive(false);
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		myState = State.APPEAR;
		myAnim = GetComponent<Animator>();
		
		// Captured at start so that every later fixedDeltaTime change scales from this base rather
		// than from an already scaled value.
		fixedDeltaTime = Time.fixedDeltaTime;

		if (uiOverlay == null)
		{
			// Falls back to a scene object named UI Overlay when none is assigned in the
			// inspector.
			GameObject uiOverlayObject = GameObject.Find("UI Overlay");
			uiOverlay = uiOverlayObject.GetComponent<UIOverlay>();
		}
	}

	private void ManageTimeDistortion()
	{
		if (timeDistortion == TimeDistortion.STOP)
		{
			GameManager.Pause (false);
		}
		
		else if (timeDistortion == TimeDistortion.SLOW)
		{
			GameManager.UnPause();
			
			// slowmoTimer is set in APPEAR, so timer holds the real seconds since the bubble
			// appeared; realtimeSinceStartup ignores timeScale, which keeps the 0.5 second limit
			// in real time.
			curTime = Time.realtimeSinceStartup;
			timer = curTime - slowmoTimer;
			
			if (timer > slowmoTimeout)
			{
				timeDistortion = TimeDistortion.RESTORE;
			}
			else
			{
				Time.timeScale = slowmoTimeScale;
				// Physics steps shrink with the time scale: a base fixedDeltaTime of 0.02 becomes
				// 0.0004 at scale 0.02.
				Time.fixedDeltaTime = fixedDeltaTime * Time.timeScale;
			}
		}
		else if(timeDistortion == TimeDistortion.RESTORE)
		{
			GameManager.UnPause();
			
			// RESTORE leaves timeScale as it is; resetting it to 1 happens in DISAPPEAR, and only
			// when restoreTime is set.
			Time.fixedDeltaTime = fixedDeltaTime * Time.timeScale;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		aInfo = myAnim.GetCurrentAnimatorStateInfo(0);
		
		switch (myState)
		{
			case State.INVISIBLE:
			{
				Destroy(gameObject);
				break;
			}
			
			case State.APPEAR:
			{
				animTag = ANIM_STRING_APPEAR ;
				
				// Runs on the first frame the animator is not yet in an APPEAR-tagged state; the
				// state then moves to IDLE, so this setup happens once per showing.
				if(!aInfo.IsTag(animTag))
				{
					GameManager.listenToInput = false;

					if (timeDistortion != TimeDistortion.NONE)
						GameManager.Pause(false);
					
					myAnim.SetTrigger(animTag);
					Value = Message.NONE;
					myState = State.IDLE;
					Status = InputStatus.RELEASED;
					// These three stamps start the input delay, the TIMER duration and the
					// slow-motion window.
					inputTimer = Time.time;
					durationTimer = GameManager.GameTimer;
					slowmoTimer = Time.realtimeSinceStartup;
				}
				break;
			}
			
			case State.DISAPPEAR:
			{
				// Update never assigns DISAPPEAR and myState is public, so this branch runs only
				// after outside code sets it. It hides the overlay, and INVISIBLE destroys the
				// object on the next frame.
				animTag = ANIM_STRING_DISAPPEAR ;
				
				if(!aInfo.IsTag(animTag))
				{
					// Normal speed and physics step come back only when restoreTime was passed as
					// true to SetTimeDistortion.
					if (timeDistortion != TimeDistortion.NONE  && restoreTime)
					{
						Time.timeScale = 1f;
						Time.fixedDeltaTime = fixedDeltaTime * Time.timeScale;
						GameManager.UnPause();
					}
					
					myAnim.SetTrigger (animTag);
					myState = State.INVISIBLE;
					uiOverlay.SetState(UIOverlay.State.INVISIBLE);
				}
				break;
			}
			
			case State.IDLE:
			{
				animTag = ANIM_STRING_IDLE ;
				
				if (aInfo.IsTag(animTag))
				{
					ManageTimeDistortion();
					
					if (Time.time - inputTimer * Time.timeScale > 1.5f)
					{
						myState = State.WAIT_FOR_INPUT;
						if (requiredInput == RequiredInput.EXTERNAL_BUTTON)
						{
							buttonRequired.Bounce();
						}
					}
					
					// Each frame in IDLE points the overlay at the expected gesture;
					// INTERNAL_BUTTON hides the overlay because the answer comes from the bubble's
					// own buttons.
					switch (requiredInput)
					{
						case RequiredInput.INTERNAL_BUTTON:
						{
							uiOverlay.SetState(UIOverlay.State.INVISIBLE);
							break;
						}
						
						case RequiredInput.EXTERNAL_BUTTON:
						{
							buttonRequired.Bounce();
							break;
						}
						
						case RequiredInput.TAP:
						{
							uiOverlay.SetState(UIOverlay.State.WITH_HINT);
							break;
						}
						
						case RequiredInput.SWIPE_DOWN:
						{
							uiOverlay.SetState(UIOverlay.State.SWIPE_DOWN);
							break;
						}
						
						case RequiredInput.SWIPE_RIGHT:
						{
							uiOverlay.SetState(UIOverlay.State.SWIPE_RIGHT);
							break;
						}
						
						case RequiredInput.SWIPE_UP:
						{
							uiOverlay.SetState(UIOverlay.State.SWIPE_UP);
							break;
						}
					}
				}
				
				break;
			}
			
			case State.WAIT_FOR_INPUT:
			{
				animTag = ANIM_STRING_IDLE ;
				
				if (aInfo.IsTag(animTag))
				{
					if (listenToPlayerInput)
					{
						GameManager.listenToInput = true;
					}

					buttonNext.SetActive(true);
					
					ManageTimeDistortion();
					
					// Only the first qualifying input per message is taken; nothing is checked
					// again until GetMessage resets Value to NONE.
					if (Value == Message.NONE)
					{
						if (requiredInput == RequiredInput.EXTERNAL_BUTTON)
						{
							if (buttonRequired.GetStatus(false))
							{
								Value = Message.NEXT;
							}
						}
						else if (requiredInput == RequiredInput.INTERNAL_BUTTON)
						{
							// Yes is checked first, so if both buttons report a press in the same
							// frame the answer is YES.
							if (buttonYes.GetStatus(true))
							{
								Value = Message.YES;
							}
							else if (buttonNo.GetStatus(true))
							{
								Value = Message.NO;
							}
						}
						else if (requiredInput == RequiredInput.TIMER)
						{
							// TIMER advances on either the Next button or duration seconds of
							// GameTimer since APPEAR, whichever comes first.
							if (buttonNext.GetStatus(true))
							{
								Value = Message.NEXT;
							}
							
							if (GameManager.GameTimer - durationTimer >= duration)
							{
								Value = Message.NEXT;
							}
						}
						else
						{
							ScanInput();
							float vDist = Mathf.Abs(VDistance);
							float hDist = Mathf.Abs(HDistance);
							
							switch (requiredInput)
							{
								case RequiredInput.TAP:
								{
									if (Status == InputStatus.TAP)
									{
										Value = Message.NEXT;
									}
									break;
								}
								
								case RequiredInput.SWIPE_DOWN:
								{
									// A swipe counts only when movement runs mostly along its
									// axis: a vertical distance of -80 with a horizontal distance
									// of 30 passes SWIPE_DOWN, while -30 with 80 does not.
									if (Status == InputStatus.MOVED && vDist > hDist && VDistance < 0)
									{
										Value = Message.NEXT;
									}
									break;
								}
								
								case RequiredInput.SWIPE_RIGHT:
								{
									if (Status == InputStatus.MOVED && hDist > vDist && HDistance > 0)
									{
										Value = Message.NEXT;
									}								
									break;
								}
								
								case RequiredInput.SWIPE_UP:
								{
									if (Status == InputStatus.MOVED && vDist > hDist && VDistance > 0)
									{
										Value = Message.NEXT;
									}									
									break;
								}
							}
						}
					}
				}
				break;
			}
		}
	}
}
