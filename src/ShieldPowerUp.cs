/*
 * Drives the shield's Animator from myShieldState. Each frame it reads the base layer's current
 * state and fires the matching trigger only when that state's tag does not already match, so
 * triggers are not refired every frame. DISAPPEAR returns to INVISIBLE once the invisible-tagged
 * state is reached. DAMAGE fires once and moves to WAIT_FOR_IDLE, which goes back to IDLE when the
 * idle tag shows.
 */
using UnityEngine;

public class ShieldPowerUp : MonoBehaviour 
{
	public enum ShieldState
	{
		INVISIBLE	= 0,
		IDLE		= 1,
		FADE		= 2,
		DISAPPEAR	= 3,
		DAMAGE 		= 4,
		WAIT_FOR_IDLE = 5
	}
	
	public ShieldState myShieldState {get;set;}
	
	private Animator shieldAnim;
	private AnimatorStateInfo shieldAnimState;

	public void PlayShieldIdleSound()
	{
		SoundManager.PlaySfx(SoundManager.SfxIndex.SHIELD, gameObject.GetComponent<AudioSource>());
	}

	public void PlayShieldFadeSound()
	{
		SoundManager.PlaySfx(SoundManager.SfxIndex.SHIELD_FADE, gameObject.GetComponent<AudioSource>());
	}

	// Use this for initialization
	void Start ()
	{
		// Starts hidden; the first Update fires the invisible trigger unless the animator already
		// shows that tag.
		myShieldState = ShieldState.INVISIBLE;
		
		shieldAnim = gameObject.GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Layer 0 is sampled once per frame, and every tag check below compares against this
		// snapshot.
		shieldAnimState = shieldAnim.GetCurrentAnimatorStateInfo(0);
		
		switch(myShieldState)
		{
		case ShieldState.IDLE:
			if(!shieldAnimState.IsTag(GameConstants.ANIM_STRING_SHIELD_IDLE))
				shieldAnim.SetTrigger(GameConstants.ANIM_STRING_SHIELD_IDLE);
			break;

		case ShieldState.DISAPPEAR:
			if(shieldAnimState.IsTag(GameConstants.ANIM_STRING_SHIELD_INVISIBLE))
			{
				myShieldState = ShieldState.INVISIBLE;
			}
			else
			{
				if(!shieldAnimState.IsTag(GameConstants.ANIM_STRING_SHIELD_DISAPPEAR))
				{
					SoundManager.PlaySfx(SoundManager.SfxIndex.SHIELD_DISAPPEAR, gameObject.GetComponent<AudioSource>());
					shieldAnim.SetTrigger(GameConstants.ANIM_STRING_SHIELD_DISAPPEAR);
				}
			}
			break;
			
		case ShieldState.INVISIBLE:
			if(!shieldAnimState.IsTag(GameConstants.ANIM_STRING_SHIELD_INVISIBLE))
				shieldAnim.SetTrigger(GameConstants.ANIM_STRING_SHIELD_INVISIBLE);
			break;
			
		case ShieldState.FADE:		
			if(!shieldAnimState.IsTag(GameConstants.ANIM_STRING_SHIELD_FADE))
				shieldAnim.SetTrigger(GameConstants.ANIM_STRING_SHIELD_FADE);
			break;
			
		case ShieldState.DAMAGE:
			if(!shieldAnimState.IsTag(GameConstants.ANIM_STRING_SHIELD_DAMAGE))
			{
				SoundManager.PlaySfx(SoundManager.SfxIndex.SHIELD_DAMAGE, gameObject.GetComponent<AudioSource>());
				shieldAnim.SetTrigger(GameConstants.ANIM_STRING_SHIELD_DAMAGE);
				// Switching state at once keeps the damage sound and trigger from repeating in the
				// frames before the animator changes.
				myShieldState = ShieldState.WAIT_FOR_IDLE;
			}
			
			break;
			
		case ShieldState.WAIT_FOR_IDLE:
			if(shieldAnimState.IsTag(GameConstants.ANIM_STRING_SHIELD_IDLE))
			{
				myShieldState = ShieldState.IDLE;
			}
			break;
		}
	}
}
