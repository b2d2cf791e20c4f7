/*
 * Sets the quest's inherited status flag from live boss and player state, checked each frame while
 * play is unpaused and the level is at least requiredLevel. During NORMAL play it handles the
 * first-blow and spitoon quests. During ESCAPE_SPECIAL, once boss HP is at or below zero, it
 * handles the kill-count, time-limit, no-revive and five-hearts variants. Both boss and player
 * must be assigned.
 */
using UnityEngine;

public class QuestBoss : Quest {

	public int numOfKills; //required kill count
	public float requiredTimeToKill; //required kill under this time
	public Boss boss;
	public PlayerCharacter player;

	// Use this for initialization
	void Start () {	
		
	}
	
	// Update is called once per frame
	void Update () {

		// Nothing below sets status back to false, so once set the quest stays complete and all
		// checks stop.
		if (!status) {
			if (GameManager.myState == GameManager.State.NORMAL || GameManager.myState == GameManager.State.ESCAPE_SPECIAL) {
				if (!GameManager.Paused) {
					if (GameManager.Level >= requiredLevel) {
						if (GameManager.myState == GameManager.State.NORMAL) {
							// The boss has taken some damage (HP below maxHP) while the player's
							// life still equals the maximum and questIsConsumedButterfly is false.
							if (QuestID == QuestManager.QUEST_ID.BOSS_LANDFIRSTBLOW && player.life == GameConstants.PLAYER_MAX_LIFE && GameManager.questIsConsumedButterfly == false
								&& boss.HP < boss.maxHP) {
								status = true;
							} else if (QuestID == QuestManager.QUEST_ID.DAMAGEBOSS_WITHSPITOON && GameManager.questIsDamageBossWithSpitoon == true) {
								status = true;
							}
						} else if (GameManager.myState == GameManager.State.ESCAPE_SPECIAL) {
							if (boss.HP <= 0) {
								if ((QuestID == QuestManager.QUEST_ID.BEATTHEBOSS || QuestID == QuestManager.QUEST_ID.BEATTHEBOSS5 ||
									QuestID == QuestManager.QUEST_ID.BEATTHEBOSS10)) {
									
									// For example, BEATTHEBOSS5 with numOfKills 5 completes on the
									// escape frame where DieCount has reached 5.
									if (boss.DieCount >= numOfKills) {
										status = true;
									}
								}
								//beat the boss in required time
								else if (QuestID == QuestManager.QUEST_ID.BEATTHEBOSS_IN2MINS) {
									if (GameManager.GameTimer < requiredTimeToKill) {
										status = true;
									}
								} else if (QuestID == QuestManager.QUEST_ID.BEATTHEBOSS_WITHOUTREVIVE) {
									if (GameManager.questCounterReviveInAGame == 0) {
										status = true;
									}
								} else if (QuestID == QuestManager.QUEST_ID.BEATTHEBOSS_WITH5HEARTSREMAINING) {
									if (player.life == 5) {
										status = true;
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
