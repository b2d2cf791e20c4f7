using UnityEngine;

/// <summary>
/// Completes once the bush touch count reaches requiredTouch.
/// </summary>
public class QuestTouchBush : Quest {

	public int requiredTouch;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(GameManager.myState == GameManager.State.NORMAL)
		{
			if(!GameManager.Paused)
			{
				if(GameTree.TouchBush >= requiredTouch)
				{
					status = true;
				}
			}
		}
	}
}
