using UnityEngine;

public class WelcomePlayer : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		// The block is empty, so this check has no effect.
		if(SocialPlatform.IsOnline)
		{
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
