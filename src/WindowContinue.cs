/*
 * Runs the continue prompt: while IDLE it shows the gem purse and a countdown bar over maxTime
 * seconds, and it reports SKIP when time runs out. Button handlers choose CONTINUE, GET_GEM or
 * SKIP and then hide the window. The caller polls GetMessage, and Show re-arms the countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowContinue : MonoBehaviour
{
	public enum Message
	{
		NONE,
		CONTINUE,
		SKIP,
		GET_GEM
	}

	public enum State
	{
		DISABLED,
		INVISIBLE,
		IDLE
	}

	public Text gemCount;
	public Image countdownTimer;

	public UIButton buttonContinue;
	public UIButton buttonSkip;

	public static bool QuestReviveWithButterfly; 

	public Text textHeader;

	private float maxTime = 10f;

	private float timer;
	private float lastDeltaTime;
	private float timerValueToContinue;

	public State myState;

	private Message Value;

	public void Initialize ()
	{
		timer = maxTime;

		if ( textHeader)
		{
			StringTable.Initialize();
			textHeader.text = StringTable.StringById(StringTable.STRING_ID.TXT_CONTINUE, 0);
		}
		QuestReviveWithButterfly = false;
		Value = Message.NONE;
	}

	// Use this for initialization
	void Start ()
	{
		myState = State.IDLE;

		Initialize ();
	}

	// Update is called once per frame
	void Update ()
	{
		if (myState == State.IDLE)
		{
			gemCount.text = GameManager.GemPurse.ToString();

			if (timer > 0)
			{
				timer -= Time.deltaTime;
				lastDeltaTime = Time.deltaTime;
			}

			// Fill is the remaining fraction, e.g. 7.5 seconds left of 10 gives 0.75.
			countdownTimer.fillAmount = (timer / maxTime);
			
			if (timer <= 0)
			{
				// Once the timer has expired this runs every frame, so SKIP is set again even
				// after GetMessage clears it.
				Value = Message.SKIP;
				return;
			}
		}
	}

	public void OnClick_Skip()
	{
		Value = Message.SKIP;
		Hide ();
	}

	public void OnClick_Continue()
	{
		// Gems are only checked here, not spent; with an empty purse the caller receives GET_GEM
		// instead.
		if (GameManager.GemPurse > 0)
		{
			Value = Message.CONTINUE;
			GameManager.questCounterReviveInAGame++;
			QuestReviveWithButterfly = true;
		}
		else
		{
			Value = Message.GET_GEM;
		}

		Hide ();
	}

	public bool GetMessage(Message compare)
	{
		if (compare == Value)
		{
			Value = Message.NONE;
			return true;
		}
		else return false;
	}

	public void Disable()
	{
		Hide();
		myState = State.DISABLED;
	}

	public void Hide()
	{
		myState = State.INVISIBLE;
		transform.localScale = new Vector3(0, 0, 0);
		// Deactivating the object stops Unity from calling Update until Show reactivates it.
		gameObject.SetActive(false);
	}

	public void Show()
	{
		transform.localScale = new Vector3(1, 1, 1);
		myState = State.IDLE;
		timer = maxTime;
		Value = Message.NONE;
		gameObject.SetActive(true);
	}
}
