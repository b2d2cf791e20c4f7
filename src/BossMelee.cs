using UnityEngine;

public class BossMelee : MonoBehaviour {

	public Boss parent;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// This handler does nothing, so the melee collider only serves as a trigger volume.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other){
	}
}
