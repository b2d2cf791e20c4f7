/*
 * Represents one map on the world map. Start loads its high score and quest counts from the save
 * data, picks a status and lights the earned stars. Update then repaints the colour, icon and icon
 * animator bools from that status every frame. isActive, set from outside, overrides the colour
 * and shows the glow. The status does not change after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMapTrail : MonoBehaviour {

	public enum Status
	{
		DISABLED,
		LOCKED,
		UNVISITED,
		VISITED,
	};

	const string ANIM_BOOL_LOCKED = "LOCKED";
	const string ANIM_BOOL_UNVISITED = "UNVISITED";

	public int mapIndex;
	public string mapToLoad;
	public int requiredLevel; 
	public float mapHighscore {get;set;}
	public int mapQuestCompleted {get;set;}
	public int mapQuestTotal {get;set;}
	public bool isActive {get;set;}
	public bool hasComicStrip;

	public GameObject[] starRating;

	public Status defaultStatus;

	public Image statusIcon;
	public Sprite mapInfoSprite;

	public GameObject glowEffect;
	public Animator animatorStatusIcon;

	public Color colorDisabled;
	public Color colorLocked;
	public Color colorUnvisited;
	public Color colorVisited;
	public Color colorActive;

	public Sprite lockIcon;
	public Sprite unvisitedIcon;

	Status status;
	Image image;
	int level; 

	void Start () 
	{
		mapHighscore = GameManager.myGameSaveData.GetHighscore(mapIndex);
		mapQuestTotal = GameManager.myGameSaveData.GetTotalQuestCount(mapIndex);
		mapQuestCompleted = GameManager.myGameSaveData.GetCompletedQuestCount(mapIndex);

		glowEffect.SetActive(false);

		foreach (GameObject go in starRating)
		{
			go.SetActive(false);
		}

		image = GetComponent<Image>();

		// Precedence is DISABLED by default, then LOCKED when mapIndex is not below
		// maxActiveMapIndex, then UNVISITED for a zero high score, otherwise VISITED. For example,
		// with maxActiveMapIndex 3, maps 0 to 2 are open and map 3 is locked.
		if (defaultStatus == Status.DISABLED){
			status = defaultStatus;
		} else if (GameManager.maxActiveMapIndex - 1 < mapIndex)
		{
			status = Status.LOCKED;
		} else if (mapHighscore == 0) 
		{
			status = Status.UNVISITED;
		} else {
			status = Status.VISITED;
			// Each threshold that is met lights its own star, so starRating needs at least three
			// entries.
			if (mapHighscore >= GameConstants.SCORE_STAR1){
				starRating[0].SetActive(true);
			} 
			if (mapHighscore >= GameConstants.SCORE_STAR2){
				starRating[1].SetActive(true);
			} 
			if (mapHighscore >= GameConstants.SCORE_STAR3){
				starRating[2].SetActive(true);
			} 
		}

	}

	void Update () 
	{
		switch (status)
		{
		case Status.DISABLED:
			image.color = colorDisabled;
			statusIcon.enabled = true;
			statusIcon.sprite = lockIcon;
			animatorStatusIcon.SetBool(ANIM_BOOL_UNVISITED, false);
			animatorStatusIcon.SetBool(ANIM_BOOL_LOCKED, true);
			break;
		case Status.LOCKED:
			image.color = colorLocked;
			statusIcon.enabled = true;
			statusIcon.sprite = lockIcon;
			animatorStatusIcon.SetBool(ANIM_BOOL_UNVISITED, false);
			animatorStatusIcon.SetBool(ANIM_BOOL_LOCKED, true);
			break;
		case Status.UNVISITED:
			image.color = colorUnvisited;
			statusIcon.enabled = true;
			statusIcon.sprite = unvisitedIcon;
			animatorStatusIcon.SetBool(ANIM_BOOL_LOCKED, false);
			animatorStatusIcon.SetBool(ANIM_BOOL_UNVISITED, true);
			break;
		case Status.VISITED:
			image.color = colorVisited;
			statusIcon.enabled = false;
			animatorStatusIcon.SetBool(ANIM_BOOL_UNVISITED, false);
			animatorStatusIcon.SetBool(ANIM_BOOL_LOCKED, false);
			break;
		}

		// This runs after the status switch, so an active trail shows colorActive whatever its
		// status.
		if (isActive){
			image.color = colorActive;
			glowEffect.SetActive(true);
		} else {
			glowEffect.SetActive(false);
		}
	}

	public Status GetStatus(){
		return status;
	}
}
