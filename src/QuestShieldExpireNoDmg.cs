using UnityEngine;

/// <summary>
/// Completes once the shield-unused flag is seen set in unpaused normal play.
/// </summary>
public class QuestShieldExpireNoDmg : Quest {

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
				if(PlayerCharacter.shieldPowerNotUsed)
				{
					status = true;
				}
			}
		}
	}
}
