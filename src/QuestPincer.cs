/*
 * Sets status for the pincer-stage quests from game manager counters and flags, checked each
 * unpaused frame at or above requiredLevel until status becomes true. In NORMAL play it handles
 * weak-spot hits, shield use, power dash, spitoon and riding quests. In ESCAPE_SPECIAL it handles
 * the attack-avoid quests and the beak quest.
 */
using UnityEngine;

public class QuestPincer : Quest {
	
	public int numOfTimes;

	// Use this for initialization
	void Start () {	
		
	}
	
	// Update is called once per frame
	void Update () {

		if (!status) {
			if (GameManager.myState == GameManager.State.NORMAL || GameManager.myState == GameManager.State.ESCAPE_SPECIAL) {
				if (!GameManager.Paused) {
					if (GameManager.Level >= requiredLevel) {
						if (GameManager.myState == GameManager.State.NORMAL) {
							if (QuestID == QuestManager.QUEST_ID.HIT_PINCER_WEAKSPOT_50 || QuestID == QuestManager.QUEST_ID.HIT_PINCER_WEAKSPOT_40 ||
								QuestID == QuestManager.QUEST_ID.HIT_PINCER_WEAKSPOT_30 || QuestID == QuestManager.QUEST_ID.HIT_PINCER_WEAKSPOT_20 ||
								QuestID == QuestManager.QUEST_ID.HIT_PINCER_WEAKSPOT_10) {
								if (GameManager.questCounterHitWeakSpot >= numOfTimes) {
									// Completing subtracts numOfTimes from the shared counter, so
									// leftover hits carry over to another weak-spot quest; for
									// example, a counter of 25 completes a 20-hit quest and leaves
									// 5 toward a 10-hit one. Which quest consumes the hits first
									// depends on the order in which their Update runs.
									GameManager.questCounterHitWeakSpot = GameManager.questCounterHitWeakSpot - numOfTimes;
									status = true;
								}
							} else if (QuestID == QuestManager.QUEST_ID.SHIELD_ON_WATER_BULLET) {
								if (GameManager.questIsShieldUsedOnWaterBullet) {
									status = true;
								}
							} else if (QuestID == QuestManager.QUEST_ID.SHIELD_ON_ACID_SPIT) {
								if (GameManager.questIsShieldUsedOnAcidSpit) {
									status = true;
								}
							} else if (QuestID == QuestManager.QUEST_ID.POWERDASH_DURING_CLAWBASH) {
								if (GameManager.questIsPowerDashDuringClawBash) {
									status = true;
								}
							} else if (QuestID == QuestManager.QUEST_ID.HIT_PINCER_POWERDASH_20) {
								// Unlike the weak-spot counter, the power dash and spitoon
								// counters are not reduced, so several quests can complete from
								// the same count.
								if (GameManager.questCounterPowerDash >= numOfTimes) {
									status = true;
								}
							} else if (QuestID == QuestManager.QUEST_ID.HIT_PINCER_SPITOON_20) {
								if (GameManager.questCounterSpitoon >= numOfTimes) {
									status = true;
								}
							} else if (QuestID == QuestManager.QUEST_ID.HIT_PINCER_SPITOON_WHILE_RIDINGBEAK) {
								if (GameManager.questIsHitPincerWithSpitoonWhileRiding) {
									status = true;
								}
							}
						} else if (GameManager.myState == GameManager.State.ESCAPE_SPECIAL) {
							// Each avoid quest is decided only after its attack has been
							// performed; status then takes the avoid flag and is checked again
							// each frame until it is true.
							if (QuestID == QuestManager.QUEST_ID.AVOIDATTACK_CLAWBASH) {
								if (GameManager.questIsPerformedClawBash) {
									status = GameManager.questIsAvoidClawBash;
								}
							} else if (QuestID == QuestManager.QUEST_ID.AVOIDATTACK_CLAWGRAB) {
								if (GameManager.questIsPerformedClawGrab) {
									status = GameManager.questIsAvoidClawGrab;
								}
							} else if (QuestID == QuestManager.QUEST_ID.AVOIDATTACK_WATERBOMB) {
								if (GameManager.questIsPerformedWaterBomb) {
									status = GameManager.questIsAvoidWaterBomb;
								}
							} else if (QuestID == QuestManager.QUEST_ID.AVOIDATTACK_WATERBULLET) {
								if (GameManager.questIsPerformedWaterBullet) {
									status = GameManager.questIsAvoidWaterBullet;
								}
							} else if (QuestID == QuestManager.QUEST_ID.AVOIDATTACK_ACIDSPIT) {
								if (GameManager.questIsPerformedAcidSpit) {
									status = GameManager.questIsAvoidAcidSpit;
								}
							} else if (QuestID == QuestManager.QUEST_ID.NEVER_MISS_BEAK) {
								// Needs at least one beak spawned and every spawned beak ridden;
								// for example, 3 spawned and 3 ridden completes, while 0 and 0
								// does not.
								if (GameManager.questCounterSpawnBeak > 0 && GameManager.questCounterSpawnBeak == GameManager.questCounterRideBeak) {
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
