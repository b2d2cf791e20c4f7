/*
 * Completes RATING_2STAR or RATING_3STAR when questStarsCount equals exactly 2 or 3, checked in
 * any game state while unpaused, and resets the count to 0 on success.
 */
using UnityEngine;

public class QuestRating : Quest {

	public Boss boss;
	public PlayerCharacter player;
	
	// Use this for initialization
	void Start () {	
		
	}
	
	// Update is called once per frame
	void Update () {
		if (!GameManager.Paused && GameManager.Level >= requiredLevel) {
			if(QuestID == QuestManager.QUEST_ID.RATING_2STAR) {
				if(GameManager.questStarsCount == 2) {
					status = true;
					GameManager.questStarsCount = 0;
				}
			}else if(QuestID == QuestManager.QUEST_ID.RATING_3STAR) {
				if(GameManager.questStarsCount == 3) {
					status = true;
					GameManager.questStarsCount = 0;
				}
			}
		}
	}
}
