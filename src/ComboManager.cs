/*
 * Tracks a hit combo and shows it on screen: NotifyCombo counts each hit and restarts the shared
 * comboTimer, and Update runs a state machine over that count and timer. A second hit within
 * countTimeout of the one before shows the counter, using APPEAR the first time and INCREMENT
 * after that. Once countTimeout passes with no new hit, the combo is turned into score and a grade
 * sprite, which is hidden after uiTimeout.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboManager : MonoBehaviour 
{
    const string ANIM_STRING_INCREMENT = "INCREMENT";
    const string ANIM_STRING_INVISIBLE = "INVISIBLE";
    const string ANIM_STRING_IDLE = "IDLE";
    const string ANIM_STRING_APPEAR = "APPEAR";
    const string ANIM_STRING_DISAPPEAR = "DISAPPEAR";    

    public enum State
    {
        INVISIBLE,
        APPEAR,
        IDLE,
        INCREMENT,
        DISAPPEAR
    }

	public Text         comboCountUI;
    public Image        comboGrade;
    public Sprite       good;
    public Sprite       cool;
    public Sprite       great;
    public Sprite       super;
    public Sprite       awesome;
    public Sprite       marvelous;
    private Animator    myAnim;
    /// <summary>
    /// Seconds without a new hit after which a combo ends, measured from comboTimer against
    /// GameManager.GameTimer.
    /// </summary>
    private float       countTimeout = 0.75f;
    /// <summary>
    /// Seconds the grade stays visible after a combo is scored, before DISAPPEAR runs.
    /// </summary>
    private float       uiTimeout = 2.0f;
    public int          comboCount;
    private float       comboTimer;
    /// <summary>
    /// True once a combo has been scored; it switches IDLE from waiting for the combo to end to
    /// waiting to hide the grade.
    /// </summary>
    private bool        waitUITimeout;
    private AudioSource myAudio;
    private State       myState;
    // Use this for initialization
	void Start () 
    {
        myAnim = GetComponent<Animator>();
        myAudio = GetComponent<AudioSource>();
        myState = State.INVISIBLE;
        // Fully transparent, so the grade image stays hidden until a combo is first scored.
        comboGrade.color = new Color(0,0,0,0);
	}

    public void NotifyCombo()
    {
        // A new hit cancels any pending hide, so IDLE goes back to counting this combo.
        waitUITimeout = false;
        comboCount ++;
        // A single hit shows nothing; the counter only appears from the second hit on.
        if (comboCount >= 2)
        {
            SoundManager.PlaySfx(SoundManager.SfxIndex.STAR2,myAudio);
            if (myState == State.INVISIBLE)
                myState = State.APPEAR;
            else
                myState = State.INCREMENT;
        }
        // Every hit restarts the timeout, so a combo lasts as long as each hit comes within
        // countTimeout of the last.
        comboTimer = GameManager.GameTimer;
    }
	// Update is called once per frame
	void Update () 
	{
        AnimatorStateInfo animInfo = myAnim.GetCurrentAnimatorStateInfo(0);
        switch (myState)
        {
            case State.INVISIBLE:
                // A lone hit not followed up within countTimeout is dropped, so the next hit
                // starts again at 1.
                if (comboCount > 0)
                {
                    if (GameManager.GameTimer - comboTimer > countTimeout)
                    {
                        comboCount = 0;
                    }
                }            
                break;
            case State.APPEAR:
                // The tag check avoids setting the trigger again while the appear animation is
                // already playing.
                if (!animInfo.IsTag(ANIM_STRING_APPEAR))
                {
                    myAnim.SetTrigger(ANIM_STRING_APPEAR);
                }
                comboCountUI.text = comboCount.ToString();
                myState = State.IDLE;
                break;
            case State.IDLE:
                if (waitUITimeout)
                {
                    if (GameManager.GameTimer - comboTimer > uiTimeout)
                    {       
                        myState = State.DISAPPEAR;
                    }
                }
                else
                {
                    if (GameManager.GameTimer - comboTimer > countTimeout)
                    {
                        // The score gained equals the combo length.
                        GameManager.IncrementScore(comboCount);
                        comboGrade.color = Color.white;
                        // The grade depends on the length: for example, 7 hits gives cool, 14
                        // gives marvelous, and 16 or more gives awesome.
                        if (comboCount <= 5)
                            comboGrade.sprite = good;
                        else if (comboCount <= 8)
                            comboGrade.sprite = cool;
                        else if (comboCount <= 10)
                            comboGrade.sprite = great;
                        else if (comboCount <= 13)
                            comboGrade.sprite = super;
                        else if (comboCount <= 15)
                            comboGrade.sprite = marvelous;
                        else
                            comboGrade.sprite = awesome;
                        comboCount = 0;
                        SoundManager.PlaySfx(SoundManager.SfxIndex.NOTIFY2,myAudio);
                        // Restarting comboTimer here makes uiTimeout count from the moment the
                        // grade is shown.
                        comboTimer = GameManager.GameTimer;
                        waitUITimeout = true;
                    }
                }
                break;
            case State.INCREMENT:
                if (!animInfo.IsTag(ANIM_STRING_INCREMENT))
                {
                    myAnim.SetTrigger(ANIM_STRING_INCREMENT);
                }
                comboCountUI.text = comboCount.ToString();
                myState = State.IDLE;
                break;
            case State.DISAPPEAR:
                if (!animInfo.IsTag(ANIM_STRING_DISAPPEAR))
                {
                    myAnim.SetTrigger(ANIM_STRING_DISAPPEAR);

                }
                // The state goes straight to INVISIBLE after the trigger, so new hits can start
                // counting while the hide animation plays.
                myState = State.INVISIBLE;
                comboGrade.color = new Color(0,0,0,0);
                break;
        }
	}    
}
