/*
 * Runs the ride tutorial as a two-phase state machine driven by Update, using the inherited
 * myState, messageLevel and waitTimer. In platform mode, the first two messages show when the
 * player is within 10 units of the ride. In ride mode, messageLevel 2 to 6 selects messages 3 to 7
 * with time stopped. Message 7 then sets greetBeaks and resets messageLevel, and control messages
 * 8 to 10 follow. Closing message 10 restores the buttons, sky obstacles and ride flag, and
 * records completion. Each closed window returns to IDLE and adds one to messageLevel.
 */
using UnityEngine;

public class GameAssistantPlayerRide : GameAssistant {

    #region Inspector Variables
    public PlayerRide playerRide;
    /// <summary>
    /// Hidden by every ride-mode message and shown again only when message 10 closes.
    /// </summary>
    public GameObject skyObstacles;
	#endregion

    /// <summary>
    /// Instantiated only for message 8 and destroyed when that window closes.
    /// </summary>
    public GameObject prefabRideOverlay;
    public UIWindowCanvas uiWindowCanvas;

    // Misc
    private Transform playerTransform;
	private Transform playerRideTransform;
	private GameObject	rideOverlay;
	
    // Dialog
    private bool greetBeaks;
    /// <summary>
    /// Set once message 10 closes; after that IDLE shows nothing more while assistNeeded holds.
    /// </summary>
    private bool teachControls;
    /// <summary>
    /// Gates the whole Update; false means the tutorial is done unless AssistReminder turns it back
    /// on.
    /// </summary>
    private bool assistNeeded;
    private UIButton buttonSpitoon;
    private UIButton buttonEject;

    /// <summary>
    /// Kept across frames because WAIT_FOR_WINDOW decides what closing means by which message was
    /// shown, not by messageLevel.
    /// </summary>
    StringTable.STRING_ID currentDialogIndex;
    Sprite avatarToUse;
	
	// Use this for initialization
	void Start () {
        playerTransform = playerCharacter.transform;
		playerRideTransform = playerRide.transform;

		GameObject newObject;
        // GameObject.Find returns the first active object with this exact name, so both buttons
        // must be active in the scene when Start runs.
        newObject = GameObject.Find("button_spitoon");
        buttonSpitoon = newObject.GetComponent<UIButton>();
        newObject = GameObject.Find("button_eject");
        buttonEject = newObject.GetComponent<UIButton>();

		messageLevel = 0;
        // Enables the AssistReminder check in Update once the tutorial is not needed.
        AssistantAsk = true;

        // With no save data the tutorial always runs, and completing it records nothing.
        if (GameManager.myGameSaveData != null)
            assistNeeded = !GameManager.myGameSaveData.IsRideTutorialCompleted();
        else
            assistNeeded = true;
	}
	
