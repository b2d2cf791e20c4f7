/*
 * Latches whether the player or a player bullet touched this trigger, and remembers the last such
 * object, until GetStatus reads and clears the latch.
 */
using UnityEngine;

public class BossHitArea : MonoBehaviour {

	public bool armored;
	public float damageReduction;
	public GameObject otherObject;

	bool status;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Read-and-reset: returns true once per latch. An ongoing overlap sets it again on each
	/// physics step.
	/// </summary>
	public bool GetStatus(){
		bool state = status;
		status = false;
		return state;
	}

	void OnTriggerStay2D(Collider2D other){
		if(other.tag==GameConstants.TAG_PLAYER) {
			status = true;
			otherObject = other.gameObject;
		}
	}
	void OnTriggerEnter2D(Collider2D other){
		if(other.tag==GameConstants.TAG_PLAYER) {
			status = true;
			otherObject = other.gameObject;
		}
		if(other.tag==GameConstants.TAG_PLAYER_BULLET) {
			status = true;
			otherObject = other.gameObject;
		}
	}
}
