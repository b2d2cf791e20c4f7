/*
 * Each frame sets a UI image's fill to the player's weighted score plus experience pool divided by
 * GameManager.RequiredExp, and hides its own object once the level goes above 9.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialMeter : MonoBehaviour {

	public Image meter;

	private float progress;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if(GameManager.Level > 9){
			this.gameObject.SetActive(false);
			return;
		}

		CalculateProgress();

		//score

		meter.fillAmount = progress / GameManager.RequiredExp; 

	
	}

	private void CalculateProgress(){
		progress = GameManager.Score;

		// The higher multiplier replaces the lower one rather than adding to it, because the
		// SCORE_STAR3 check runs first.
		if (GameManager.Score >= GameConstants.SCORE_STAR3) {
			progress = GameManager.Score * GameConstants.SCORE_MULTIPLIER_2;
		} else if (GameManager.Score >= GameConstants.SCORE_STAR2) {
			progress = GameManager.Score * GameConstants.SCORE_MULTIPLIER_1;
		}

		progress += GameManager.expPool;
	}


}
