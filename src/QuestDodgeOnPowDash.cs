/*
 * Copies one of three static flags into status each frame of normal, unpaused play, chosen by
 * Type. Because status is assigned rather than latched, a flag turning false clears it again.
 */
using UnityEngine;

public class QuestDodgeOnPowDash : Quest {

	public enum dodgeType
	{
		DODGE_NET,
		DODGE_POACHERTREE,
		DODGE_SPIKE,
	}
	public dodgeType Type;
	
	// Use this for initialization
	void Start () {

		
	}
	
	// Update is called once per frame
	void Update () {

		if (GameManager.myState == GameManager.State.NORMAL && !GameManager.Paused) {
			if (Type == dodgeType.DODGE_NET) {
				status = Poacher.QuestPowDashAvoid;
			} else if (Type == dodgeType.DODGE_POACHERTREE) {
				status = Poacher2.QuestPowDashAvoid;
			} else if (Type == dodgeType.DODGE_SPIKE) {
				status = PlayerCharacter.PowDashOnSpike;
			} else {
				status = false;
			}
		}
	}
}
