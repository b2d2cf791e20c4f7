/*
 * Shows the quest log window: quests from QuestManager.QuestListTotal are split into active,
 * locked and completed sections by the player's level and each quest's status, and the chosen
 * section is rebuilt as a column of WindowQuestDescription rows. Initialize must run first, since
 * it creates the lists and fetches the Animator that Appear and Update use. Appear starts the show
 * animation, and Update waits for the animator's idle tag before it builds the start section. In
 * IDLE, Update turns button presses into section switches or into a CLOSE message that the owner
 * polls through GetMessage. Disappear plays the hide animation, and once the animator reports the
 * invisible tag the window destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MenuQuestLog : MonoBehaviour 
{
	/// <summary>
	/// Chooses the filter ChangeSection applies; NONE matches no case there, so the previous
	/// questList is kept as it is.
	/// </summary>
	public enum Section
	{
		ACTIVE,
		LOCKED,
		COMPLETED,
		NONE
	}

	public enum State
	{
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

	private enum QuestDescState
	{
		ENTER,
		EXIT,		
	}

	public Text textHeader;
    public Text textSection;
    public Text textPurse;
	public Text textCoinPurse;
	public Text textGemPurse;
    public Text textRewards;
    public Text textRewardCoin;
	public Text textRewardExp;
	public Text textRewardGem;
    public Text textListIsEmpty;
    public GameObject questLogPrefab;
	public UIButton buttonBack;
	public UIButton buttonActive;
	public UIButton buttonLocked;
	public UIButton buttonCompleted;
    public GameObject questsContainer;
    public GameObject rewardsContainer;
    public GameObject listIsEmptyContainer;
    public ScrollRect listScrollRect;
	
	private Animator myAnimator;
	private float questLogStartX;
	private float questLogStartY;
    private float defaultContainerPos;
    private float increment;
	private MenuQuestLog.Message Value = new MenuQuestLog.Message ();
	private MenuQuestLog.State myState = new MenuQuestLog.State ();
	private MenuQuestLog.Section currentSection = new MenuQuestLog.Section ();
	private List <Quest> questList;
	private List <WindowQuestDescription> questDescriptions;
	/// <summary>
	/// Static, so the selected row index is shared by every quest log instance; it indexes both
	/// questList and questDescriptions.
	/// </summary>
	public static int currentSelection;
	/// <summary>
	/// Raised when a section switch may rebuild the list, and lowered again once ChangeSection has
	/// run in SWITCH_SECTION.
	/// </summary>
	private bool switchSectionReady = new bool();
	private MenuQuestLog.QuestDescState questDescriptionState;
    private MenuQuestLog.Section startPage;
    private int startSelection;

    /// <summary>
    /// Keeps the page and the QuestID to preselect (-1 for none) until the show animation reaches
    /// its idle tag, when Update passes them to ChangeSection.
    /// </summary>
    public void Appear(MenuQuestLog.Section page = Section.ACTIVE, int selection = -1) 
	{
		myState = State.APPEAR;
		startPage = page;
		startSelection = selection;
		myAnimator.SetTrigger(GameConstants.ANIM_STRING_WINDOW_NOTIFICATION_APPEAR);
	}
	
	/// <summary>
	/// The rows are destroyed at once while the hide animation is still playing; the window itself
	/// goes later, through the DISAPPEAR and INVISIBLE states in Update.
	/// </summary>
	public void Disappear() 
	{
		myState = State.DISAPPEAR;
		myAnimator.SetTrigger(GameConstants.ANIM_STRING_WINDOW_NOTIFICATION_DISAPPEAR);
        foreach (WindowQuestDescription qd in questDescriptions)
        {
            Destroy(qd.gameObject);
        }
	}

    void Start() 
	{

	}
	
	/// <summary>
	/// Returns true once per posted message: a match resets Value to NONE, so after Back sets CLOSE
	/// the first GetMessage(CLOSE) is true and the next one is false. Asking for NONE returns true
	/// whenever nothing is pending.
	/// </summary>
	public bool GetMessage(MenuQuestLog.Message compare) 
	{
		if (compare == Value)
		{
			Value = MenuQuestLog.Message.NONE;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Must run before Appear and before the next Update: it creates the lists and fetches
	/// myAnimator, and it leaves the state INVISIBLE, which Update answers by destroying the window
	/// unless Appear has changed the state first.
	/// </summary>
	public void Initialize() {
		questList = new List<Quest>();
		questDescriptions = new List<WindowQuestDescription> ();
		currentSection = Section.NONE;
		myState = State.INVISIBLE;
		myAnimator = GetComponent<Animator>();
		currentSelection = 0;
		Value = MenuQuestLog.Message.NONE;
		switchSectionReady = false;

		textListIsEmpty.text = StringTable.StringById(StringTable.STRING_ID.TXT_LIST_IS_EMPTY);
		textPurse.text = StringTable.StringById(StringTable.STRING_ID.TXT_PURSE);
		textRewards.text = StringTable.StringById(StringTable.STRING_ID.TXT_REWARDS);
    }

    /// <summary>
    /// Rebuilds the rows for section s. selection is a QuestID to preselect; with -1, or with an ID
    /// that is not in the section, the first row is selected.
    /// </summary>
    void ChangeSection(MenuQuestLog.Section s, int selection = -1)
    {
		currentSelection = 0;
        //Assign quest list
		switch (s) 
		{
		// A quest is active when the player's level reaches its requiredLevel and its status is
		// false; the locked filter tests only the level, and the completed filter tests only the
		// status.
		case Section.ACTIVE:
			questList.Clear ();
			foreach (Quest q in QuestManager.QuestListTotal) 
			{
				if(GameManager.Level >= q.requiredLevel && !q.status)
					questList.Add (q);
			}
			break;
		case Section.LOCKED:
			questList.Clear ();
			foreach (Quest q in QuestManager.QuestListTotal) 
			{
				if(GameManager.Level < q.requiredLevel)
					questList.Add (q);
			}
			break;
		case Section.COMPLETED:
			questList.Clear ();
			foreach (Quest q in QuestManager.QuestListTotal) 
			{
				if(q.status)
				questList.Add (q);
			}
            break;
		}

		//Initialize display
		if (questList.Count == 0) 
		{
            // With no quests, scale 0 hides the rewards panel and scale 1 shows the empty-list
            // message; the else branch swaps the two.
            rewardsContainer.transform.localScale = new Vector3(0, 0, 0);
            listIsEmptyContainer.transform.localScale = new Vector3(1, 1, 1);
		}
		else 
		{
            rewardsContainer.transform.localScale = new Vector3(1, 1, 1);
            listIsEmptyContainer.transform.localScale = new Vector3(0, 0, 0);

        }
		float positionY = 0f;
		// Rows of the previous section are destroyed before the new ones are made, so
		// questDescriptions holds just this section's rows.
		foreach(WindowQuestDescription qd in questDescriptions)
		{
			Destroy(qd.gameObject);
		}
	    questDescriptions.Clear();
	    int index = 0;
		int row = 0;
	    // Turns the QuestID into a row position: for quests with IDs 5, 9 and 12 and selection 9,
	    // currentSelection becomes 1.
	    foreach (Quest q in questList)
	    {
		    if ((int)q.QuestID == selection && selection != -1)
		    {
			    currentSelection = index;
			    break;
		    }
		    index++;
	    }
		float contentHeight = 0f;
		int counter = 0;
		// Create quest descriptions
		foreach(Quest q in questList)
		{
			// Row n (counting from 0) sits at y = -(n+1)·(height+15); with a 100-unit prefab the
			// rows land at -115, -230 and -345, and the content is then sized to 345.
			GameObject newQuestDescription = Instantiate (questLogPrefab);
			RectTransform newRect = newQuestDescription.transform.GetComponent<RectTransform> ();
			if(counter == 0)
				increment = newRect.rect.height;
			contentHeight = -((counter + 1)*(newRect.rect.height + 15f));
			counter++;
			newQuestDescription.transform.SetParent (listScrollRect.content.transform, false);
			newQuestDescription.transform.localPosition = new Vector3 (0f, contentHeight, 0f);
			WindowQuestDescription wqd = newQuestDescription.GetComponent<WindowQuestDescription> ();
			wqd.textQuestDescription.text = StringTable.StringById(q.missionDesc, 23);
			wqd.textLevelRequirement.text = "LEVEL" + q.requiredLevel;
			// Index equals the row's position in both questList and questDescriptions, which
			// Update relies on when it indexes them with currentSelection.
			wqd.Index = row;
			if (s == Section.ACTIVE)
				wqd.SetIndicatorIcon (WindowQuestDescription.Type.ACTIVE);
			else if (s == Section.LOCKED)
				wqd.SetIndicatorIcon (WindowQuestDescription.Type.LOCKED);
			else if (s == Section.COMPLETED)
				wqd.SetIndicatorIcon (WindowQuestDescription.Type.COMPLETED);
			questDescriptions.Add(wqd);
            if (row == currentSelection)
            {
                wqd.Highlight();
            }
            else
            {
                wqd.Darken();
            }
			positionY -= 2.3f;
			row++;
		}
		// contentHeight holds the last row's negative offset, so its negation is the scroll
		// content height; for an empty section it stays 0.
		listScrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -contentHeight);
    }

    /// <summary>
    /// Slides questsContainer to y = -20, moving 20% of the remaining distance each frame, then
    /// snaps it there and sets switchSectionReady. From 100 units away, the 0.05 stop distance is
    /// reached after 35 frames.
    /// </summary>
    protected IEnumerator QuestDescriptionContainerExit()
    {
		questDescriptionState = QuestDescState.EXIT;
		defaultContainerPos = questsContainer.transform.localPosition.y;
        Vector3 newPos = new Vector3(
            questsContainer.transform.localPosition.x,
            -20.0f,
            0);

        while (true)
        {
            // Leaves the loop early once QuestDescriptionContainerEnter has changed
            // questDescriptionState; the snap and flag after the loop still run.
            if (questDescriptionState != QuestDescState.EXIT)
            {
                break;
            }

            questsContainer.transform.localPosition = Vector3.Lerp(questsContainer.transform.localPosition, newPos, 0.2f);
            yield return 0;
            if (Vector3.Distance(questsContainer.transform.localPosition, newPos) <= 0.05f)
                break;
        }
        questsContainer.transform.localPosition = newPos;
		switchSectionReady = true;
    }

    /// <summary>
    /// Starts questsContainer at y = -20 and eases it the same way to x -382.7504 and y = increment
    /// × currentSelection, e.g. 100 × 2 = 200. switchSectionReady is cleared before the slide
    /// begins.
    /// </summary>
    protected IEnumerator QuestDescriptionContainerEnter()
    {
        questDescriptionState = QuestDescState.ENTER;
        questsContainer.transform.localPosition = new Vector3(
            questsContainer.transform.localPosition.x,
            -20.0f,
            0);
        Vector3 newPos = Vector3.zero;
        newPos.x = -382.7504f;
        newPos.y += increment * (currentSelection);
		switchSectionReady = false;
        while (true)
        {
            if (questDescriptionState != QuestDescState.ENTER)
            {
                break;
            }

            questsContainer.transform.localPosition = Vector3.Lerp(questsContainer.transform.localPosition, newPos, 0.2f);
            yield return 0;
            if (Vector3.Distance(questsContainer.transform.localPosition, newPos) <= 0.05f)
                break;
        }
        questsContainer.transform.localPosition = newPos;
		listScrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -newPos.y);
	}

    void Update() 
	{
		AnimatorStateInfo stateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);
        // The reward labels follow questList[currentSelection]; for an empty section they keep
        // their last values while the rewards panel is scaled to zero.
        if (questList.Count > 0)
        {
            textRewardCoin.text = questList[currentSelection].rewardCoins.ToString();
            textRewardExp.text = questList[currentSelection].rewardExp.ToString();
            textRewardGem.text = questList[currentSelection].rewardGems.ToString();
        }

		textCoinPurse.text = GameManager.CoinPurse.ToString();
		textGemPurse.text = GameManager.GemPurse.ToString();
		
		switch (myState) 
		{
		case State.SWITCH_SECTION:
			// The IDLE branch raises switchSectionReady together with this state, so the rebuild
			// happens on the next frame with selection -1, which puts the selection back on the
			// first row.
			if (switchSectionReady)
			{
				ChangeSection(currentSection);
				switchSectionReady = false;
                myState = State.IDLE;
            }
            break;
		case State.APPEAR:
			// The rows are built only once the animator's current state carries the idle tag.
			// currentSection is recorded afterwards so that IDLE can tell which section button
			// would change nothing.
			if (stateInfo.IsTag(GameConstants.ANIM_STRING_WINDOW_NOTIFICATION_IDLE))
			{
				ChangeSection(startPage, startSelection);
				currentSection = startPage;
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
			// Reached one frame after the hide animation's invisible tag, or at once if Update
			// runs before Appear.
			Destroy(gameObject);
			break;
		case State.IDLE:
			// Only one button is handled per frame, in the order Active, Locked, Completed, Back.
			// A button for the section already shown fails its test, and the later buttons are
			// still checked.
			if(buttonActive.GetStatus () && currentSection != Section.ACTIVE)
			{
				switchSectionReady = true;
				currentSection = Section.ACTIVE;
				myState = State.SWITCH_SECTION;
			}
			else if(buttonLocked.GetStatus () && currentSection != Section.LOCKED)
			{
				switchSectionReady = true;
				currentSection = Section.LOCKED;
				myState = State.SWITCH_SECTION;
			}
			else if (buttonCompleted.GetStatus () && currentSection != Section.COMPLETED)
			{
				switchSectionReady = true;
				currentSection = Section.COMPLETED;
				myState = State.SWITCH_SECTION;
			} 
			else if(buttonBack.GetStatus ()){
				Value = Message.CLOSE;
			}
			switch(currentSection)
			{
				case Section.ACTIVE:
					textSection.text = StringTable.StringById(StringTable.STRING_ID.TXT_ACTIVE);
					break;
				case Section.LOCKED:
					textSection.text = StringTable.StringById(StringTable.STRING_ID.TXT_LOCKED);
					break;
				case Section.COMPLETED:
					textSection.text = StringTable.StringById(StringTable.STRING_ID.TXT_COMPLETED);
					break;
			}
			// The first row that reports status is highlighted, and the old selection is darkened
			// through questDescriptions[currentSelection]; this works because each row's Index is
			// its list position.
			for(int i = 0; i < questDescriptions.Count; i++)
			{
				WindowQuestDescription qd = questDescriptions[i];
				if(qd.GetStatus())
				{
                    qd.Highlight();
                    if (currentSelection != qd.Index)
                    {
                        questDescriptions[currentSelection].Darken();
                        currentSelection = qd.Index;
                    }
					break;
				}
			}
            break;
        }
    }
}
