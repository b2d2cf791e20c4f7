using UnityEngine;

public class QuestGlideTime : Quest {

	public int minimumTime;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		// The quest completes when the glide time reaches minimumTime in NORMAL play.
		if (GameManager.myState == GameManager.State.NORMAL && !GameManager.Paused && PlayerCharacter.glideTime >= minimumTime) {
			status = true;
		}
	}
}
