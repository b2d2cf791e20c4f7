/*
 * Completes COMBO3, COMBO6, COMBO9 or COMBO12 once the boss's comboManager count reaches
 * numOfCombos, during normal unpaused play at or above requiredLevel.
 */
using UnityEngine;

public class QuestCombo : Quest {
	

	public int numOfCombos;
	public Boss boss;

	// Use this for initialization
	void Start () {	
		
	}
	
	// Update is called once per frame
	void Update () {

		if (GameManager.myState == GameManager.State.NORMAL && !GameManager.Paused && GameManager.Level >= requiredLevel) {
			if(QuestID == QuestManager.QUEST_ID.COMBO3 || QuestID == QuestManager.QUEST_ID.COMBO6 || QuestID == QuestManager.QUEST_ID.COMBO9 || QuestID == QuestManager.QUEST_ID.COMBO12)
			{
				if(boss.comboManager.comboCount >= numOfCombos)
				{
					status = true;
				}
			}
		}
	}
}
