/*
 * Shows the skill upgrade window. Initialize builds one row per SkillTable.SKILL_ID below COUNT,
 * so a row's index doubles as its skill id. The window follows the shared appear, idle and hide
 * cycle in Update. In IDLE the selected skill decides whether the buy button shows; a purchase
 * deducts coins, lights the next level indicator on the row and stores the new level on
 * PlayerCharacter. The stat columns show the current and next level values, and Back posts CLOSE,
 * which the owner reads with GetMessage.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MenuUpgrade : MonoBehaviour
{
	public enum Section
	{
		UPGRADES,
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
	
	public Text textItemDescription;
	public Text textStatDuration;
	public Text textStatStrength;
	public Text textStatEndurance;
	public Text textStatDurationNext;
	public Text textStatStrengthNext;
	public Text textStatEnduranceNext;
	public Text textCoinPurse;
	public Text textGemPurse;
	public Text textPurse;
	public Text textInfo;
	public ScrollRect listScrollRect;
	public UIButton buttonBack;
	public UIButton buttonBuyWithCoin;
	public GameObject upgradeListItemPrefab;
	public GameObject statsContainer;
	
	private Animator myAnimator;
	private float questLogStartX;
	private float questLogStartY;
	private float defaultContainerPos;
	private MenuUpgrade.Message Value = new MenuUpgrade.Message ();
	private MenuUpgrade.State myState = new MenuUpgrade.State ();
	private MenuUpgrade.Section currentSection = new MenuUpgrade.Section ();
	private List <MenuUpgradeListItem> upgradesList;
	/// <summary>
	/// Static row index, shared by all upgrade windows and cast straight to SKILL_ID in IDLE.
	/// </summary>
	public static int currentSelection;
	private bool switchSectionReady = new bool();
	private MenuUpgrade.ListState listState;
	private MenuUpgrade.Section startPage;
	private int startSelection;
	
	public void Appear() 
	{
		myState = State.APPEAR;
		startPage = Section.UPGRADES;
		startSelection = 0;
		myAnimator.SetTrigger(GameConstants.ANIM_STRING_WINDOW_NOTIFICATION_APPEAR);
	}
	
	/// <summary>
	/// The rows are destroyed at once; each row's OnDestroy removes its own level indicators.
	/// </summary>
	public void Disappear() 
	{
		myState = State.DISAPPEAR;
		myAnimator.SetTrigger(GameConstants.ANIM_STRING_WINDOW_NOTIFICATION_DISAPPEAR);
		foreach (MenuUpgradeListItem uqi in upgradesList)
		{
			Destroy(uqi.gameObject);
		}
		
	}
	
	/// <summary>
	/// A match resets Value to NONE, so each CLOSE is reported once.
	/// </summary>
	public bool GetMessage(MenuUpgrade.Message compare) 
	{
		if (compare == Value)
		{
			Value = MenuUpgrade.Message.NONE;
			return true;
		}
		return false;
	}
	
	void Start()
	{
		SkillTable.Initialize();
	}
	
	void SetSection(MenuUpgrade.Section sec) 
	{
		currentSection = sec;
	}
	
	/// <summary>
	/// Must run before the next Update, because it fetches myAnimator and leaves the state
	/// INVISIBLE, which Update answers by destroying the window until Appear is called.
	/// </summary>
	public void Initialize() 
	{
		upgradesList = new List<MenuUpgradeListItem> ();
		currentSection = Section.NONE;
		myState = State.INVISIBLE;
		myAnimator = GetComponent<Animator>();
		currentSelection = 0;
		Value = MenuUpgrade.Message.NONE;
		textItemDescription.text = "";
		switchSectionReady = false;

		// The stats panel stays hidden until the first IDLE frame fills it.
		statsContainer.SetActive (false);
		textItemDescription.text = "";
		
		// Rows are stacked without a gap at y = -(i+1)·height, and the content grows to the last
		// bottom edge, so four 60-unit rows reach -240. The row at position i gets Index i, which
		// it reads as its skill id.
		int upgradeCount = (int)SkillTable.SKILL_ID.COUNT;
		float positionY = 0f;
		for (int i = 0; i < upgradeCount; i++)
		{
			GameObject newUpgradeItem = Instantiate(upgradeListItemPrefab);
			RectTransform newRect = newUpgradeItem.transform.GetComponent<RectTransform>();
			positionY = -((i + 1) * (newRect.rect.height));
			newUpgradeItem.transform.SetParent(listScrollRect.content.transform, false);
			listScrollRect.content.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, -positionY);
			newUpgradeItem.transform.localPosition = new Vector3 (0f, positionY, 0f);
			
			upgradesList.Add(newUpgradeItem.GetComponent<MenuUpgradeListItem>());
			upgradesList[i].Index = i;
			if (i == currentSelection)
			{
				upgradesList[i].Highlight();
			}
			else 
			{
				upgradesList[i].Darken ();
			}
		}
		
		currentSection = Section.UPGRADES;
	}
	
	void Update() 
	{
		AnimatorStateInfo stateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);
		// The purse and info labels and the purse amounts are refreshed every frame, in every
		// state.
		textPurse.text = StringTable.StringById (StringTable.STRING_ID.TXT_PURSE);
		textInfo.text = StringTable.StringById (StringTable.STRING_ID.TXT_INFO);
		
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
			for(int i = 0; i < upgradesList.Count; i++)
			{
				MenuUpgradeListItem uqi = upgradesList[i];
				if(uqi.GetStatus())
				{
					uqi.Highlight();
					if(currentSelection != uqi.Index)
					{
						upgradesList[currentSelection].Darken();
						currentSelection = uqi.Index;
					}
					break;
				}
			}
			// Rows follow the SKILL_ID order, so the selected row's index is the skill id.
			SkillTable.SKILL_ID id = (SkillTable.SKILL_ID)currentSelection;
			int currentLevel;

					currentLevel = PlayerCharacter.GetCurrentSkillLevel (id);
			
			// The max-level test comes first, so the requirement and cost lookups are only asked
			// about a level that exists. The button shows only when the next level's required
			// player level is met and its coin cost is covered.
			if (currentLevel == SkillTable.GetMaxLevel (id))
			{
				buttonBuyWithCoin.SetActive(false);
			}
			else if (GameManager.Level < SkillTable.GetReqLevel (id, currentLevel + 1))
			{
				buttonBuyWithCoin.SetActive(false);
			}
			else if (GameManager.CoinPurse < SkillTable.GetCost(id, currentLevel + 1))
			{
				buttonBuyWithCoin.SetActive(false);
			}
			else 
			{
				buttonBuyWithCoin.SetActive(true);
			}
			// The cost is read for currentLevel + 1 before the level rises. UpgradeSkill gets the
			// old level because indicator n stands for level n+1, so going from level 2 to 3
			// lights indicator 2. The pre-increment stores the new level and lets the stats below
			// show it in the same frame.
			if (buttonBuyWithCoin.GetStatus())
			{
				SoundManager.PlaySfx(SoundManager.SfxIndex.UPGRADE);
				SoundManager.PlaySfx (SoundManager.SfxIndex.CHEER);
				GameManager.SubtractCoinPurse (SkillTable.GetCost(id, currentLevel + 1), true);
				upgradesList[currentSelection].UpgradeSkill(currentLevel);
				
				PlayerCharacter.SetCurrentSkillLevel (id, ++currentLevel);
			}
			else if(buttonBack.GetStatus())
			{
				Value = Message.CLOSE;
			}
			textItemDescription.text = StringTable.Wrap(SkillTable.GetSkillDescription(id), 23);
			statsContainer.SetActive(true);
			// The Next column shows the following level, or repeats the current one at max level:
			// at level 5 of 5, both columns read level 5.
			int levelAddition = 0;
			if(currentLevel < SkillTable.GetMaxLevel(id))
				levelAddition = 1;
			
			textStatDuration.text = SkillTable.GetDuration (id, currentLevel).ToString();
			textStatDurationNext.text = SkillTable.GetDuration (id, currentLevel + levelAddition).ToString();
			textStatEndurance.text = SkillTable.GetEndurance (id, currentLevel).ToString();
			textStatEnduranceNext.text = SkillTable.GetEndurance (id, currentLevel + levelAddition).ToString();
			textStatEndurance.text = SkillTable.GetEndurance (id, currentLevel).ToString();
			textStatEnduranceNext.text = SkillTable.GetEndurance (id, currentLevel + levelAddition).ToString();
			textStatStrength.text = SkillTable.GetStrength (id, currentLevel).ToString ();
			textStatStrengthNext.text = SkillTable.GetStrength (id, currentLevel + levelAddition).ToString();
			
			break;
		}
	}
}
