using UnityEngine;

/// <summary>
/// requiredLevel is used here as an ability code, not a level gate: Dash=4, Jump=3, Glide=2,
/// Dive=5.
/// </summary>
public class QuestAbilityTrain : Quest {

	//Dash=4, Jump=3, Glide=2, Dive=5
	public int reqNoUse;

	public bool consecutive = false;

	int AbilityCount;

	// Use this for initialization
	void Start () {

		AbilityCount = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (GameManager.myState == GameManager.State.NORMAL  && !GameManager.Paused) {
			switch (requiredLevel) {
			//DASH
			case 4:
				{
					if (consecutive)
						AbilityCount = PlayerCharacter.DashConsecCount;
					else
						AbilityCount = PlayerCharacter.DashCount;
				}
				break;
			//JUMP
			case 3:
				{
					AbilityCount = PlayerCharacter.LiftCount;
				}
				break;
			//GLIDE
			case 2:
				{
					AbilityCount = PlayerCharacter.GlideCount;
				}
				break;
			//DIVE
			case 5:
				{
					AbilityCount = PlayerCharacter.DiveCount;
				}
				break;
			}

			// Any other code leaves AbilityCount at 0, so the quest completes only if reqNoUse is
			// 0 or less.
			if (AbilityCount >= reqNoUse) {
				status = true;
			}
		}
	}
}
