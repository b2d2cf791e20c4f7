using UnityEngine;

public class QuestJumpTree : Quest {

	public int requiredTree;
	
	// Use this for initialization
	void Start () {	
		
	}
	
	// Update is called once per frame
	void Update () {

		// The quest completes when the jump count reaches requiredTree.
		if (GameManager.myState == GameManager.State.NORMAL && !GameManager.Paused && PlayerCharacter.JumpCount >= requiredTree) {
			status = true;
		}
	}
}
