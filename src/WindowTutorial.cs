/*
 * Runs a paged tutorial window. The pages array holds one GameObject per page, and only the
 * current page is active. While ACTIVE, Update refreshes the page indicator, hides the Previous
 * and Next buttons at the ends, and handles one button press per frame. It reports BUTTON_INTERNAL
 * or CLOSE through Value, which GetMessage consumes.
 */
using UnityEngine;


public class WindowTutorial : MonoBehaviour
{
	public	enum Message
	{
		NONE,
		BUTTON_INTERNAL,
		CLOSE
	};
	
	public	enum	State
	{
		ACTIVE,
		INACTIVE
	}
	
	public enum PageId
	{
		JUMP,
		GLIDE,
		LIFT,
		DASH,
		DIVE
	}
	
	public	ButtonVideoOfferwall	buttonFreeCoins;
	public	ButtonVideoOfferwall	buttonFreeGems;
	public	UIButton				nextPageButton;
	public	UIButton				prevPageButton;
	public	UIButton				exitButton;
	public	TextMesh				pageIndicator;
	public	GameObject[]			pages;

	
	
	public	State			myState;
	int						currentPage;
	/// <summary>
	/// Five matches the count of PageId members. SetMaxPage caps at 5 but sets no lower bound.
	/// </summary>
	int						maxPage = 5;
	
	public Message Value { get; set; }

	public void SetMaxPage(int p)
	{
		if(p > 5)
		{
			p = 5;
		}

		maxPage = p;
	}
	
	public	bool GetMessage(Message compare)
	{
		if( compare == Value)
		{
			Value = Message.NONE;
			return true;
		}
		
		return false;
	}
	
	public	void LockAllButtons()
	{

		exitButton.Lock(false, false);
		prevPageButton.Lock(false, false);
		nextPageButton.Lock(false, false);
		buttonFreeCoins.Lock(false, false);
		buttonFreeGems.Lock(false, false);
	}
	
	public	void UnlockAllButtons()
	{

		exitButton.Unlock();
		prevPageButton.Unlock();
		nextPageButton.Unlock();
		buttonFreeCoins.Unlock();
		buttonFreeGems.Unlock();
	}

	
	/// <summary>
	/// The enum value is used as the array index. DASH gives 3 and activates pages[3], so pages
	/// needs at least that many entries.
	/// </summary>
	public	void SetDefaultPage(PageId p)
	{
		currentPage = System.Convert.ToInt32(p);
		foreach(GameObject o in pages)
		{
			o.SetActive(false);
		}
		pages[currentPage].SetActive(true);
	}

	/// <summary>
	/// True leaves only the exit button visible; false shows every button except exit. Update still
	/// switches the Previous and Next GameObjects by page afterwards.
	/// </summary>
	public	void SetCloseButtonVisibe(bool val)
	{
		if(val)
		{
			exitButton.SetActive(true);
			prevPageButton.SetActive(false);
			nextPageButton.SetActive(false);
			buttonFreeCoins.SetActive(false);
			buttonFreeGems.SetActive(false);
		}
		else
		{
			exitButton.SetActive(false);
			prevPageButton.SetActive(true);
			nextPageButton.SetActive(true);
			buttonFreeCoins.SetActive(true);
			buttonFreeGems.SetActive(true);
		}
	}
	
	public	void Activate()
	{
		myState			 = State.ACTIVE;
		transform.localScale = new Vector3(1, 1, 1);

		gameObject.SetActive(true);
	}
	
	public	void Deactivate()
	{
		myState			 = State.INACTIVE;
		transform.localScale = new Vector3(0, 0, 0);

		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The pages are left as they are, so SetDefaultPage is what makes the first page visible.
	/// </summary>
	public	void Initialize()
	{
		Value	 		= Message.NONE;	
		currentPage 	= 0;
		myState			= State.INACTIVE;
	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		if( myState == State.ACTIVE)
		{
			// With currentPage 2 and maxPage 5, the indicator reads "3/5".
			pageIndicator.text = (currentPage+1) + "/" + maxPage;

			// The page moves below do not check bounds. Hiding Previous on page 0 and Next on page
			// maxPage-1 keeps currentPage within range.
			if( currentPage == 0 )
				prevPageButton.gameObject.SetActive(false);
			else if( !prevPageButton.gameObject.activeSelf )
				prevPageButton.gameObject.SetActive(true);

			if( currentPage == maxPage - 1)
				nextPageButton.gameObject.SetActive(false);
			else if( !nextPageButton.gameObject.activeSelf )
				nextPageButton.gameObject.SetActive(true);
				

			// The else-if chain handles only one press per frame; every button except exit reports
			// BUTTON_INTERNAL.
			if( prevPageButton.GetStatus(true))
			{
				Value 					= Message.BUTTON_INTERNAL;
				pages[currentPage].SetActive(false);
				currentPage--;
				pages[currentPage].SetActive(true);
				nextPageButton.gameObject.SetActive(true);
			}
			else if( nextPageButton.GetStatus(true))
			{
				Value					= Message.BUTTON_INTERNAL;
				pages[currentPage].SetActive(false);
				currentPage++;
				pages[currentPage].SetActive(true);
				prevPageButton.gameObject.SetActive(true);
			}
			else if( buttonFreeCoins.GetStatus(true))
			{
				Value = Message.BUTTON_INTERNAL;
				// Free coins are requested only when the countdown is below zero, and the
				// countdown restarts right after the request.
				if( VideoOfferwallTimer.GetFreeCoinTimer() < 0)
				{
					PokketDemo.SharedInstance.GetFreeCoinsFromPokket();
					VideoOfferwallTimer.StartFreeCoinCountdown();
				}
			}
			else if( buttonFreeGems.GetStatus(true))
			{
				// The gems button only reports BUTTON_INTERNAL and grants nothing here.
				Value = Message.BUTTON_INTERNAL;
			}
			else if( exitButton.GetStatus(true))
			{
				Value = Message.CLOSE;
			}
		}
	}
}
