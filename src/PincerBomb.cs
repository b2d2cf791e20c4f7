/*
 * Moves as a straight projectile only while its animator is in an IDLE-tagged state, and destroys
 * itself once the animator reaches an INVISIBLE-tagged state. Starting two seconds after Start, a
 * heartbeat lowers lifetime once per second and copies it to the animator's LIFETIME integer.
 * Touching the player or ride drops lifetime to zero, stops the countdown and clears the
 * avoid-water-bomb quest flag.
 */
using UnityEngine;

public class PincerBomb : ProjectileStraight {

    const string ANIM_INT_LIFETIME = "LIFETIME";
    const string ANIM_TRIGGER_APPEAR = "APPEAR";
    const string ANIM_TRIGGER_IDLE = "IDLE";
    const string ANIM_TRIGGER_EXPLODE = "EXPLODE";
    const string ANIM_TRIGGER_INVISIBLE = "INVISIBLE";

    public int lifetime;

    Animator myAnim;
    AnimatorStateInfo aInfo;

	// Use this for initialization
	void Start () {
        base.Start();
        myAnim = GetComponent<Animator>();

        myAnim.SetInteger(ANIM_INT_LIFETIME, lifetime);
        InvokeRepeating("Heartbeat", 2f, 1.0f);
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.Paused)
            return;

        aInfo = myAnim.GetCurrentAnimatorStateInfo(0);
        if (aInfo.IsTag(ANIM_TRIGGER_IDLE))
		{
            base.Update();
        }
		else if (aInfo.IsTag(ANIM_TRIGGER_INVISIBLE))
		{
            Destroy(gameObject);
        }
    }

    void Heartbeat()
    {
        if (GameManager.Paused)
            return;

        lifetime -= 1;
		// The clamp keeps the animator from ever seeing a negative lifetime.
		if (lifetime < 0)
			lifetime = 0;
		myAnim.SetInteger(ANIM_INT_LIFETIME, lifetime);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == GameConstants.TAG_PLAYER || other.tag == GameConstants.TAG_PLAYER_RIDE)
		{
            lifetime = 0;
            myAnim.SetInteger(ANIM_INT_LIFETIME, lifetime);
            CancelInvoke("Heartbeat");

            GameManager.questIsAvoidWaterBomb = false;
        }
    }
}//end class
