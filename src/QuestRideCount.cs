using UnityEngine;

/// <summary>
/// Completes once the ride count reaches requiredRideCount; with 0 it completes on the first
/// checked frame.
/// </summary>
public class QuestRideCount : Quest
{
	
	public int requiredRideCount;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(GameManager.myState == GameManager.State.NORMAL)
		if(!GameManager.Paused)
		if(PlayerRide.rideCount >= requiredRideCount)
		{
			status = true;
		}
	}
	
}
