using UnityEngine;

/// <summary>
/// Update has no completion condition, so this quest never sets status itself.
/// </summary>
public class QuestDash : Quest {
	
	// Use this for initialization
	void Start () {	
		
	}
	
	// Update is called once per frame
	void Update () {

		if (GameManager.myState == GameManager.State.NORMAL && !GameManager.Paused && GameManager.Level >= requiredLevel) {
		
		}
	}
}
