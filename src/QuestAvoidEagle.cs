using UnityEngine;

/// <summary>
/// The avoided count must equal requiredEagle exactly. Once the count passes that value, status is
/// set back to false.
/// </summary>
public class QuestAvoidEagle : Quest {

	public int requiredEagle;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (GameManager.myState == GameManager.State.NORMAL && !GameManager.Paused) {
			status = ObstacleRunAcrossScreen.countAvoidedEagle == requiredEagle;
		}
	}

}
