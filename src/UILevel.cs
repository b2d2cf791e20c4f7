/*
 * Displays the player's level number, a star icon (or a crown at maximum level), and an experience
 * bar with its value text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevel : MonoBehaviour {
	public Image starObject;
	public GameObject expFrame;
	public Text levelText;
	public Image expBar;
	public Text expText;

	public Sprite starSprite;
	public Sprite crownSprite;

	bool expBarVisible;

	void Start () {
	
	}

	void Update () {
	}

	/// <summary>
	/// Ignored while the bar is hidden. The fill is newExp/maxExp, so 250 of 1000 fills a quarter.
	/// </summary>
	public void SetExpIndicator(long newExp, long maxExp){
		if (expBarVisible){
			expText.text = newExp.ToString();
			expBar.fillAmount = (float)newExp/(float)maxExp;
		}
	}

	/// <summary>
	/// At MAX_LEVEL the bar is hidden whatever forceHideExpBar says.
	/// </summary>
	public void SetAppearance(int level, bool forceHideExpBar = false){
		levelText.text = level.ToString();

		if (level == GameConstants.MAX_LEVEL){
			HideExp();
			starObject.sprite = crownSprite;
		} else {
			if (forceHideExpBar){
				HideExp();
			} else {
				ShowExp ();
			}
			starObject.sprite = starSprite;
		}

	}

	public void HideExp(){
		expFrame.SetActive(false);
		expBarVisible = false;
	}

	public void ShowExp(){
		expFrame.SetActive(true);
		expBarVisible = true;
	}
}
