using UnityEngine;

public class QuestPowDashWhileEagle : Quest {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		if (GameManager.myState == GameManager.State.NORMAL  && !GameManager.Paused) {
			// status follows the shared flag every frame while play is NORMAL.
			status = ObstacleRunAcrossScreen.questpowDashWhileEagle;
		}
	}
}
