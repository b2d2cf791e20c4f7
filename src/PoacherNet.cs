/*
 * Records a net hit: entering a trigger sets Status true only for a player who is not dashing or
 * invincible. Non-player contacts leave it unchanged, and Poacher clears it before each throw.
 */
using UnityEngine;

public class PoacherNet : MonoBehaviour {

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
			    player.IsInvincible()) {
				Status = false;
	   		}
		   	else {
			   	Status = true;
		   	}
	   }
	}	
}
