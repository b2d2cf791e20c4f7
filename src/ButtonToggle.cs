/*
 * Showing the off sprite marks the off state, so GetToggleStatus returns true while the toggle is
 * off.
 */
using UnityEngine;

public class ButtonToggle : UIButton {
	public SpriteRenderer off;

	public void ShowToggleOn(){
		off.enabled = false;
	}

	public void ShowToggleOff(){
		off.enabled = true;
	}

	public bool GetToggleStatus (){
		return off.enabled;
	}

}
