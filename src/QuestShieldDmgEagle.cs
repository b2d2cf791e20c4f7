using UnityEngine;

/// <summary>
/// Copies the eagle shield damage flag directly, so status can revert to false.
/// </summary>
public class QuestShieldDmgEagle : Quest {
	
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
				status = PlayerCharacter.shielddamageEagle;
			}
		}
	}
}
