using UnityEngine;

/// <summary>
/// Game assistant for the Pincer Boss Fight.
/// </summary>
public class GameAssistantPincer : GameAssistant {
    /// Pincer boss object.
    public BossPincer boss;
    public PlayerRide playerRide;

    // Stop watch to keep track of fighting time.
    private float fightTimer;
    private bool remindWeakSpot; // flag to say if the player should be reminded to use the weak spot attack
    private int weakspotMessageIndex;

    // Use this for initialization
    void Start () {
        fightTimer = 0.0f;
        remindWeakSpot = false;
        weakspotMessageIndex = 0;

        // Run a timer to keep track of boss health level.
        InvokeRepeating("TestRemindWeakSpot", 0f, 60f); // once every 60 seconds
	}

    /// <summary>
    /// Test if the monkey should be reminded to use the weakspot ability. This test will run every 60 seconds.
    /// </summary>
    private void TestRemindWeakSpot() {
        if (GameManager.Paused)
            return;

        // The reminder is only armed while the fight runs and no reminder is already pending, so a
        // pending one is never re-armed mid-sequence.
        if (GameManager.myState == GameManager.State.NORMAL && !remindWeakSpot) {
            // With 100% excluded, a boss that has taken no damage never triggers the reminder; a
            // percentage scale of 0 to 100 is assumed.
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
			
			// Two-state loop: IDLE shows a window once remindWeakSpot is set, WAIT_FOR_WINDOW
			// waits for it to close before the next message can be shown.
			switch(myState)
			{
			case State.IDLE:
                if (remindWeakSpot) {
                    if (weakspotMessageIndex == 0)
					    ShowAssistant(AvatarList[(int)AvatarIndex.PARU], StringTable.STRING_ID.TXT_ASSISTANT_PINCER_WEAKSPOT_1, WindowGameAssistant.RequiredInput.TIMER,
                            WindowGameAssistant.TimeDistortion.NONE, true, true, WindowGameAssistant.Position.TOP, null, 5f);
                    else
                        ShowAssistant(AvatarList[(int)AvatarIndex.PARU], StringTable.STRING_ID.TXT_ASSISTANT_PINCER_WEAKSPOT_2, WindowGameAssistant.RequiredInput.TIMER,
                            WindowGameAssistant.TimeDistortion.NONE, true, true, WindowGameAssistant.Position.TOP, null, 5f);
                    // Switching state at once keeps the window from being shown again on the next
                    // frame.
                    myState = State.WAIT_FOR_WINDOW;
                }
				break;
			case State.WAIT_FOR_WINDOW:
                // The first close moves to the second message; the second close clears the flag,
                // so each armed reminder shows the two messages once.
                if (remindWeakSpot && CheckAssistantClosed()) {
					HideAssistant(true);
                    // After message 2 the index stays at 1, so a later re-arm from
                    // TestRemindWeakSpot shows only message 2.
                    if (weakspotMessageIndex == 0)
                        weakspotMessageIndex = 1;
                    else if (weakspotMessageIndex == 1)
                        remindWeakSpot = false;
					myState = State.IDLE;
				}       
				break;
			}
		}
	}
}
