/*
 * Shows the daily challenge window with a live countdown to local midnight, plus either the
 * current target and rewards or placeholders while no challenge is available. Update fires the
 * appear trigger once and, after OnClick_Ok, keeps setting the disappear trigger. InvisibleState
 * plays a sound, raises CLOSE and destroys the window, and GetMessage reports CLOSE once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class WindowDailyChallenge : MonoBehaviour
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
	public Text challengeTimer;
	public Text challengePoints;
	public Text rewardTextCoins;
	public Text rewardTextGems;
	public Text instructionText;

	public UIButton buttonOK;

	private string instructionActive;
	private string instructionComplete;

	private WindowDailyChallenge.Message Value;
	
	public State myState;
	private Animator myAnim;

	public float ElapsedTime { get; set; }
	
	// Use this for initialization
	void Start ()
	{
		myAnim = GetComponent<Animator>();
		myState = State.APPEAR;
		instructionActive = StringTable.StringById(StringTable.STRING_ID.TXT_MSG_TARGET_SCORE, 15);
		instructionComplete = StringTable.StringById(StringTable.STRING_ID.TXT_MSG_NEXT_CHALLENGE, 15);

		StringTable.Initialize();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Time left until tomorrow's midnight: at 21:15:30 local the span is 2:44:30, shown as
		// 02:44:30. The span is under a day, so Hours covers it.
		int h = (DateTime.Today.AddDays(1) - DateTime.Now).Hours;
		int m = (DateTime.Today.AddDays(1) - DateTime.Now).Minutes;
		int s = (DateTime.Today.AddDays(1) - DateTime.Now).Seconds;
		
		challengeTimer.text = string.Format("{0:D2}:{1:D2}:{2:D2}", h, m, s);

		if (DailyChallenge.IsAvailable)
		{
			instructionText.text = instructionActive;

			challengePoints.text = DailyChallenge.TargetScore.ToString();
			rewardTextCoins.text = DailyChallenge.RewardCoins.ToString();
			rewardTextGems.text = DailyChallenge.RewardGems.ToString();
		}
		else
		{
			instructionText.text = instructionComplete;

			// Placeholders hide the target and rewards while no challenge is available.
			challengePoints.text = "?";
			rewardTextCoins.text = "???";
			rewardTextGems.text = "???";
		}

		if (myState == State.APPEAR)
		{
			myAnim.SetTrigger(ANIM_STRING_APPEAR);
			myState = State.IDLE;
		}
		else if (myState == State.DISAPPEAR)
		{
			myAnim.SetTrigger(ANIM_STRING_DISAPPEAR);
		}
	}

	public void OnClick_Ok()
	{
		myState = State.DISAPPEAR;
	}

	public void InvisibleState()
	{
		SoundManager.PlaySfx (SoundManager.SfxIndex.STAR3);
		myState = State.INVISIBLE;
		myAnim.SetTrigger(ANIM_STRING_INVISIBLE);
		Value = Message.CLOSE;
		// Unity's Destroy takes effect after the current frame's updates, so a poller later in
		// this frame can still read CLOSE.
		Destroy(gameObject);
	}

	public void Show()
	{
		myState = State.APPEAR;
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
}
