using UnityEngine;

public class QuestPowDashKillEagle : Quest {

	public int requiredEagle;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		if (GameManager.myState == GameManager.State.NORMAL  && !GameManager.Paused) {
			// The quest completes once the kill count reaches requiredEagle, also when it passes
			// it unobserved.
			if (PlayerCharacter.questpowDashKillEagle >= requiredEagle) {
				status = true;
			}
		}
	}
}
