using UnityEngine;

public class QuestKillMonkeyOneType : Quest {
	
	public EnemyTreeMonkeyMonitor.MonkeyType requiredType;
	public int requiredCount;
	
	// Use this for initialization
	void Start () {	
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (GameManager.myState == GameManager.State.NORMAL && !GameManager.Paused) {
			// The array is indexed by the enum's integer value, so it must have an entry for every
			// MonkeyType.
			if(EnemyTreeMonkeyMonitor.deadCountPerType[(int)requiredType] >= requiredCount) {
				status = true;
			}
		}
	}
	
}
