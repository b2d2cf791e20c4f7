using UnityEngine;

public class QuestFeetUpgrade : Quest {

	// Use this for initialization
	void Start () {	
		
	}
	
	// Update is called once per frame
	void Update () {
		if (GameManager.myState == GameManager.State.NORMAL && !GameManager.Paused) {
			// Any feet upgrade level above 1 completes the quest.
			if(GameManager.myGameSaveData.GetFeetUpgradeLvl() >1) {
				status = true;
			}
		}
	}

}
