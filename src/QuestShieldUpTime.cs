using UnityEngine;

/// <summary>
/// Completes once shield up time reaches minimumTime; the zero check keeps minimumTime 0 from
/// completing before any shield use.
/// </summary>
public class QuestShieldUpTime : Quest {
	
	public int minimumTime;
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
				if(PlayerCharacter.shieldUpTime != 0)
				if(PlayerCharacter.shieldUpTime >= minimumTime)
				{
					status = true;
				}
			}
		}
	}
}
