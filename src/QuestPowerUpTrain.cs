/*
 * Completes POWDASHTIMES3 or POWSHIELDTIMES3 when the game manager's power dash or shield count
 * reaches reqNoUse. Any other QuestID returns early and never completes.
 */
using UnityEngine;

public class QuestPowerUpTrain : Quest {

	public int reqNoUse;
	
	int AbilityCount;
	
	// Use this for initialization
	void Start () {
		
		AbilityCount = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (GameManager.myState == GameManager.State.NORMAL  && !GameManager.Paused) {
			if(QuestID == QuestManager.QUEST_ID.POWDASHTIMES3) {
				AbilityCount = GameManager.PowDashCount;
			} else if(QuestID == QuestManager.QUEST_ID.POWSHIELDTIMES3) {
				AbilityCount = GameManager.ShieldCount;
			} else {
				return;
			}
			
			if (AbilityCount >= reqNoUse) {
				status = true;
			}
		}
	}
}
