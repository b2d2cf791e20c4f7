/*
 * Lists one quest entry, with an indicator that shows a lock or a check.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowQuestDescription : UIWindowListItem
{
	public	enum	Type
	{
		ACTIVE,
		LOCKED,
		COMPLETED
	}
	
	public	Text	textQuestDescription;
	public	Text	textLevelRequirement;
	public	Image	indicatorIcon;
	public	Image	indicatorBackground;
	public	Sprite	iconLock;
	public	Sprite	iconCheck;

	/// <summary>
	/// COMPLETED shows the check and LOCKED shows the lock. ACTIVE hides both the icon and its
	/// background.
	/// </summary>
	public void SetIndicatorIcon(Type t)
	{
		if(t == Type.COMPLETED)
		{
			indicatorBackground.enabled = true;
			indicatorIcon.enabled		= true;
			indicatorIcon.sprite 		= iconCheck;
		}
		else if(t == Type.LOCKED)
		{
			indicatorBackground.enabled = true;
			indicatorIcon.enabled		= true;
			indicatorIcon.sprite 		= iconLock;
		}
		else
		{
			indicatorBackground.enabled = false;
			indicatorIcon.enabled		= false;
		}
	}
}
