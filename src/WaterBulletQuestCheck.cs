using UnityEngine;

/// <summary>
/// Sets the water bullet shield flag when the player enters this trigger with the shield up.
/// </summary>
public class WaterBulletQuestCheck : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == GameConstants.TAG_PLAYER)
		{
			// Assumes any collider tagged as player carries PlayerCharacter; otherwise scr is null
			// and the next line throws.
			PlayerCharacter scr = other.GetComponent<PlayerCharacter>();

			if(scr.ActivePower == PlayerCharacter.PowerUp.SHIELD)
			{
				// The flag is only ever set to true here, never cleared.
				if(!GameManager.questIsShieldUsedOnWaterBullet)
				{
					GameManager.questIsShieldUsedOnWaterBullet = true;
				}
			}

		}
	}
}
