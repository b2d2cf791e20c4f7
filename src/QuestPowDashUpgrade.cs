using UnityEngine;

public class QuestPowDashUpgrade : Quest {

	// Use this for initialization
	void Start () {	
		
	}
	
	// Update is called once per frame
	void Update () {
		if (GameManager.myState == GameManager.State.NORMAL && !GameManager.Paused) {
			// Any power dash level above 1 completes the quest.
			if(GameManager.myGameSaveData.GetPowDashLevel() >1) {
				status = true;
			}
		}
	}

}
