using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Health bar whose animator runs only while an appear or damage animation plays.
/// </summary>
public class HPBar : MonoBehaviour 
	{
	public Image hpBar;
	private Animator myAnim;
    public enum State
		{
		INVISIBLE,
		APPEAR,
		IDLE,
		DAMAGE,
		}	
	public State myState { get; set;}
	
	// Use this for initialization
	void Start () 
		{
		myAnim = gameObject.GetComponent<Animator>();
		myState = State.INVISIBLE;
		}

	/// <summary>
	/// max must be nonzero.
	/// </summary>
	public void updateBar(float value,float max)
		{
		hpBar.fillAmount = value/max;
		return;
		}
	
	// Update is called once per frame
	void Update () 
		{
		AnimatorStateInfo stateInfo = myAnim.GetCurrentAnimatorStateInfo(0);
		switch(myState)
			{
			case State.INVISIBLE:
				{ //do not use .disable, results in script still running inside.
				break;
				}
				
			// APPEAR and DAMAGE last one frame each. They fire the trigger, then IDLE disables the
			// animator once the idle tag is reached.
			case State.APPEAR:
				{
				myAnim.enabled = true;
				if(!stateInfo.IsTag(GameConstants.ANIM_STRING_APPEAR))
					myAnim.SetTrigger(GameConstants.ANIM_STRING_APPEAR);

				myState = State.IDLE;
				break;
				}
			case State.IDLE:
				{
				if(stateInfo.IsTag(GameConstants.ANIM_STRING_IDLE))
					myAnim.enabled = false;

				break;
				}

			case State.DAMAGE:
				{
				myAnim.enabled = true;
				if(!stateInfo.IsTag(GameConstants.ANIM_STRING_SHIELD_DAMAGE))
					myAnim.SetTrigger(GameConstants.ANIM_STRING_SHIELD_DAMAGE);
				
				myState = State.IDLE;
				break;
				}
			}
		}
	}
