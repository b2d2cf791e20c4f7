using UnityEngine;

/// <summary>
/// Game assistant for the Razor Wings Boss Fight.
/// </summary>
public class GameAssistantRazorWings : GameAssistant {
    /// Razor Wings boss object.
    public BossBird boss;

    // Stop watch to keep track of fighting time.
    private float fightTimer;
    /// <summary>
    /// Razor Wings variant: three timed reminders built from consecutive string ids, plus a
    /// melee-range prompt that waits for the dash button.
    /// </summary>
    private bool remindWeakSpot; // flag to say if the player should be reminded to use the weak spot attack
    private int weakspotMessageIndex;
    private ButtonPowerUp buttonPowerDash;
	
    // Use this for initialization
    void Start () {
        fightTimer = 0f;
        remindWeakSpot = false;
        weakspotMessageIndex = 0;
        GameObject powerDash = GameObject.Find("button_dash");
        buttonPowerDash = powerDash.GetComponent<ButtonPowerUp>();

        // Run a timer to keep track of boss health level.
        InvokeRepeating("TestRemindWeakSpot", 0f, 60f); // once every 60 seconds
	}

    /// <summary>
    /// Test if the monkey should be reminded to use the weakspot ability. This test will run every 60 seconds.
    /// </summary>
    private void TestRemindWeakSpot() {
        if (GameManager.Paused)
            return;

        if (GameManager.myState == GameManager.State.NORMAL && !remindWeakSpot) {
            // With 100% excluded, a boss that has taken no damage never triggers the reminder.
            float bossHPPercent = boss.GetHPPrecent();
            // if between 85% and 100% HP, remind once
            if (bossHPPercent >= 85f && bossHPPercent < 100f)
                remindWeakSpot = true;
        }
    }
	
	// Update is called once per frame
	void Update () {
        // Pause if game state is paused.
        if (GameManager.Paused)
			return;
		
        if (GameManager.myState == GameManager.State.NORMAL) {
            // Advance the fight timer each frame
            fightTimer += Time.deltaTime;
			
			switch(myState)
			{
			case State.IDLE:
                if (remindWeakSpot) {
                    if (weakspotMessageIndex < 3) {
                        isActive = true;
                        // The id is built by adding the index to TXT_ASSISTANT_RAZOR_WINGS_1, so
                        // messages 1 to 3 must be consecutive in STRING_ID; index 2 gives message
                        // 3.
                        ShowAssistant(AvatarList[(int)AvatarIndex.PARU], StringTable.STRING_ID.TXT_ASSISTANT_RAZOR_WINGS_1 + weakspotMessageIndex, 
                            WindowGameAssistant.RequiredInput.TIMER, WindowGameAssistant.TimeDistortion.NONE, true, true, WindowGameAssistant.Position.TOP, null, 5f);
                    }
                    // If the boss is in melee within 2 units, this second ShowAssistant comes
                    // after the timed one in the same frame and requires pressing the dash button.
                    if (boss.myState == BossBird.State.ATTACK_MELEE) {
                        if (Vector2.Distance(boss.transform.position, playerCharacter.transform.position) <= 2.0f) {
                            isActive = true;
                            ShowAssistant(AvatarList[(int)AvatarIndex.PARU], StringTable.STRING_ID.TXT_ASSISTANT_RAZOR_WINGS_4,
                                WindowGameAssistant.RequiredInput.EXTERNAL_BUTTON, WindowGameAssistant.TimeDistortion.STOP, true, true, WindowGameAssistant.Position.TOP, buttonPowerDash, 5f);
                        }
                    }
                    // Set whenever remindWeakSpot is true, even if nothing was shown in this pass.
                    myState = State.WAIT_FOR_WINDOW;
                }
				break;
			case State.WAIT_FOR_WINDOW:
                if (remindWeakSpot && CheckAssistantClosed()) {
					HideAssistant(true);
                    // Every close counts as one reminder, including the melee prompt; after three
                    // the reminders stop until re-armed, and then the index stays at 3 or higher
                    // so only the melee prompt can show, once per re-arming.
                    weakspotMessageIndex++;
                    if (weakspotMessageIndex >= 3)
                        remindWeakSpot = false;
                    isActive = false;
					myState = State.IDLE;
				}       
				break;
			}
		}
	}
}
