/*
 * Steps through one comic's pages, each an Animator, with one page active at a time. Button
 * presses arrive through the static ComicsScene.buttonPressed, and this code clears the field once
 * it handles a press. Page turns are only accepted while the current page's animation is tagged
 * IDLE. After each turn the navigation buttons are hidden until the new page reaches IDLE. Closing
 * is reported by setting Value to CLOSE, which the owner reads and clears through GetMessage.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComicsManager : MonoBehaviour 
{
    const string ANIM_STRING_IDLE = "IDLE";
    public Button buttonNext;
    public Button buttonPrevious;
    public Button buttonSkip;
    public Animator[] pages;
    public enum Message
    {
        NONE,
        CLOSE
    }

    public Message Value
    {
        get;
        set;
    }
    private Animator animButtonPrevious;
    private Animator animButtonNext;
    private int currentPage;

    /// <summary>
    /// Returns true and resets Value to NONE on a match, so a CLOSE message is taken by the first
    /// caller that checks for it.
    /// </summary>
    public bool GetMessage(Message compare)
    {
        if (compare == Value)
        {
            Value = Message.NONE;
            return true;
        }
        return false;
    }

	// Use this for initialization
	void Start () 
    {
        buttonNext.gameObject.SetActive(false);
        buttonPrevious.gameObject.SetActive(false);
        // Only the first page starts active, matching currentPage's default of 0.
        pages[0].gameObject.SetActive(true);
        Value = Message.NONE;
        animButtonNext = buttonNext.GetComponent<Animator>();
        animButtonPrevious = buttonPrevious.GetComponent<Animator>();
    }

	// Update is called once per frame
	void Update () 
	{
        AnimatorStateInfo animInfo = pages[currentPage].GetCurrentAnimatorStateInfo(0);
        // Skip works at any time, even while a page is still animating.
        if (ComicsScene.buttonPressed == ComicsScene.ButtonPressed.SKIP)
        {
            ComicsScene.buttonPressed = ComicsScene.ButtonPressed.NONE;
            Value = Message.CLOSE;
        }
        if (animInfo.IsTag(ANIM_STRING_IDLE))
        {
            buttonSkip.gameObject.SetActive(true);
            if (currentPage > 0)
            {
                buttonPrevious.gameObject.SetActive(true);
            }
            if (currentPage < pages.Length)
            {
                buttonNext.gameObject.SetActive(true);
            }
            if (ComicsScene.buttonPressed == ComicsScene.ButtonPressed.NEXT)
            {
                SoundManager.PlaySfx(SoundManager.SfxIndex.PAGE);
                ComicsScene.buttonPressed = ComicsScene.ButtonPressed.NONE;
                // On the last page, Next closes the comic instead of turning the page.
                if (currentPage < pages.Length - 1)
                {
                    pages[currentPage].gameObject.SetActive(false);
                    currentPage ++;
                    pages[currentPage].gameObject.SetActive(true);
                    // Both buttons are hidden here so they come back only once the new page's
                    // animation reaches IDLE.
                    buttonNext.gameObject.SetActive(false);
                    buttonPrevious.gameObject.SetActive(false);
                }
                else
                {
                    Value = Message.CLOSE;
                }
            }
            if (ComicsScene.buttonPressed == ComicsScene.ButtonPressed.PREVIOUS)
            {
                SoundManager.PlaySfx(SoundManager.SfxIndex.PAGE);
                ComicsScene.buttonPressed = ComicsScene.ButtonPressed.NONE;
                if (currentPage > 0)
                {
                    pages[currentPage].gameObject.SetActive(false);
                    currentPage --;
                    pages[currentPage].gameObject.SetActive(true);
                    buttonNext.gameObject.SetActive(false);
                    buttonPrevious.gameObject.SetActive(false);
                }
            }
        }
	}
}
