using UnityEngine;

/// <summary>
/// The 2-minute quest completes when the boss's HP reaches 0 while the game timer is still under
/// the limit.
/// </summary>
public class QuestBeatTheBoss : Quest {

	public int numOfKills; //required kill count
	public float requiredTimeToKill; //required kill under this time
	public Boss boss;
	public PlayerCharacter player;

	// Use this for initialization
	void Start () {	
		
	}
	
	// Update is called once per frame
	void Update () {
		if(GameManager.myState == GameManager.State.NORMAL || GameManager.myState == GameManager.State.ESCAPE_SPECIAL)
			if(!GameManager.Paused)
				if (GameManager.Level >= requiredLevel) {
				
					if ((QuestID == QuestManager.QUEST_ID.BEATTHEBOSS || QuestID == QuestManager.QUEST_ID.BEATTHEBOSS5 ||
						QuestID == QuestManager.QUEST_ID.BEATTHEBOSS10)) {

						if (boss.DieCount >= numOfKills) {
							status = true;
						}
					}
					//beat the boss in required time
					else if (QuestID == QuestManager.QUEST_ID.BEATTHEBOSS_IN2MINS)
					{
						if (boss.HP <= 0 && GameManager.GameTimer < requiredTimeToKill)
						{
							status = true;
						}
					}
					else if(QuestID == QuestManager.QUEST_ID.BEATTHEBOSS_WITHOUTREVIVE)
					{
						// The revive and hearts quests are only checked once the boss's HP reaches
						// 0.
						if(boss.HP <= 0)
						{
							if(GameManager.questCounterReviveInAGame == 0)
							{
								status = true;
							}
						}
					}
					else if(QuestID == QuestManager.QUEST_ID.BEATTHEBOSS_WITH5HEARTSREMAINING)
					{
						if(boss.HP <= 0 && player.life == 5)
						{
							status = true;
						}
					}
		}
	}
}
