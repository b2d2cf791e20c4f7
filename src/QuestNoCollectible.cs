/*
 * Completes a no-collectible quest. With a boss assigned, only NOBUGSUNTILGAMEOVER counts, through
 * the game manager's flag; without one, PlayerCharacter.ReachTreeCountNoCollectible must reach
 * requiredTree.
 */
using UnityEngine;

public class QuestNoCollectible : Quest {

	public int requiredTree;
	public Boss boss;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if((GameManager.myState == GameManager.State.NORMAL
			|| GameManager.myState == GameManager.State.ESCAPE_SPECIAL
			|| GameManager.myState == GameManager.State.ESCAPE_SPECIAL_START)
			&& !GameManager.Paused)
		{
			if(boss != null)//boss stage
			{
				if(QuestID == QuestManager.QUEST_ID.NOBUGSUNTILGAMEOVER && GameManager.questIsNoCollectibleUntilGameOver)
				{
					status = true;
				}
			}
			else if (PlayerCharacter.ReachTreeCountNoCollectible >= requiredTree) {
				status = true;
			}
		}
	}
}
