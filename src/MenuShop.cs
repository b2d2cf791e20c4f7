/*
 * Shows the shop window with the same appear, idle and hide cycle as the other menus, driven by
 * animator tags in Update. The product rows are built by PrepareList on the first Update after the
 * Purchaser component reports it is initialized, whatever state the window is in. The rows are
 * kept in the static shopItemsList, which each MenuShopListItem reads in its Start. In IDLE,
 * clicking a row moves the selection, and its index is passed to Purchaser for the description
 * text and for whether the buy button shows; Back posts CLOSE for GetMessage.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MenuShop : MonoBehaviour
{
	public enum Section
	{
		SHOP,
		MISC,
		NONE
	}

	public enum State
	{
		INITIALIZE,
		INVISIBLE,
		APPEAR,
		IDLE,
		DISAPPEAR,
		SWITCH_SECTION,
	}

	public enum Message
	{
		NONE,
		CLOSE,
	}

	private enum ListState
	{
		ENTER,
		EXIT,		
	}

	public Text textHeader;
	public Text textPurse;
	public Text textInfo;
	public Text textItemDescription;
	public Text textCoinPurse;
	public Text textGemPurse;
	public ScrollRect listScrollRect;
	public UIButton buttonBack;
	public UIButton buttonBuyWithCoin;
    public UIButton buttonRestorePurchases;
	public GameObject shopListItemPrefab;
	
	private Animator myAnimator;
	private float questLogStartX;
	private float questLogStartY;
	private float defaultContainerPos;
	private MenuShop.Message Value = new MenuShop.Message ();
	private MenuShop.State myState = new MenuShop.State ();
	private MenuShop.Section currentSection = new MenuShop.Section ();
	/// <summary>
	/// Static so that MenuShopListItem.Start can find its own row by Index; Initialize replaces the
	/// list, so only the newest shop's rows can be reached.
	/// </summary>
	public static List <MenuShopListItem> shopItemsList;
	public static int currentSelection;
	private bool switchSectionReady = new bool();
	private MenuShop.ListState listState;
	private MenuShop.Section startPage;
	private int startSelection;
	/// <summary>
	/// Set by PrepareList, so the product rows are built only once.
	/// </summary>
	private bool listPrepared = false;
    private Purchaser purchaser;
	
	public void Appear() 
	{
		myState = State.APPEAR;
		startPage = MenuShop.Section.SHOP;
		startSelection = 0;
		myAnimator.SetTrigger(GameConstants.ANIM_STRING_WINDOW_NOTIFICATION_APPEAR);
	}
	
	/// <summary>
	/// The rows are destroyed at once; shopItemsList keeps the references until Initialize replaces
	/// the list.
	/// </summary>
	public void Disappear() 
	{
		myState = State.DISAPPEAR;
		myAnimator.SetTrigger(GameConstants.ANIM_STRING_WINDOW_NOTIFICATION_DISAPPEAR);

        foreach (MenuShopListItem msl in shopItemsList)
		{
			Destroy (msl.gameObject);
		}
	}
	
	/// <summary>
	/// Returns true once per posted message and resets Value to NONE; GetMessage(NONE) is true
	/// whenever nothing is pending.
	/// </summary>
	public bool GetMessage(MenuShop.Message compare) 
	{
		if (compare == Value)
		{
			Value = MenuShop.Message.NONE;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// purchaser comes from this GameObject, and Update reads it every frame, so the Purchaser
	/// component must sit on the same object. The buy button switched off here is set again every
	/// IDLE frame.
	/// </summary>
	void Start()                               
	{
		if(!SocialPlatform.CheckInternet ())
		{
			buttonBuyWithCoin.SetActive(false);
		}
        purchaser = GetComponent<Purchaser>();
	}
	
	void SetSection(MenuShop.Section sec) 
	{
		currentSection = sec;
	}

	/// <summary>
	/// Must run before the next Update: it fetches myAnimator and leaves the state INVISIBLE, which
	/// Update answers by destroying the window unless Appear has been called. The section ends as
	/// SHOP.
	/// </summary>
	public void Initialize() 
	{
		
		textHeader.text = StringTable.StringById (StringTable.STRING_ID.TXT_SHOP);
		textPurse.text = StringTable.StringById (StringTable.STRING_ID.TXT_PURSE);
		textInfo.text = StringTable.StringById (StringTable.STRING_ID.TXT_INFO);

		shopItemsList = new List<MenuShopListItem> ();
		currentSection = Section.NONE;
		myState = State.INVISIBLE;
		myAnimator = GetComponent<Animator>();
		currentSelection = 0;
		Value = MenuShop.Message.NONE;
		switchSectionReady = false;
		textItemDescription.text = StringTable.StringById (StringTable.STRING_ID.TXT_LIST_IS_EMPTY);

		currentSection = Section.SHOP;
    }

    /// <summary>
    /// Row i sits at y = -(i+1)·height with no gap, and the content grows to each new bottom edge:
    /// three 80-unit rows land at -80, -160 and -240, giving a content height of 240. With zero
    /// products no rows are made, but the list still counts as prepared.
    /// </summary>
    public void PrepareList()
    {
        //Create shop items in the list
        int shopItemCount = Purchaser.GetItemCount();
        float positionY = 0;
        Debug.Log("Spawn " + shopItemCount + " items");
        for (int i = 0; i < shopItemCount; i++)
        {
            GameObject newShopItem = Instantiate(shopListItemPrefab);
            RectTransform newRect = newShopItem.transform.GetComponent<RectTransform>();
            positionY = -((i + 1) * (newRect.rect.height));
            newShopItem.transform.SetParent(listScrollRect.content.transform, false);
            listScrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -positionY);
            newShopItem.transform.localPosition = new Vector3(0f, positionY, 0f);
            shopItemsList.Add(newShopItem.GetComponent<MenuShopListItem>());
            // Index is set before the row's Start runs, and Start uses it to read its product from
            // Purchaser and to find itself in shopItemsList.
            shopItemsList[i].Index = i;
            if (i == currentSelection)
            {
                shopItemsList[i].Highlight();
            }
            else
            {
                shopItemsList[i].Darken();
            }
        }
        listPrepared = true;
    }

    void Update() 
	{
        // Checked in every state, so the list can appear during the show animation, or later if
        // the store is slow to initialize.
        if(purchaser.IsInitialized() && !listPrepared)
        {
            PrepareList();
        }
        AnimatorStateInfo stateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);
		
		textCoinPurse.text = GameManager.CoinPurse.ToString();
		textGemPurse.text = GameManager.GemPurse.ToString();
		
		switch (myState) 
		{
			
		case State.APPEAR:
			if (stateInfo.IsTag(GameConstants.ANIM_STRING_WINDOW_NOTIFICATION_IDLE))
			{
				myState = State.IDLE;
			}
			break;
		case State.DISAPPEAR:
			if (stateInfo.IsTag(GameConstants.ANIM_STRING_WINDOW_NOTIFICATION_INVISIBLE))
			{
				myState = State.INVISIBLE;
			}
			break;
		case State.INVISIBLE:
			Destroy(gameObject);
			break;
		case State.IDLE:
            // currentSelection must be a valid product index for the description and purchase
            // queries below; until the list exists (store unavailable) they are skipped.
            for (int i = 0; i < shopItemsList.Count; i++)
            {
                MenuShopListItem msi = shopItemsList[i];
                if (msi.GetStatus())
                {
                    msi.Highlight();
                    if (currentSelection != msi.Index)
                    {
                        shopItemsList[currentSelection].Darken();
                        currentSelection = msi.Index;
                    }
                    break;
                }
            }
            // The description follows currentSelection, and the buy button is shown only while the
            // selected product is purchaseable.
            if (listPrepared)
                textItemDescription.text = Purchaser.GetDescription(currentSelection);
            if (listPrepared && Purchaser.GetIsPurchaseable(currentSelection))
            {
                buttonBuyWithCoin.SetActive(true);
            }
            else
            {
                buttonBuyWithCoin.SetActive(false);
            }
			if (buttonBuyWithCoin.GetStatus()) 
			{
                Debug.Log("currentSelection" + currentSelection);
                Debug.Log(Purchaser.GetProductID(currentSelection));
            }
            else if (buttonRestorePurchases.GetStatus())
            {

            }
            else if (buttonBack.GetStatus())
			{
				Value = Message.CLOSE;
			}
			
			break;
		}
	}
}
