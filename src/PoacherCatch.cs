/*
 * Records one hand's hit: entering a trigger sets Status true only for a player who is not
 * dashing, invincible or riding, and any other collider clears it. Poacher2 reads it after a
 * swing.
 */
using UnityEngine;

public class PoacherCatch : MonoBehaviour {
	
	private PlayerCharacter player;
	
	public bool Status { get; set; }

	// Use this for initialization
	void Start () {
		Status = false;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
    private void OnTriggerEnter2D(Collider2D other) {
	   if (other.gameObject.tag == GameConstants.TAG_PLAYER) {
			player = other.gameObject.GetComponent<PlayerCharacter>();
	   		if (player.ActivePower == PlayerCharacter.PowerUp.DASH || 
			    player.IsInvincible() ||
			    player.GetRideMode()) {
				Status = false;
	   		}
		   	else {
			   	Status = true;
		   	}
	   }
	   else {
		   Status = false;
	   }
    }	
}
