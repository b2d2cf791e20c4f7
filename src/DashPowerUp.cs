/*
 * Drives the dash power-up's animation from myDashState, which other code sets. The INVISIBLE and
 * IDLE states each fire their Animator trigger once, and IDLE also plays the burst sound. Both
 * then stay in WAIT until the state is set again.
 */
using UnityEngine;

public class DashPowerUp : MonoBehaviour 
{    
    public enum DashState
    {
        INVISIBLE,
        IDLE,
        WAIT
    }


    public DashState myDashState
    {
        get;
        set;
    }

    private Animator dashAnim;
    private AnimatorStateInfo dashAnimState;

	// Use this for initialization
	void Start () 
    {
        // Starting in INVISIBLE makes the first Update fire the invisible trigger.
        myDashState = DashState.INVISIBLE;
        dashAnim = gameObject.GetComponent<Animator>();
	}

	// Update is called once per frame
	void Update () 
    {
        dashAnimState = dashAnim.GetCurrentAnimatorStateInfo(0);
        switch (myDashState)
        {
            case DashState.INVISIBLE:
                {
                    dashAnim.SetTrigger(GameConstants.ANIM_STRING_POWDASH_INVISIBLE);

                    myDashState = DashState.WAIT;
                    break;
                }

            case DashState.IDLE:
                {
                    dashAnim.SetTrigger(GameConstants.ANIM_STRING_POWDASH_IDLE);
                    SoundManager.PlaySfx(SoundManager.SfxIndex.BURST,gameObject.GetComponent<AudioSource>());
                    myDashState = DashState.WAIT;
                    break;
                }
            case DashState.WAIT:
                break;

        }
      

	}

}
