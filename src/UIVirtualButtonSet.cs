/*
 * Places virtual button transforms on marker slots and animates the set in and out through
 * Animator tags. Buttons it removes are parked under tempPosition.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIVirtualButtonSet : MonoBehaviour {
	public Transform tempPosition;
	public List<Transform> ButtonMarker;
	private Animator myAnim;
	AnimatorStateInfo aInfo;
	public List<Transform> buttonsAssigned;
	public static string ANIM_APPEAR = "APPEAR";
	public static string ANIM_DISAPPEAR = "DISAPPEAR";
	public static string ANIM_IDLE = "IDLE";
	public static string ANIM_INVISIBLE = "INVISIBLE";

	void Start () {
		myAnim = GetComponent<Animator>();
	
	}
	
	void Update () {
		aInfo = myAnim.GetCurrentAnimatorStateInfo(0);
	}

	/// <summary>
	/// Fires APPEAR only from the invisible or disappearing state and reports whether it did, so
	/// repeated calls don't restart the animation. Disappear mirrors this from the idle or
	/// appearing state.
	/// </summary>
	public bool Appear ()
	{
		bool ret = false;
		if ((myAnim.GetCurrentAnimatorStateInfo(0).IsTag(ANIM_INVISIBLE)) 
		    || (myAnim.GetCurrentAnimatorStateInfo(0).IsTag(ANIM_DISAPPEAR))){
			myAnim.SetTrigger(ANIM_APPEAR);
			ret = true;
		}
		return ret;
	}

	public bool Disappear ()
	{
		bool ret = false;
		if ((myAnim.GetCurrentAnimatorStateInfo(0).IsTag(ANIM_IDLE)) 
		    || (myAnim.GetCurrentAnimatorStateInfo(0).IsTag(ANIM_APPEAR))){
			myAnim.SetTrigger(ANIM_DISAPPEAR);
			ret = true;
		}
		return ret;
	}

	public void RemoveVirtualButtons(){
		foreach (Transform t in buttonsAssigned){
			t.parent = tempPosition;
			t.localPosition = Vector3.zero;
		}
		buttonsAssigned.Clear();
	}
	
	/// <summary>
	/// Slots past the marker list are ignored. Otherwise the button is reparented and centred on
	/// the marker, and recorded for RemoveVirtualButtons.
	/// </summary>
	public void SetVirtualButton(Transform t, int slot){
		if (slot >= ButtonMarker.Count){
			return;
		}
		t.parent = ButtonMarker[slot];
		t.localPosition = Vector3.zero;
		buttonsAssigned.Add(t);
	}
}
