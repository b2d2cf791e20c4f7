using UnityEngine;

/// <summary>
/// Adds no behaviour beyond UIButton; the Unity callbacks are empty.
/// </summary>
public class ButtonQuestNotification : UIButton {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
