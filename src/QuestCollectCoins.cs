using UnityEngine;

/// <summary>
/// This completes when the golden bug counter reaches requiredCount.
/// </summary>
public class QuestCollectCoins : Quest {

	public int requiredCount;

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {

		if (GameManager.myState == GameManager.State.NORMAL  && !GameManager.Paused) {
			if(GameManager.questGoldenBugsCount >= requiredCount) {
				status = true;
			}
		}
	}

}
