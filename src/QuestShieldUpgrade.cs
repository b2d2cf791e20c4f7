using UnityEngine;

/// <summary>
/// Level 1 is the starting level, so any upgrade gives a level above 1.
/// </summary>
public class QuestShieldUpgrade : Quest {

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(GameManager.myState == GameManager.State.NORMAL)
		{
			if(!GameManager.Paused)
			{
				if(GameManager.myGameSaveData.GetShieldLevel() > 1)
				{
					status = true;
				}
			}
		}
	}
}
