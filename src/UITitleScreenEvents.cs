/*
 * Drives the title-screen buttons: sign-in and sign-out through SocialPlatform, an options window,
 * and scene loads for about and mapselect. Start shows the account buttons for the current online
 * state. If a sign-in is already running, Start hides them instead and lets Update restore them
 * when it ends. Opening options blocks raycasts on the HUD canvas group until Update sees the
 * window destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class UITitleScreenEvents : MonoBehaviour
{
    enum UI_State
    {
        NORMAL = 0,
        OPTIONS
    };

    public GameObject optionsWindowPrefab;
    public CanvasGroup HUDCanvasGroup;
    public Transform windowCanvasTransform;

    public Text debugText;

    public Text signInLabel;
    public Button signInButton;
    public Button signOutButton;
    public Button achievementsButton;


    private GameObject goOptionsWindow;
    private UI_State myUIState;

    private bool isSigningOut;
    private bool waitForSignIn;

    // Use this for initialization
    void Start ()
    {
        debugText.text = string.Empty;
        myUIState = UI_State.NORMAL;

        // While a sign-in is already in progress the account buttons stay hidden; Update shows
        // them again once it has ended.
        if (SocialPlatform.isSigningIn)
        {
            signInButton.gameObject.SetActive(false);
            signOutButton.gameObject.SetActive(false);
            signInLabel.gameObject.SetActive(false);
            waitForSignIn = true;
        } else
            ToggleSignIn();
    }
    void Update()
    {
        // A destroyed window compares equal to null under Unity object equality, so closing it is
        // detected here and HUD input comes back.
        if (myUIState == UI_State.OPTIONS && goOptionsWindow == null)
        {
            HUDCanvasGroup.blocksRaycasts = true;
            myUIState = UI_State.NORMAL;
        }
        if (waitForSignIn && !SocialPlatform.isSigningIn)
        {
            waitForSignIn = false;
            signInLabel.gameObject.SetActive(true);
            ToggleSignIn();
        }
    }
    void Log(string message)
    {
        debugText.text = debugText.text + "\n" + message;
    }

    void ToggleSignIn()
    {
        // Offline shows only the sign-in button; online shows sign-out and achievements.
        if (!SocialPlatform.IsOnline)
        {
            signInLabel.text = StringTable.StringById(StringTable.STRING_ID.TXT_SIGN_OUT); ;

            signInButton.gameObject.SetActive (true);
    		signOutButton.gameObject.SetActive (false);
            signInLabel.text = "Sign In";
    		achievementsButton.gameObject.SetActive (false);
    	} 
        else // Is online
        {
            signInLabel.text = StringTable.StringById(StringTable.STRING_ID.TXT_SIGN_IN); ;
            signInButton.gameObject.SetActive(false);
            signOutButton.gameObject.SetActive(true);
            signInLabel.text = "Sign Out";
            achievementsButton.gameObject.SetActive(true);
        }
    }
	
	public void OnClick_SignIn()
    {
        // Clicks during a running sign-in are ignored, so a second request is not started.
        if (SocialPlatform.isSigningIn)
        {
            return;
        }

		// The callback refreshes the buttons whatever the result, so a failed sign-in leaves the
		// offline layout.
		SocialPlatform.ProcessSignIn (success => { 
			ToggleSignIn();
		});
	}
	public void OnClick_SignOut()
    {
        if (SocialPlatform.isSigningIn)
            return;

		// Here the buttons refresh only on success; a failed sign-out leaves them as they are.
		SocialPlatform.SignOut (success => { 
			if(success) {
				Log ("signing out: " + success);
				ToggleSignIn();
			}
		}); 
	}


	public void OnClick_Options()
	{
		goOptionsWindow = Instantiate(optionsWindowPrefab);
		// Passing false for worldPositionStays keeps the prefab's local layout under the canvas.
		goOptionsWindow.transform.SetParent(windowCanvasTransform, false);

		HUDCanvasGroup.blocksRaycasts = false;

		myUIState = UI_State.OPTIONS;		
	}

	public void OnClick_About()
	{
        SceneManager.LoadScene("about");
	}

	public void OnClick_Play()
	{
        SceneManager.LoadScene("mapselect");
    }

	public void OnClick_Achievements()
	{
		SocialPlatform.ShowAchievementsUI();
	}
}
