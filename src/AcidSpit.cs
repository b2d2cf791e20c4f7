/*
 * Drives an acid projectile: while flying it turns to face its velocity and removes itself once
 * lifespan has passed on GameManager.GameTimer. Touching the player starts the explode animation
 * and updates two quest flags. The object is destroyed on the frame after the animator reaches a
 * state tagged INVISIBLE.
 */
using UnityEngine;

public class AcidSpit : MonoBehaviour 
{
	//=================================== FIELDS ===========================================
	private enum State
	{
		IDLE,
		EXPLODE,
		INVISIBLE
	}
	
	private State currentState;
	private const string ANIM_TRIGGER_EXPLODE			= "EXPLODE";
	private const string ANIM_TRIGGER_INVISIBLE			= "INVISIBLE";
	
	private Animator		myAnim;
	private Rigidbody2D		myRigidBody;
	private Transform		myTransform;
	private AnimatorStateInfo aInfo;
	/// <summary>
	/// GameTimer value taken at Start; the projectile's age is the current GameTimer minus this.
	/// </summary>
	private float			lifeTicker;

	public float			lifespan;
	
	//=================================== UNITY METHOD ===========================================
	void Start () 
	{
		myAnim				= gameObject.GetComponent<Animator>();
		myRigidBody			= gameObject.GetComponent<Rigidbody2D>();
		myTransform			= gameObject.transform;
		lifeTicker			= GameManager.GameTimer;
		
		currentState		= State.IDLE;
	}

	void FixedUpdate() 
	{
		if (GameManager.Paused) return;
	}
	
	void Update () 
	{
		if (GameManager.Paused) return;
		
		aInfo = myAnim.GetCurrentAnimatorStateInfo(0);
		
		switch (currentState)
		{
		case State.IDLE:
			Vector2 v = myRigidBody.velocity;
			// Turns the sprite to its flight direction; a velocity of (0, -3) gives Atan2(-3, 0) =
			// -90 degrees, pointing down.
			float angle = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
			myTransform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
			if ((GameManager.GameTimer - lifeTicker) >= lifespan)
			{
				Destroy(this.gameObject);
			}
			break;
		case State.EXPLODE:
			// While the explode clip plays, physics stops moving the body and the sprite is set
			// upright.
			if (aInfo.IsTag(ANIM_TRIGGER_EXPLODE))
			{
				myRigidBody.isKinematic = true;
				myTransform.rotation = Quaternion.identity;
			}
			
			if (aInfo.IsTag(ANIM_TRIGGER_INVISIBLE)) currentState = State.INVISIBLE;
			break;
		case State.INVISIBLE:
			Destroy(this.gameObject);
			break;
		}
	}
	
	//=================================== COLLIDER METHODS ===========================================
	void OnTriggerEnter2D (Collider2D other) 
	{
		if (other.tag == GameConstants.TAG_PLAYER)
		{
			currentState = State.EXPLODE;
			myAnim.SetTrigger(ANIM_TRIGGER_EXPLODE);
			PlayerCharacter pc = other.GetComponent<PlayerCharacter>();
			// Quest flag is set only when the player has the shield up at impact.
			if (pc.ActivePower == PlayerCharacter.PowerUp.SHIELD)
			{
				GameManager.questIsShieldUsedOnAcidSpit = true;
			}
			GameManager.questIsAvoidAcidSpit = false;
		}
	}
}
