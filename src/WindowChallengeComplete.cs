/*
 * Displays the daily challenge target and rewards in an animated window, refreshing them from
 * DailyChallenge every frame. Update runs a small state machine: APPEAR fires its trigger and
 * moves to IDLE, where the OK button raises CLOSE. Hide moves the window through DISAPPEAR to
 * INVISIBLE, which marks it closed. Callers poll GetMessage and IsClosed.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowChallengeComplete : MonoBehaviour
{
	public enum Message
	{
		NONE,
		CLOSE
	}

	public enum State
	{
		INVISIBLE,
		APPEAR,
		IDLE,
		DISAPPEAR
	}

		
	private const string ANIM_STRING_INVISIBLE = "INVISIBLE";
	private const string ANIM_STRING_APPEAR = "APPEAR";
	private const string ANIM_STRING_IDLE = "IDLE";
	private const string ANIM_STRING_DISAPPEAR = "DISAPPEAR";

	public Text challengePoints;
	public Text rewardTextCoins;
	public Text rewardTextGems;

	public UIButton buttonOK;

	private WindowChallengeComplete.Message Value;

	public State myState;
	private Animator myAnim;

	private bool isClosed;

	public bool GetMessage(Message compare)
	{
		if (compare == Value)
		{
			Value = Message.NONE;
			return true;
		}
		else return false;
	}

	// Use this for initialization
	void Start ()
	{
		myAnim = GetComponent<Animator>();
		myState = State.APPEAR;
	}
	
	// Update is called once per frame
	void Update ()
	{
		challengePoints.text = DailyChallenge.TargetScore.ToString();
		rewardTextCoins.text = DailyChallenge.RewardCoins.ToString();
		rewardTextGems.text = DailyChallenge.RewardGems.ToString();

		if (myState == State.IDLE)
		{
			if (buttonOK.GetStatus(true))
			{
				// The window stays in IDLE after CLOSE is raised; leaving IDLE takes a Hide call.
				Value = Message.CLOSE;
			}
		}
		else if (myState == State.APPEAR)
		{
			myAnim.SetTrigger(ANIM_STRING_APPEAR);
			myState = State.IDLE;
		}
		else if (myState == State.DISAPPEAR)
		{
			myAnim.SetTrigger(ANIM_STRING_DISAPPEAR);
			myState = State.INVISIBLE;
		}
		else if (myState == State.INVISIBLE)
		{
			myAnim.SetTrigger(ANIM_STRING_INVISIBLE);
			isClosed = true;

			// Destruction needs Value to still be CLOSE here; if GetMessage consumed it first, the
			// object stays in INVISIBLE with isClosed set.
			if (Value == Message.CLOSE)
			{
				Destroy(gameObject);
			}
		}
	}

	public void Show()
	{
		isClosed = false;
		myState = State.APPEAR;
	}

	public void Hide()
	{
		myState = State.DISAPPEAR;
		Value = Message.CLOSE;
	}

	public bool IsClosed()
	{
		return isClosed;
	}
}
