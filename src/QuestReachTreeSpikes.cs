using UnityEngine;

/// <summary>
/// Completes once the tree spike count reaches requiredTree, during unpaused normal play.
/// </summary>
public class QuestReachTreeSpikes : Quest {

	public int requiredTree;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(GameManager.myState == GameManager.State.NORMAL)
		if(!GameManager.Paused)
		if(PlayerCharacter.ReachTreeSpikeCount >= requiredTree)
		{
			status = true;
		}
	}
}
