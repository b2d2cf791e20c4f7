using UnityEngine;

public class QuestPowShieldCatch : Quest {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		if (GameManager.myState == GameManager.State.NORMAL  && !GameManager.Paused) {
			// Any ID other than POACHER2CATCHWITHSHIELD keeps status false.
			if (QuestID == QuestManager.QUEST_ID.POACHER2CATCHWITHSHIELD) {
				status = PlayerCharacter.PowShieldOnHold;
			} else {
				status = false;
			}
		}
	}
}
