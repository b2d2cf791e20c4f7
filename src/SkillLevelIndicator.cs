/*
 * Shows one skill level's lock state. Start caches from SkillTable the player level that this
 * skill level needs. Update then shows the locked image below that level, and the on image once
 * the player's current skill level reaches skillLevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillLevelIndicator : MonoBehaviour 
{
	public Image renderLocked;
	public Image renderOn;
	
	public ParticleSystem myParticleSystem;

	public SkillTable.SKILL_ID skillId;
	public int skillLevel;
	
	private int requiredLevel;
	
	// Use this for initialization
	void Start () 
	{
		if(!SkillTable.initialized)
			SkillTable.Initialize();
		
		// skillLevel is 1-based here, because GetReqLevel reads myStats[level-1].
		requiredLevel = SkillTable.GetReqLevel(skillId, skillLevel);

		SpriteRenderer sr = this.GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(GameManager.Level < requiredLevel)
		{
			renderOn.enabled = false;
			renderLocked.enabled = true;
		}
		else
		{
			// At or above the required level but below skillLevel, neither image changes.
			if(PlayerCharacter.GetCurrentSkillLevel(skillId) >= skillLevel)
			{
				renderLocked.enabled = false;
				renderOn.enabled = true;
			}
		}
	}

	public void Activate()
	{
		myParticleSystem.Play();
	}
}
