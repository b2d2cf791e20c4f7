using UnityEngine;

public class QuestKillAnyMonkey : Quest {

	public int requiredCount;
	
	// Use this for initialization
	void Start () {	
		
	}
	
	// Update is called once per frame
	void Update () {

		if (GameManager.myState == GameManager.State.NORMAL && !GameManager.Paused) {
			// Dead monkeys of every type count toward this quest.
			if(EnemyTreeMonkeyMonitor.deadCountTotal >= requiredCount) {
				status = true;
			}
		}
	}

}
