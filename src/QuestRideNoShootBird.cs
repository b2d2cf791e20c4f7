using UnityEngine;

/// <summary>
/// Reuses requiredDuration from the base class but adds the condition that no bird was shot.
/// </summary>
public class QuestRideNoShootBird : QuestRideDuration
{
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(GameManager.myState == GameManager.State.NORMAL)
		if(!GameManager.Paused)
		if(PlayerRide.rideDuration >= requiredDuration)
		if(PlayerRide.birdsShotCount == 0)
		{
			status = true;
		}
	}
}
