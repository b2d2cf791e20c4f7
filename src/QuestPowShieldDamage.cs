using UnityEngine;

public class QuestPowShieldDamage : Quest {
	
	/// <summary>
	/// Both counters must exceed reqNoUse strictly. For example, reqNoUse 3 needs 4 hits.
	/// </summary>
	public int reqNoUse;
	public bool consecutive = false;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		if (GameManager.myState == GameManager.State.NORMAL && !GameManager.Paused) {

			if (consecutive) {
				if (PlayerCharacter.shieldDmgConsec > reqNoUse) {
					status = true;
				}
			} else {

				if (PlayerCharacter.PowShieldDamageCount > reqNoUse) {
					status = true;
				}
			}
		}
	}
}
