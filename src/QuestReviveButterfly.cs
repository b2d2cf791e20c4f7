using UnityEngine;

/// <summary>
/// Copies the revive flag every unpaused normal frame, so status follows it both ways.
/// </summary>
public class QuestReviveButterfly : Quest {

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(GameManager.myState == GameManager.State.NORMAL)
		if(!GameManager.Paused)
		{
			status = WindowContinue.QuestReviveWithButterfly;
		}
	}
}
