/*
 * Controls a comic scene. It fades in from black, turns on the comic chosen by
 * MapSelection.comicIndex, and waits for that comic to report CLOSE. It then fades to black and
 * loads the level named in the static nextMap. The button handlers only record the press in the
 * static buttonPressed, which the active ComicsManager reads and clears.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComicsScene : MonoBehaviour 
{
    public ComicsManager[] comics;
    public Animator screenTint;
    public enum ButtonPressed
    {
        SKIP,
        PREVIOUS,
        NEXT,
        NONE
    }
    public static string nextMap;
    public static ButtonPressed buttonPressed;
    private enum State
    {
        FADEIN,
        IDLE,
        FADEOUT
    }
    private State myState;
    private int comicIndex;
    void Awake()
    {
        // The field is static, so it is cleared in Awake to keep a press left over from an earlier
        // scene from being acted on.
        buttonPressed = ButtonPressed.NONE;
    }
	// Use this for initialization
	void Start () 
    {
        comicIndex = MapSelection.comicIndex;
        screenTint.SetTrigger(GameConstants.ANIM_STRING_SCREENTINT_FADE_OUT_BLACK);
        myState = State.FADEIN;
	}
	
	// Update is called once per frame
	void Update () 
    {
        AnimatorStateInfo animInfo = screenTint.GetCurrentAnimatorStateInfo(0);
        switch (myState)
        {
            case State.FADEIN:
                if (animInfo.IsTag(GameConstants.ANIM_STRING_SCREENTINT_INVISIBLE))
                {
                    comics[comicIndex].gameObject.SetActive(true);
                    // Music is lowered while the comic is shown and restored just before the next
                    // level loads.
                    MusicManager.VolumeDown(0.5f);
                    myState = State.IDLE;
                }

                break;
            case State.IDLE:
                if (comics[comicIndex].GetMessage(ComicsManager.Message.CLOSE))
                {
                    screenTint.SetTrigger(GameConstants.ANIM_STRING_SCREENTINT_FADE_IN_BLACK);
                    myState = State.FADEOUT;
                }
                break;
            case State.FADEOUT:
                // The level loads only once the tint fully covers the screen.
                if  (animInfo.IsTag(GameConstants.ANIM_STRING_SCREENTINT_COVER_SCREEN_BLACK))
                {
                    MusicManager.VolumeNormalize();
                    Application.LoadLevel(nextMap);                    
                }
                break;
        }
	}
    public void SkipPressed()
    {
        buttonPressed = ButtonPressed.SKIP;
    }
    public void PreviousPressed()
    {
        buttonPressed = ButtonPressed.PREVIOUS;
    }
    public void NextPressed()
    {
        buttonPressed = ButtonPressed.NEXT;
    }
}
