/*
 * Options window whose two toggles are inverted: a toggle that is on means its feature is off.
 * Start loads the options once if needed and sets the toggles to match. The handlers read each
 * toggle's isOn and call OptionsManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowOptions : MonoBehaviour {
	public enum Message { NONE, CLOSE, AUDIO, VISUAL };
	public enum State { ACTIVE, INACTIVE };

	public State myState;

	public Message Value
	{
		get;
		set;
	}

	public Toggle visualButton;
	public Toggle audioButton;

	bool hasCloseButton;

	public bool GetMessage(Message compare)
	{
		// Reading a matching message consumes it, so each message is reported only once.
		if (compare == Value) {
			Value = Message.NONE;
			return true;
		}
		return false;
	}

	public void Close()
	{
		myState = State.INACTIVE;
		// The window is scaled to zero and deactivated first, because Destroy only takes effect at
		// the end of the frame.
		transform.localScale = new Vector3 (0, 0, 0);
		gameObject.SetActive(false);
		Destroy (this.gameObject);
	}

	public void Initialize()
	{
		Value = Message.NONE;
		myState = State.INACTIVE;
	}

	// Use this for initialization
	void Start () {
		if (!OptionsManager.isInitialized) {
			OptionsManager.Initialize ();
		}

		this.audioButton.isOn = !OptionsManager.isSoundEnabled;
		this.visualButton.isOn = !OptionsManager.isGraphicsDetailEnabled;
	}

	public void OnClick_Close() {
		Destroy (this.gameObject);
	}

	public void OnToggle_Audio(bool isEnabled) {
		if (this.audioButton.isOn) {
			OptionsManager.SoundOff ();
		} else {
			OptionsManager.SoundOn ();
		}
	}
		
	public void OnToggle_Visual(bool isEnabled) {
		if (this.visualButton.isOn) {
			OptionsManager.GraphicsDetailOff ();
		} else {
			OptionsManager.GraphicsDetailOn ();
		}
	}


	// Update is called once per frame
	void Update () {
	
	}
}
