/*
 * Shows tutorial pages one at a time. It starts at the static StartPage and advances on each tap
 * until MaxPage. At the end it clears StartPage to NONE and hides itself, and the skip button does
 * the same at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIControlsOverlay : UIInputListener {
	public enum PageID
	{
		NONE = 0,
		JUMP,
		GLIDE,
		LIFT,
		DASH,
		DIVE,
		SHIELD,
		POWDASH,
		SPITOON,
	}

	public GameObject[] page;
	public Button buttonSkip;
	enum ButtonPressed
	{
		SKIP,
		NONE,
	}
	ButtonPressed buttonPressed;
	public static PageID StartPage {get;set;}
	public static int MaxPage {get;set;}
	int pageCounter;

	
	void Start () {
		buttonPressed = ButtonPressed.NONE;
		Status = InputStatus.RELEASED;

		// PageID values map to page indices minus 1, so JUMP opens page[0]. NONE gives -1, and the
		// overlay hides itself immediately.
		pageCounter = System.Convert.ToInt32(StartPage) - 1;

		if (pageCounter < 0){
			gameObject.SetActive(false);
			return;
		}

		foreach (GameObject go in page){
			go.SetActive(false);
		}

		page[pageCounter].SetActive(true);
	}

	void Update () {
		switch (buttonPressed)
		{
		case ButtonPressed.SKIP:
			pageCounter = MaxPage - 1;
			StartPage = PageID.NONE;
			gameObject.SetActive(false);
			return;
		}

		ScanInput();

		switch (Status)
		{
		case InputStatus.TAP:
			if (pageCounter < (MaxPage - 1)){
				page[pageCounter].SetActive(false);
				pageCounter++;
				page[pageCounter].SetActive(true);
			} else {
				StartPage = PageID.NONE;
				gameObject.SetActive(false);
			}
			Status = InputStatus.RELEASED;
			break;
		}
	}

	public void SkipPressed(){
		buttonPressed = ButtonPressed.SKIP;
	}
}
