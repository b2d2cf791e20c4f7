using UnityEngine;

public class Platform : MonoBehaviour {
	
	/// <summary>
	/// True while the player's collider overlaps this trigger; a rider tag does not count.
	/// </summary>
	public bool collision { get; set; }
	/// <summary>
	/// Raised at each reset of its cell; every enemy on the platform compares it with the count it
	/// last saw, so each of them sees each reset.
	/// </summary>
	public int resetCount { get; set; }
	public bool active { get; set; }


	void Start () {
	}//end start
	
	// Update is called once per frame
	void Update () {

	}//end update

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == GameConstants.TAG_PLAYER)
			collision = true;
	}
	void OnTriggerExit2D(Collider2D other)
	{
		if (other.tag == GameConstants.TAG_PLAYER)
			collision = false;
	}


}//end class
