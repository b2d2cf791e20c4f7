/*
 * Drives a whirlpool through appear, idle, disappear and invisible states, advancing on animator
 * state tags and destroying itself at the end. Its idle lifetime is measured on
 * GameManager.GameTimer, and Update does nothing while the game is paused. A player with the
 * MAGNET power touching its trigger starts the disappear animation early.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class Whirlpool : MonoBehaviour 
{
	public enum State
	{
		APPEAR,
		IDLE,
		DISAPPEAR,
		INVISIBLE
	}

	private State myState;
	private const string ANIM_APPEAR = "APPEAR";
	private const string ANIM_DISAPPEAR = "DISAPPEAR";
	private const string ANIM_IDLE = "IDLE";
	private const string ANIM_INVISIBLE = "INVISIBLE";
	private Animator myAnim;

	public float lifetime = 5;
	private float lifeTimer;

	private AudioSource myAudio;

	// Use this for initialization
	void Start () 
	{
		myState = State.APPEAR;
		myAnim = GetComponent<Animator> ();
		myAudio = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (GameManager.Paused)
			return;

		AnimatorStateInfo ai = myAnim.GetCurrentAnimatorStateInfo(0);

		switch (myState) 
		{
		case State.APPEAR:
		{
			if (ai.IsTag (ANIM_IDLE))
			{
				lifeTimer = GameManager.GameTimer;
				myState = State.IDLE;
			}
			break;
		}
		case State.IDLE:
		{
			// Example: with lifetime 5 and IDLE reached at GameTimer 12, the disappear trigger
			// fires on the first frame where GameTimer reaches 17.
			if (GameManager.GameTimer - lifeTimer >= lifetime)
			{
				myAnim.SetTrigger(ANIM_DISAPPEAR);
				myState = State.DISAPPEAR;
			}
			break;
		}
		case State.DISAPPEAR:
		{
			if (ai.IsTag (ANIM_INVISIBLE))
			{
				myState = State.INVISIBLE;
			}
			break;

		}
		case State.INVISIBLE:
		{
			Destroy(gameObject);
			break;
		}
		}
	}

	private void PlaySound(SoundManager.SfxIndex i){ SoundManager.PlaySfx (i, myAudio); }

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == GameConstants.TAG_PLAYER)
		{
			PlayerCharacter pc = other.GetComponent<PlayerCharacter>();

			if (pc.ActivePower == PlayerCharacter.PowerUp.MAGNET)
			{
				myAnim.SetTrigger (ANIM_DISAPPEAR);
				myState = State.DISAPPEAR;
			}
		}
	}
}
