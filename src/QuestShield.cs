/*
 * Marks the shield-not-used quest by copying GameManager's flag, reading it only in
 * ESCAPE_SPECIAL, while unpaused and at or above requiredLevel.
 */
using UnityEngine;

public class QuestShield : Quest {

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(GameManager.myState == GameManager.State.NORMAL
		|| GameManager.myState == GameManager.State.ESCAPE_SPECIAL
		|| GameManager.myState == GameManager.State.ESCAPE_SPECIAL_START)
		{
			if(!GameManager.Paused)
			{
				if(GameManager.Level >= requiredLevel)
				{
					if(QuestID == QuestManager.QUEST_ID.SHIELD_DONOTUSE_INAGAME)
					{
						// NORMAL and ESCAPE_SPECIAL_START pass the outer check but copy nothing
						// here.
						if(GameManager.myState == GameManager.State.ESCAPE_SPECIAL)
						status = GameManager.questShieldDoNotUseInAGame;
					}
				}
			}
		}
	}
}
