/*
 * Shows one skill row and treats its Index as the SkillTable skill id. It displays the name, the
 * icon, the cost of the next level and the current level, and refreshes the cost and level every
 * frame from PlayerCharacter. It also spawns one level indicator object per possible level, which
 * MenuUpgrade lights through UpgradeSkill.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MenuUpgradeListItem : UIWindowListItem
{
    public Text textName;
	public Text textCost;
	public Text textCurrentLevel;
	public Image iconSkill;
	public Transform skillIndicatorPos;
	public GameObject skillIndicatorPrefab;
	public Transform window;

	private List <SkillLevelIndicator> levelIndicator;
	private SkillTable.SKILL_ID skillId;
	private int currentSkillLevel;
	private int maxLevel;

    // Use this for initialization
    void Start()
    {
		SkillTable.Initialize ();
		skillId = (SkillTable.SKILL_ID)Index;
		currentSkillLevel = PlayerCharacter.GetCurrentSkillLevel(skillId);
		maxLevel = SkillTable.GetMaxLevel(skillId);

        textName.text = SkillTable.GetSkillName(skillId);
		levelIndicator = new List<SkillLevelIndicator>();
		ShowCost ();
		ShowLevel ();
		string iconName = SkillTable.GetIconName (skillId);
		iconSkill.sprite = Resources.Load<Sprite>("Skill_Icons/" + iconName);
		for (int i = 0; i < maxLevel; i++)
		{
			// Indicators are spaced 0.55 world units apart to the right of skillIndicatorPos.
			// SetParent keeps the world transform by default, so the scale is reset to 1
			// afterwards. Indicator i gets skillLevel i+1.
			Vector3 pos = new Vector3(skillIndicatorPos.position.x + (0.55f * i), skillIndicatorPos.position.y, skillIndicatorPos.position.z);
			GameObject go = GameObject.Instantiate(skillIndicatorPrefab, pos, Quaternion.identity);
			go.transform.SetParent (window);
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			levelIndicator.Add(go.GetComponent <SkillLevelIndicator>());
			levelIndicator[i].skillId = skillId;
			levelIndicator[i].skillLevel = i + 1;
		}
	}
	
	void ShowLevel ()
	{
		// Level 0 or less reads "Locked"; any other level reads like "LVL3".
		if (currentSkillLevel <= 0)
			textCurrentLevel.text = "Locked";
		else
			textCurrentLevel.text =	"LVL" + currentSkillLevel;
	}
	
	void ShowCost ()
	{
		// At max level there is no next cost, so "N/A" is shown instead of asking SkillTable about
		// level max+1.
		if(currentSkillLevel == maxLevel)
			textCost.text = "N/A";
		else
			textCost.text = SkillTable.GetCost (skillId, currentSkillLevel + 1).ToString ();
	}
    // Update is called once per frame
    void Update()
    {
		currentSkillLevel = PlayerCharacter.GetCurrentSkillLevel (skillId);
		base.Update ();
		ShowCost ();
		ShowLevel ();
    }
	
	void OnDestroy ()
	{
		// The indicators hang under window rather than under this row, so they are destroyed here
		// along with it.
		foreach (SkillLevelIndicator sli in levelIndicator)
		{
			Destroy(sli.gameObject);
		}
	}
	
	/// <summary>
	/// level is the skill level before the upgrade and indexes the zero-based indicator list, so it
	/// must be below maxLevel.
	/// </summary>
	public void UpgradeSkill (int level)
	{
		levelIndicator[level].Activate();
	}
}
