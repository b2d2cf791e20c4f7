/*
 * Moves toward the player at 5 units per second, replays the butterfly sound every 1.7 seconds,
 * and raises a flag once within 0.1 units of the player.
 */
using UnityEngine;

public class Butterfly : MonoBehaviour {
	bool status;
	public PlayerCharacter player;
	AudioSource myAudio;
	float audioTimer;

	/// <summary>
	/// Read-and-clear: after an arrival the first call returns true and later calls return false
	/// until Update raises the flag again.
	/// </summary>
	public bool GetStatus(){
		bool temp = status;
		status = false;
		return temp;
	}

	// Use this for initialization
	void Start () {
		myAudio = gameObject.GetComponent<AudioSource> ();
		SoundManager.PlaySfx (SoundManager.SfxIndex.BUTTERFLY, myAudio);
		audioTimer = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = Vector3.MoveTowards (transform.position, player.transform.position, Time.deltaTime*5);
		if ((Time.time - audioTimer) > 1.7f) {
			SoundManager.PlaySfx (SoundManager.SfxIndex.BUTTERFLY, myAudio);
			audioTimer = Time.time;
		}
		if (Vector3.Distance (transform.position, player.transform.position) <= 0.1f) {
			status = true;
		}
	}
}
