using UnityEngine;

/// <summary>
/// Exposes Value publicly, so the caller reads it and resets it, unlike the other windows.
/// </summary>
public class WindowComingSoon : MonoBehaviour {

	public enum Message
	{
		NONE,
		CLOSE
	}

	public UIButton continueButton;
	
	public Message Value {get; set;}
	
	// Use this for initialization
	void Start ()
	{
		Value = Message.NONE;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (continueButton.GetStatus(true))
		{
			Value = Message.CLOSE;
		}
	}
}
