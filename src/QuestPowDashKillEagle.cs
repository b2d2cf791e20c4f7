using UnityEngine;

public class QuestPowDashKillEagle : Quest {

	public int requiredEagle;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		if (GameManager.myState == GameManager.State.NORMAL  && !GameManager.Paused) {
			// The kill count must equal requiredEagle exactly. A higher count never completes the
			// quest.
			if (PlayerCharacter.questpowDashKillEagle == requiredEagle) {
				status = true;
			}
		}
	}
}
