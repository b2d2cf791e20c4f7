using UnityEngine;

/// <summary>
/// Unlike the other quests this ignores game state and pause, so it can complete from menus.
/// </summary>
public class QuestSocial : Quest {

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(GameManager.Level >= requiredLevel)
		{
			if(QuestID == QuestManager.QUEST_ID.SHAREONFB)
			{
				if(GameManager.questIsFacebookShare)
				{
					status = true;
					// Consumes the share flag so one share completes this quest only once.
					GameManager.questIsFacebookShare = false;
				}
			}
			else if(QuestID == QuestManager.QUEST_ID.SIGNINACCT)
			{
				if(SocialPlatform.IsOnline)
					status = true;
			}
		}
	}
}
