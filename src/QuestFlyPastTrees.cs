using UnityEngine;

/// <summary>
/// withSpikes switches the counter to the tree-with-spikes count.
/// </summary>
public class QuestFlyPastTrees : Quest {

	public int requiredTree;
	public bool withSpikes;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		int flyPastCount = 0;

		if (GameManager.myState == GameManager.State.NORMAL && !GameManager.Paused) {
			if (withSpikes)
				flyPastCount = PlayerCharacter.FlyPastTreeSpikeCount;
			else
				flyPastCount = PlayerCharacter.FlyPastTreeCount;

			if (flyPastCount >= requiredTree) {
				status = true;
			}
		}
	}
}
