using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Simple message pop-up that destroys itself when its close button is pressed.
/// </summary>
public class WindowMessage : MonoBehaviour
{
	public	Text		header;
	public	Text		message;
	public	UIButton	buttonClose;	
			
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		if(buttonClose.GetStatus(true))
		{
			Destroy(gameObject);
		}
	}
}
