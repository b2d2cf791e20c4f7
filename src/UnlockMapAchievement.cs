using UnityEngine;

/// <summary>
/// Unlocks achievementId once, when this object starts.
/// </summary>
public class UnlockMapAchievement : MonoBehaviour {

    public string achievementId;

	// Use this for initialization
	void Start () 
    {
        SocialPlatform.UnlockAchievement(achievementId);
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
