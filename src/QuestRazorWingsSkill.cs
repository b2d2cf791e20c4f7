/*
 * Sets a boss-fight quest's status each frame from GameManager flags, choosing the flag by
 * QuestID. In NORMAL it copies a per-quest flag into status, or sets status once a counter reaches
 * its threshold. In the two special escape states it reads avoid-attack flags instead. Nothing
 * runs while paused or below requiredLevel, so status keeps its earlier value in those frames.
 * Flag copies can turn status back to false, while the counter checks only ever set it true.
 */
using UnityEngine;

public class QuestRazorWingsSkill : Quest {

	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
		// Only these three states are handled; in any other state status is left untouched.
		if(GameManager.myState == GameManager.State.NORMAL 
		|| GameManager.myState == GameManager.State.ESCAPE_SPECIAL
		|| GameManager.myState == GameManager.State.ESCAPE_SPECIAL_START)
		{
			if(!GameManager.Paused)
			{
				if(GameManager.Level >= requiredLevel)
				{
					if(GameManager.myState == GameManager.State.NORMAL)
					{
						if(QuestID == QuestManager.QUEST_ID.DASH_DURINGCLAW)
						{
							status = GameManager.questIsDashDuringClaw;
						}
						else if(QuestID == QuestManager.QUEST_ID.DAMAGEBOSS_USINGBLACKFEATHERBLADE)
						{
							status = GameManager.questIsDamageBossWithBlackFeatherblade;
						}
						else if(QuestID == QuestManager.QUEST_ID.DAMAGEBOSS_DURINGCLAW)
						{
							status = GameManager.questIsDamageBossDuringClaw;
						}
						else if(QuestID == QuestManager.QUEST_ID.DIVE_DURINGCLAW)
						{
							status = GameManager.questIsDiveDuringClaw;
						}
						else if(QuestID == QuestManager.QUEST_ID.DEFLECT_BLACKFEATHERBLADES)
						{
							// Example: a counter of 4 leaves status alone, while 5 or more sets it
							// true, and nothing in this branch resets it.
							if(GameManager.questCounterDeflectBlackFeatherblades >= 5)
								status = true;
						}
						else if(QuestID == QuestManager.QUEST_ID.SHIELD_USE_ONWHIRLPOOL)
						{
							status = GameManager.questIsShieldUsedOnWhirlpool;
						}
						else if(QuestID == QuestManager.QUEST_ID.SHIELD_USE_ONCLAW)
						{
							status = GameManager.questIsShieldUsedOnClaw;
						}
						else if(QuestID == QuestManager.QUEST_ID.SHIELD_USE_ONWHITEFEATHERBLADES_3TIMES)
						{
							if(GameManager.questCounterShieldUsedOnWhiteFeatherblades >= 3)
								status = true;
						}
					}
					else //SPECIAL ESCAPE MODE
					{
						// Reached only in ESCAPE_SPECIAL or ESCAPE_SPECIAL_START, because NORMAL
						// took the branch above.
						if(QuestID == QuestManager.QUEST_ID.AVOIDATTACK_CLAW )
						{
							// The avoid flag is read only after the boss has performed that
							// attack, so an avoid flag counts only for an attack that actually
							// happened.
							if(GameManager.questIsBossPerformedClaw)
							{
								status = GameManager.questIsAvoidClaw;
							}
						}
						else if(QuestID == QuestManager.QUEST_ID.AVOIDATTACK_RAINOFBLADES)
						{
							if(GameManager.questIsBossPerformedRainOfBlades)
							{
								status = GameManager.questIsAvoidRainOfBlades;
							}
						}
						else if(QuestID == QuestManager.QUEST_ID.AVOIDATTACK_WHIRLPOOL)
						{
							if(GameManager.questIsBossPerformedWhirlpool)
							{
								status = GameManager.questIsAvoidWhirlpool;
							}
						}
						else if(QuestID == QuestManager.QUEST_ID.AVOIDATTACK_BLACKFEATHERBLADES)
						{
							if(GameManager.questIsBossPerformedBlackFeatherblades)
							{
								status = GameManager.questIsAvoidBlackFeatherblades;
							}
						}
						else if(QuestID == QuestManager.QUEST_ID.AVOIDATTACK_WHITEFEATHERBLADES)
						{
							if(GameManager.questIsBossPerformedWhiteFeatherblades)
							{
								status = GameManager.questIsAvoidWhiteFeatherblades;
							}
						}
					}
				}
			}
		}
	}
}
