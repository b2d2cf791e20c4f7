using UnityEngine;

public class QuestJumpSpecialPlatform : Quest {

	public int requiredCount;
	
	// Use this for initialization
	void Start () {	
		
	}
	
	// Update is called once per frame
	void Update () {

		// The quest completes when special platform jumps reach requiredCount.
		if (GameManager.myState == GameManager.State.NORMAL && !GameManager.Paused && PlayerCharacter.JumpSpecialCount >= requiredCount) {
			status = true;
		}
	}
}
