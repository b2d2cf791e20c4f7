/*
 * Shows a quest-complete reward window. Initialize fills the reward labels from the quest data and
 * caches the Animator. Appear starts a chain in Update: the window idles, a checkbox animates in,
 * and after a short wait the Next button shows and sets CLOSE. Disappear plays the exit animation,
 * and reaching INVISIBLE destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowQuestComplete : MonoBehaviour
{
	public	enum Message
	{
		NONE,
		CLOSE
	};

	public	enum State
	{
		INVISIBLE,
		APPEAR,
		IDLE,
		WAIT_CHECKBOX,
		WAIT_FOR_INPUT,
		DISAPPEAR
	};

	Animator		myAnim;
	float			checkBoxTimer;

	public	TextMesh rewardExp;
	public	TextMesh rewardCoin;
	public	TextMesh rewardGem;
	public	TextMesh questDescription;
	public	UIButton buttonNext;
	public	Animator checkBox;

	/// <summary>
	/// Defaults to INVISIBLE, the same state Initialize sets. Update destroys the object in that
	/// state, so Appear must be called before the next Update.
	/// </summary>
	State			myState { get; set; }

	Message					Value;

	public	bool GetMessage(Message compare)
	{
		if( compare == Value)
		{
			Value = Message.NONE;
			return true;
		}
		
		return false;
	}

	void Start()
	{
	}

	public void Initialize(QuestManager.QUEST_ID id)
	{
		Quest q = QuestManager.GetQuestData(id);
		// With no quest data, the method returns before setting the labels, the state or the
		// Animator.
		if(q == null)
		{
			return;
		}
		rewardExp.text 	= q.rewardExp.ToString();
		rewardCoin.text = q.rewardCoins.ToString();
		rewardGem.text 	= q.rewardGems.ToString();
		questDescription.text = StringTable.StringById(q.missionDesc, 21);
		buttonNext.SetActive(false);
		Value 			= Message.NONE;
		myState 		= State.INVISIBLE;
	
		myAnim			= GetComponent<Animator>();
	}
	
	public	void Appear()
	{
		myState = State.APPEAR;
		myAnim.SetTrigger(GameConstants.ANIM_STRING_WINDOW_NOTIFICATION_APPEAR);
		SoundManager.PlaySfx(SoundManager.SfxIndex.POACHER2_DOWN, gameObject.GetComponent<AudioSource>());
	}
	
	public	void Disappear()
	{
		myState = State.DISAPPEAR;
		myAnim.SetTrigger(GameConstants.ANIM_STRING_WINDOW_NOTIFICATION_DISAPPEAR);
		SoundManager.PlaySfx(SoundManager.SfxIndex.POACHER2_UP, gameObject.GetComponent<AudioSource>());
	}
	
	void Update()
	{
		AnimatorStateInfo aInfo = myAnim.GetCurrentAnimatorStateInfo(0);

		switch ( myState )
		{
		case State.APPEAR:
			if( aInfo.IsTag(GameConstants.ANIM_STRING_WINDOW_NOTIFICATION_IDLE) )
			{
				myState = State.IDLE;
				SoundManager.PlaySfx(SoundManager.SfxIndex.CHEER, gameObject.GetComponent<AudioSource>());
				SoundManager.PlaySfx(SoundManager.SfxIndex.NOTIFY2, gameObject.GetComponent<AudioSource>());
			}
			break;
			
		case State.IDLE:
			if( aInfo.IsTag(GameConstants.ANIM_STRING_WINDOW_NOTIFICATION_IDLE) )
			{
				AnimatorStateInfo aCheck = checkBox.GetCurrentAnimatorStateInfo(0);

				// The checkbox is triggered while it is invisible. Once it reaches idle, the time
				// is recorded and the state moves on.
				if(aCheck.IsTag(GameConstants.ANIM_STRING_QUEST_NOTIFICATION_INVISIBLE))
				{
					checkBox.SetTrigger(GameConstants.ANIM_STRING_QUEST_NOTIFICATION_APPEAR);
				}
				else if(aCheck.IsTag(GameConstants.ANIM_STRING_QUEST_NOTIFICATION_IDLE))
				{
					checkBoxTimer = GameManager.GameTimer;
					myState = State.WAIT_CHECKBOX;
				}
				
			}
			break;
			
		case State.WAIT_CHECKBOX:
			// If checkBoxTimer is 10.0, the button appears once GameManager.GameTimer passes
			// 10.75.
			if((GameManager.GameTimer - checkBoxTimer) > 0.75f)
			{
				checkBox.SetTrigger(GameConstants.ANIM_STRING_QUEST_NOTIFICATION_INVISIBLE);
				buttonNext.SetActive(true);

				myState = State.WAIT_FOR_INPUT;
			}
			break;
			
		case State.WAIT_FOR_INPUT:
			// CLOSE is set on each press. The window stays in this state until the owner calls
			// Disappear.
			if( buttonNext.GetStatus(true) )
			{
				Value = Message.CLOSE;
			}
			break;
			
		case State.DISAPPEAR:
			if(aInfo.IsTag(GameConstants.ANIM_STRING_WINDOW_NOTIFICATION_INVISIBLE))
			{
				myState = State.INVISIBLE;
			}
			break;

		// Entered after the exit animation ends, or immediately if Appear was never called.
		case State.INVISIBLE:
			GameObject.Destroy(gameObject);
			break;
		}
	}
}
