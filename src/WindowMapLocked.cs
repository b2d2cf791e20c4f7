/*
 * Shows a locked-map notice whose text comes from the string table with the required level
 * inserted. The unlock button saves that level and loads a scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowMapLocked : MonoBehaviour
{
	public	Text		message;
	public	StringTable.STRING_ID	messageId;
	public	int			reqLevel;
	public	Button 		buttonUnlock;
	public 	int			mapIndex;
	public	Button		buttonClose;
				
	public enum Message
	{
		NONE,
		CLOSE,
		UNLOCK
	};
				
	Message			Value;

	void Start()
	{
		StringTable.Initialize();
		char[]			splitter = { '~' };
		string			s 			= StringTable.StringById(messageId);
		// The string needs a '~'. For "Reach level ~ first" with reqLevel 11, the parts join to
		// "Reach level 11 first", wrapped at 23.
		string[]		words 		= s.Split(splitter);
		message.text = StringTable.Wrap(words[0] + reqLevel + words[1], 23);

		Value					= Message.NONE;
		SoundManager.PlaySfx(SoundManager.SfxIndex.HIT);
	}
	
	void Update()
	{

	}

	/// <summary>
	/// Returns true once for a matching message and clears it, so each message is consumed by one
	/// caller.
	/// </summary>
	public bool GetMessage(Message compare)
	{
		if( compare == Value)
		{
			Value = Message.NONE;
			return true;
		}

		return false;
	}

	public void OnClick_Close()
	{
		Destroy(gameObject);
	}

	public void OnClick_Unlock()
	{
		SoundManager.PlaySfx(SoundManager.SfxIndex.COLLECTIBLE1);
		int levelIndex = reqLevel;
		GameManager.myGameSaveData.SetGameLevel(levelIndex);
		GameManager.SaveGame();
		// An odd level loads the boss scene, as the unlock levels go: 11 loads "boss1", 16 loads
		// "level2" and 21 loads "boss2".
		if(levelIndex % 2 != 0)
		{
			Application.LoadLevel("boss" + mapIndex);
		}
		else
		{
			Application.LoadLevel("level" + mapIndex);
		}
	}
}
