using UnityEngine;

public class QuestOutrunPoacher : Quest {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		if (GameManager.myState == GameManager.State.NORMAL && !GameManager.Paused) {
			// status mirrors Poacher.QuestOutrun each frame, so it can be reset.
			status = Poacher.QuestOutrun;
		}
	}
}
