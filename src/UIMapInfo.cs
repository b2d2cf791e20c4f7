/*
 * Panel showing a map's high score, quest progress and image, shown and hidden by animator
 * triggers. SetValues relies on Start having already cached the Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMapInfo : MonoBehaviour {
	public Text textHighScore;
	public Text textQuestProgress;

	Animator animator;
	Image image;

	void Start () {
		animator = GetComponent<Animator>();
		image = GetComponent<Image>();
	}
	
	public void Appear ()
	{
		animator.SetTrigger(GameConstants.ANIM_STRING_APPEAR);
	}

	public void Disappear ()
	{
		animator.SetTrigger(GameConstants.ANIM_STRING_DISAPPEAR);
	}

	public void SetValues(string highscore, string quest, Sprite sprite)
	{
		textHighScore.text = highscore;
		textQuestProgress.text = quest;
		image.sprite = sprite;
	}

}
