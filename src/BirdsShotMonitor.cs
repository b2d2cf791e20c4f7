/*
 * Adds one to PlayerRide.birdsShotCount for each player bullet that enters this trigger.
 */
using UnityEngine;

public class BirdsShotMonitor : MonoBehaviour 
{
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
	
	void OnTriggerEnter2D (Collider2D other) 
	{
		if (other.tag == GameConstants.TAG_PLAYER_BULLET) PlayerRide.birdsShotCount++;
	}
}
