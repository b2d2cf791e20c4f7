/*
 * Showing the sprite means audio is off, so GetAudioIconStatus returns true while muted.
 */
using UnityEngine;

public class ButtonAudio : UIButton {
	public SpriteRenderer spR;

	public void ShowAudioON(){
		spR.enabled = false;
	}

	public void ShowAudioOFF(){
		spR.enabled = true;
	}

	public bool GetAudioIconStatus (){
		return spR.enabled;
	}

}
