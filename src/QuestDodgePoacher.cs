using UnityEngine;

/// <summary>
/// status mirrors the poacher flag directly, so it can be reset while play is NORMAL.
/// </summary>
public class QuestDodgePoacher : Quest {
	
	// Use this for initialization
	void Start () {

		
	}
	
	// Update is called once per frame
	void Update () {

		if (GameManager.myState == GameManager.State.NORMAL  && !GameManager.Paused) {
			if (QuestID == QuestManager.QUEST_ID.DODGEPOACHERNET) { 
				// Here a poacher's failed catch counts as a dodge.
				status = Poacher.QuestCatchFail;
			} else if (QuestID == QuestManager.QUEST_ID.DODGEPOACHERTREE) {
				status = Poacher2.QuestCatchFail;
			} else {
				status = false;
			}

		}
	}
}
