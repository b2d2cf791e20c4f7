/*
 * Shows the signed-in username while SocialPlatform reports online and hides the text otherwise.
 * It checks every frame, so it follows sign-in and sign-out.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWelcomeText : MonoBehaviour
{
    public Text welcomeText;

	// Use this for initialization
	void Start ()
    {
        welcomeText.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (SocialPlatform.IsOnline)
        {
            welcomeText.text = SocialPlatform.GetUsername();
            welcomeText.gameObject.SetActive(true);
        }
        else
        {
            welcomeText.text = string.Empty;
            welcomeText.gameObject.SetActive(false);
        }
	
	}
}
