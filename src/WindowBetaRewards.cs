/*
 * Shows a message fetched from StringTable by messageId and turns a close-button press into a
 * CLOSE message that a poller reads through GetMessage.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowBetaRewards : MonoBehaviour
{
	public enum Message
	{
		NONE,
		CLOSE
	}
	
	public Text message;
	public Text rewardCoins;
	public Text rewardGems;
	public StringTable.STRING_ID messageId;
	
	public UIButton buttonClose;

	
	private WindowBetaRewards.Message Value;
	
	// Use this for initialization
	void Start ()
	{
		StringTable.Initialize();
		message.text = StringTable.StringById(messageId, 23);

		Value = Message.NONE;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (buttonClose.GetStatus(true))
		{
			Value = Message.CLOSE;
		}
	}

	public bool GetMessage(Message compare)
	{
		// A match resets Value to NONE, so each CLOSE is reported only once.
		if (compare == Value)
		{
			Value = Message.NONE;
			return true;
		}
		else return false;
	}
}
