using UnityEngine;

/// <summary>
/// Completes once the ride duration reaches requiredDuration, in the same units as
/// PlayerRide.rideDuration.
/// </summary>
public class QuestRideDuration : Quest 
{
	
	public float requiredDuration;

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
		{
			status = true;
		}
	}
}
