using UnityEngine;

/// <summary>
/// Completes once the run's score reaches requiredScore; status is never reset here.
/// </summary>
public class QuestReachScore : Quest {

	public int requiredScore;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(GameManager.myState == GameManager.State.NORMAL)
		if(!GameManager.Paused)
		if(GameManager.Score >= requiredScore)
		{
			status = true;
		}
	}
}