	// Update is called once per frame
	void Update () {
        // Polled every frame while AssistantAsk is true, so assistance can switch back on after
        // completion.
        if (!assistNeeded && AssistantAsk) {
            assistNeeded = AssistReminder();
        }
        if (!assistNeeded)
            return;

        switch (myState) {
        case State.IDLE:
			if (!greetBeaks) {
				// Switch to track playerRide distance from player
				if (GameManager.myInputMode == GameManager.InputMode.MODE_PLATFORMS) {	// Tracking distance
					// if close to playerRide
					if (Vector3.Distance(playerTransform.position, playerRideTransform.position) <= 10f &&
						messageLevel <= 1) {
						// if first time, then explain how to use playerRide
						if (messageLevel == 0) {
							currentDialogIndex = StringTable.STRING_ID.TXT_ASSISTANT_PLAYERRIDE_1;
						} else if (messageLevel == 1) {
							// If it was the second time, then show message 2.
							currentDialogIndex = StringTable.STRING_ID.TXT_ASSISTANT_PLAYERRIDE_2;
						}
						ShowAssistant(AvatarList[(int)AvatarIndex.PARU],
							currentDialogIndex,
							WindowGameAssistant.RequiredInput.TAP,
                            WindowGameAssistant.TimeDistortion.SLOW,
							true,
							true,
							WindowGameAssistant.Position.BOTTOM,
							null,
							5f);
						myState = State.WAIT_FOR_WINDOW;
					}
				} else if (GameManager.myInputMode == GameManager.InputMode.MODE_RIDE) {	// Tracking when to explain beak eating
					// Set on every IDLE frame in ride mode and cleared only after message 10
					// closes.
					PlayerRide.tutorialActive = true;

					// Trace: two proximity closes leave messageLevel at 2, so the first ride
					// message is message 3; the fifth close, of message 7, brings it to 7 just
					// before it is reset to 0.
					if (messageLevel == 2) {
						// Monkey and Beaky tutorial
						currentDialogIndex = StringTable.STRING_ID.TXT_ASSISTANT_PLAYERRIDE_3;
						avatarToUse = AvatarList[(int)AvatarIndex.PARU];
					} else if (messageLevel == 3) {
						currentDialogIndex = StringTable.STRING_ID.TXT_ASSISTANT_PLAYERRIDE_4;
						avatarToUse = AvatarList[(int)AvatarIndex.BEAKS];
					} else if (messageLevel == 4) {
						currentDialogIndex = StringTable.STRING_ID.TXT_ASSISTANT_PLAYERRIDE_5;
						avatarToUse = AvatarList[(int)AvatarIndex.BEAKS];
					} else if (messageLevel == 5) {
						currentDialogIndex = StringTable.STRING_ID.TXT_ASSISTANT_PLAYERRIDE_6;
						avatarToUse = AvatarList[(int)AvatarIndex.PARU];
					} else if (messageLevel == 6) {
						currentDialogIndex = StringTable.STRING_ID.TXT_ASSISTANT_PLAYERRIDE_7;
						avatarToUse = AvatarList[(int)AvatarIndex.BEAKS];
					}
				
					skyObstacles.SetActive(false);
                    ShowAssistant(avatarToUse,
						currentDialogIndex,
						WindowGameAssistant.RequiredInput.TAP,
                        WindowGameAssistant.TimeDistortion.STOP,
						true,
						true,
						WindowGameAssistant.Position.TOP,
						null,
						5f);
					myState = State.WAIT_FOR_WINDOW;
                    // Disabled after ShowAssistant so the player cannot use these buttons while a
                    // ride message is open.
                    buttonSpitoon.Disable();
                    buttonEject.Disable();
				}
			} else if (!teachControls) {
                // waitTimer is set only when message 7 closes, so the 2 second pause delays
                // message 8 alone; messages 9 and 10 follow as soon as the previous window closes.
                if ((GameManager.GameTimer - waitTimer) >= 2.0f) {
                    if (messageLevel == 0) {
                        // How to control the beak guy tutorial
                        currentDialogIndex = StringTable.STRING_ID.TXT_ASSISTANT_PLAYERRIDE_8;
                        rideOverlay = uiWindowCanvas.AddUIElement(prefabRideOverlay, UIWindowCanvas.CanvasLayer.LAYER_WINDOW);
                    }
                    else if (messageLevel == 1)
                        currentDialogIndex = StringTable.STRING_ID.TXT_ASSISTANT_PLAYERRIDE_9;
                    else if (messageLevel == 2)
                        currentDialogIndex = StringTable.STRING_ID.TXT_ASSISTANT_PLAYERRIDE_10;

                    buttonSpitoon.Disable();
                    buttonEject.Disable();
                    ShowAssistant(AvatarList[(int)AvatarIndex.PARU],
                            currentDialogIndex,
                            WindowGameAssistant.RequiredInput.TAP,
                            WindowGameAssistant.TimeDistortion.STOP,
                            true,
                            true,
                            WindowGameAssistant.Position.TOP,
                            null,
                            5f);
                    myState = State.WAIT_FOR_WINDOW;
                }
			}
            break;
        case State.WAIT_FOR_WINDOW:
            // Wait for the window to finish completion (if any)
            if (CheckAssistantClosed()) {
                // Close window
                HideAssistant(true);
                myState = State.IDLE;
                messageLevel++;
				// messageLevel has already been incremented here, so resetting it to 0 makes the
				// controls phase start at message 8.
				if (currentDialogIndex == StringTable.STRING_ID.TXT_ASSISTANT_PLAYERRIDE_7) {
					greetBeaks = true;
					messageLevel = 0;
                    buttonSpitoon.Enable();
                    buttonEject.Enable();

                    waitTimer = GameManager.GameTimer;
                }
                else if (currentDialogIndex == StringTable.STRING_ID.TXT_ASSISTANT_PLAYERRIDE_8) {
					// The overlay lives exactly as long as the message 8 window.
					Destroy(rideOverlay);
				}
                else if (currentDialogIndex == StringTable.STRING_ID.TXT_ASSISTANT_PLAYERRIDE_10) {
                    messageLevel = 0;
                    teachControls = true;
                    buttonSpitoon.Enable();
                    buttonEject.Enable();
                    // Undoes the tutorial setup from the ride branch in one step; any later
                    // ride-mode frame still needs greetBeaks false to set the flag again.
                    PlayerRide.tutorialActive = false;
                    skyObstacles.SetActive(true);
					// Matches Start: with no save data, completion is not stored, and the next run
					// starts the tutorial again.
					if (GameManager.myGameSaveData != null)
						GameManager.myGameSaveData.SetRideTutorialCompleted();
                }
            }
            break;
        }
    }
}
