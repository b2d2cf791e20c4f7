/*
 * Runs an in-game tutorial assistant that opens message windows. Each frame, Update first handles
 * player death. On the title screen it then asks whether the player wants help, and if so runs a
 * scripted sequence for the current level from 1 to 10, plus a separate enough-experience sequence
 * when isEnoughExperience is set. Every sequence is a small state machine over the shared myState,
 * where IDLE opens a window and WAIT_FOR_WINDOW polls it, plus a step counter, messageLevel or
 * messageEnoughExpLevel. The counter advances when a window closes or when a game condition such
 * as trees passed, jumps or coins is met. Windows are opened with ShowAssistant, polled with
 * CheckAssistantClosed and dismissed with HideAssistant, and since myState, showMessage and the
 * tracked window are shared, the flows take turns on a single window.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Unity calls Start once before the first Update, so the Inspector references must be set by then:
/// Start reads playerCharacter.transform, and every flow indexes AvatarList with PARU.
/// </summary>
public class GameAssistant : MonoBehaviour {
	public	GameObject windowPrefab;		// Assign this in editor
	public	GameManager gameManager;		// Assign this in editor
	public	PlayerCharacter playerCharacter;		// Assign this in editor
	public	List<Sprite> AvatarList;		// Assign this in editor

	public	UIWindowCanvas windowCanvas;		// Assign this in editor

	/// <summary>
	/// Parents for the window: ShowAssistant puts BOTTOM windows under markerBottom and TOP ones
	/// under markerTop, with SetParent(…, false) keeping the window's local layout.
	/// </summary>
	public	Transform markerTop;
	public	Transform markerBottom;
	/// <summary>
	/// Levels 6, 7 and 8 call Appear on this just before the step that waits for a power button.
	/// </summary>
	public	UIVirtualButtonSet virtualButtonSet;	// Virtual buttons for Shield, Power Boost, Spit Attack

	/// <summary>
	/// Level 9 disables its buttons during the upgrade step and enables them again when its last
	/// message closes.
	/// </summary>
	public	MenuMain menuMain;
	/// <summary>
	/// Start points this at the assistant's own transform, so the fall check compares the player's
	/// y with this object's y.
	/// </summary>
	private	Transform fallTreshold;			// Set this according to where the player falls.

	/// <summary>
	/// The one window currently tracked. ShowAssistant replaces it and HideAssistant clears it;
	/// while it is null or destroyed, CheckAssistantClosed reports the window as closed.
	/// </summary>
	private	WindowGameAssistant wga;

	protected	float	waitTimer = 0f;
	/// <summary>
	/// Shared by every flow in this class: IDLE lets a flow open a window, WAIT_FOR_WINDOW means
	/// one is open and is being polled each frame.
	/// </summary>
	protected	State	myState;
	public enum State {
		IDLE,
		WAIT_FOR_WINDOW
	}

	public enum AvatarIndex {
		PARU,
		BEAKS
	}

	/// <summary>
	/// True until the player answers no to the reminder; Update only asks while this is true and
	/// AssistantWanted is still false.
	/// </summary>
	protected	bool	AssistantAsk;

	public	bool	isActive	{
		get;
		set;
	}

	/// <summary>
	/// Static, so the answer is shared by all instances and is not reset by Start; the level
	/// walkthroughs run only while it is true.
	/// </summary>
	public static	bool	AssistantWanted	{
		get;
		set;
	}

	/// <summary>
	/// Static trigger for the enough-experience sequence in Update; Start clears it and the
	/// sequence clears it again once it finishes.
	/// </summary>
	public static	bool isEnoughExperience {
		get;
		set;
	}

	/// <summary>
	/// Found by GameObject name in Start, the first three as ButtonPowerUp. Walkthrough steps
	/// disable the ones that must not be pressed while a lesson waits for another.
	/// </summary>
	private	UIButton	buttonShield;
	private	UIButton	buttonPowerDash;
	private	UIButton	buttonSpitoon;
	private	UIButton	buttonPause;
	private	UIButton	buttonUpgrade;

	/// <summary>
	/// Set when the current level's last message closes; after that Update runs no more walkthrough
	/// steps on this instance.
	/// </summary>
	private	bool	walkthroughComplete;

	// Enough experience messages 
	private	int		messageEnoughExpLevel;

	// For tutorial messages only
	protected	int		messageLevel;
	/// <summary>
	/// Set when a step's condition is met and cleared when its window closes; in IDLE a flow opens
	/// the window for the current step only while this is set.
	/// </summary>
	private		bool	showMessage;

	// For sprite fading only
	private	SpriteRenderer	sR;

	// For player died only
	private	int	playerDeathCount;

	// For falling only
	private	int	fallCount;
	/// <summary>
	/// Rearms the fall warning. It is cleared when the player drops below the threshold and set
	/// again once they are back at or above it, so one drop gives at most one warning.
	/// </summary>
	private	bool	checkPlayerElevation;
	private	bool	showFallWarning;
	private	Transform playerTransform;

	// For detecting 3x jump messages
	private	float	jumpWait = 0.25f;
	/// <summary>
	/// In levels 2 and 3 this counts frames in which the player is in JUMP_START; level 5 sets it
	/// to 1 on such a frame instead. It is cleared only when a jump step fires.
	/// </summary>
	private	int		jumpCount = 0;
	/// <summary>
	/// GameTimer at the last JUMP_START frame. Jump steps wait until more than jumpWait (0.25) has
	/// passed since then, so they fire only after the jumping has stopped.
	/// </summary>
	private	float	jumpTimer = 0f;

	// For detecting 3x airlift messages
	private	float	airLiftWait = 1f;
	/// <summary>
	/// Level 3 airlift step: closing message 2 sets this to 1 and stamps airLiftTimer, and message
	/// 3 then needs more than airLiftWait (1) to have passed since the stamp.
	/// </summary>
	private	int		airLift = 0;
	private	float	airLiftTimer = 0f;

	// For detecting 3x glide messages
	private	int		glide = 0;
	/// <summary>
	/// Level 3 glide step: closing message 3 sets glide to 1 and stamps this, and message 4 needs
	/// more than jumpWait after the stamp.
	/// </summary>
	private	float	glideTimer = 0f;

	// Use this for initialization
	void Start () {
		// messageLevel is reset only here, so each level's steps start from 0 only on a fresh
		// instance of this component.
		myState = State.IDLE;
		AssistantAsk = true;
		messageLevel = 0;
		// Cached once; the fall check reads its y every frame.
		playerTransform = playerCharacter.transform;
		fallTreshold = this.transform;
		checkPlayerElevation = true;

		GameObject tmpObj;
		// GameObject.Find only returns active objects, so each named button must exist and be
		// active when Start runs, or the GetComponent call that follows fails.
		tmpObj = GameObject.Find("button_shield");
		buttonShield = tmpObj.GetComponent<ButtonPowerUp>();
		tmpObj = GameObject.Find("button_dash");
		buttonPowerDash = tmpObj.GetComponent<ButtonPowerUp>();
		tmpObj = GameObject.Find("button_spitoon");
		buttonSpitoon = tmpObj.GetComponent<ButtonPowerUp>();
		tmpObj = GameObject.Find("button_pause");
		buttonPause = tmpObj.GetComponent<UIButton>();
		tmpObj = GameObject.Find("button_upgrade");
		buttonUpgrade = tmpObj.GetComponent<UIButton>();

		walkthroughComplete = false;

		// Clears the static flag so that a value left by an earlier instance does not start the
		// experience sequence.
		isEnoughExperience = false;
		messageEnoughExpLevel = 0;
	}

	// Update is called once per frame
	void Update () {
		// The death handler runs first. While it is handling a death or a game over it returns
		// true, and the reminder and walkthrough are skipped for that frame.
		if (!AssistPlayerDied ()) {
			// The reminder keeps running until the player answers: yes sets AssistantWanted, and
			// no clears AssistantAsk.
			if (!AssistantWanted && AssistantAsk) {
				AssistantWanted = AssistReminder();
			}
			// Only run through walkthrough if asked to.
			if (AssistantWanted && !walkthroughComplete) {
				// GameManager.Level selects the script; a level outside 1 to 10 runs none.
				if (GameManager.Level == 1) {
					AssistLevel1 ();
				} else if (GameManager.Level == 2) {
					AssistLevel2 ();
				} else if (GameManager.Level == 3) {
					AssistLevel3 ();
				} else if (GameManager.Level == 4) {
					AssistLevel4 ();
				} else if (GameManager.Level == 5) {
					AssistLevel5 ();
				} else if (GameManager.Level == 6) {
					AssistLevel6 ();
				} else if (GameManager.Level == 7) {
					AssistLevel7 ();
				} else if (GameManager.Level == 8) {
					AssistLevel8 ();
				} else if (GameManager.Level == 9) {
					AssistLevel9 ();
				} else if (GameManager.Level == 10) {
					AssistLevel10 ();
				}
			}
		}
		// Allow this only once in the entire game.
		if (isEnoughExperience) {
			// This call is outside the death check, so it is polled even on frames that the death
			// handler claimed.
			AssistantEnoughExp ();
		}
	}

	/// <summary>
	/// Sets the current window to its DISAPPEAR state and forgets it, then restores the canvas
	/// through GameManager. The restore runs even when no window is tracked.
	/// </summary>
	public void HideAssistant(bool showMenu = false) {
		if (wga) {
			wga.myState = WindowGameAssistant.State.DISAPPEAR;
			// With the reference gone, CheckAssistantClosed reports closed until a new window is
			// shown.
			wga = null;
		}
		gameManager.restoreActiveCanvas ();
	}

	// Restored at HideAssistant or at GameManager.restoreActiveCanvas
	public void ShowAssistant(
		Sprite sprite, 
		StringTable.STRING_ID textId, 
		WindowGameAssistant.RequiredInput ri,
		WindowGameAssistant.TimeDistortion t, 
		bool restoreTimeAtClose = true,
		bool deactivateHUD = true,
		WindowGameAssistant.Position pos = WindowGameAssistant.Position.BOTTOM,
		UIButton buttonRequired = null,
		float duration = 5f)
	{
		// Each call instantiates a new window on the assistant layer and makes it the tracked one.
		// An earlier window is not hidden here, so callers that may still have one open call
		// HideAssistant first.
		GameObject obj = windowCanvas.AddUIElement (windowPrefab, UIWindowCanvas.CanvasLayer.LAYER_ASSISTANT);
		wga = obj.GetComponent<WindowGameAssistant> ();
		wga.SetAvatar (sprite);
		wga.SetText (textId);
		wga.SetRequiredInput (ri);
		// restoreTimeAtClose is also passed to SetListenToPlayer below, so a window that restores
		// time at close also listens to the player, unless the caller overrides it afterwards as
		// AssistReminder does.
		wga.SetTimeDistortion (t, restoreTimeAtClose);
		// Only BOTTOM goes under markerBottom, and every other Position goes under markerTop.
		if (pos == WindowGameAssistant.Position.BOTTOM) {
			wga.transform.SetParent (markerBottom, false);
		} else {
			wga.transform.SetParent (markerTop, false);
		}
		wga.SetListenToPlayer (restoreTimeAtClose);
		wga.SetDuration (duration);
		// Every EXTERNAL_BUTTON step in this class passes the HUD button it waits for; the others
		// pass null and skip this.
		if (buttonRequired) {
			wga.SetRequiredButton (buttonRequired);
		}
		// Either of these two will end up calling the HideAssistant above, and then calling 
		// again to either restoreCanvasHUD() or restoreCanvasWindow
		if (deactivateHUD) {
			// The steps that wait for a HUD button pass deactivateHUD false, so for them the call
			// goes to activateHUDCanvas instead.
			gameManager.activateWindowCanvas (false);
		} else {
			gameManager.activateHUDCanvas (false);
		}
	}

	/// <summary>
	/// Returns true when no window is tracked, whether null or destroyed (Unity's bool conversion
	/// treats both as false), or when the window has posted NEXT. It returns false only while a
	/// window exists without NEXT.
	/// </summary>
	public bool CheckAssistantClosed() {
		bool retVal = true;

		if (wga) {
			if (wga.GetMessage(WindowGameAssistant.Message.NEXT)) {
				retVal = true;
			} else {
				retVal = false;
			}
		}
		return retVal;
	}

	/// <summary>
	/// Warns a falling player from level 3 on, at most twice per instance because fallCount must be
	/// below 2. It returns true on every frame while a warning is pending or shown.
	/// </summary>
	private bool AssistFall() {
		bool retVal = false;

		if (GameManager.Level < 3) {
			return retVal;
		}

		if (GameManager.myState == GameManager.State.NORMAL) {
			// Example: in NORMAL state, with the threshold at y 0, the player at y -3 and
			// fallCount 0, any open window is dropped, myState is reset and the warning is armed.
			// checkPlayerElevation then stays false until y is back to 0 or more.
			if (playerTransform.position.y < fallTreshold.position.y) {
				if (fallCount < 2 && checkPlayerElevation) {
					// Resetting to IDLE lets the switch below open the warning on this same frame.
					HideAssistant (false);
					myState = State.IDLE;
					showFallWarning = true;
					checkPlayerElevation = false;
				}
			} else {
				checkPlayerElevation = true;
			}
			if (showFallWarning) {
				retVal = true;
				switch (myState) {
				case State.IDLE:
					if (GameManager.myState == GameManager.State.NORMAL) {
						HideAssistant (false);
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_AIRLIFT, 
							WindowGameAssistant.RequiredInput.SWIPE_UP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							true, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						// The three power buttons stay disabled until the warning closes.
						buttonShield.Disable ();
						buttonPowerDash.Disable ();
						buttonSpitoon.Disable ();
						myState = State.WAIT_FOR_WINDOW;
					}
					break;

				case State.WAIT_FOR_WINDOW:
					if (CheckAssistantClosed ()) {
						buttonShield.Enable ();
						buttonPowerDash.Enable ();
						buttonSpitoon.Enable ();
						HideAssistant (false);

						myState = State.IDLE;
						// The count only rises when the warning closes, so a warning that is shown
						// but interrupted does not use up one of the two.
						fallCount++;
						showFallWarning = false;
					}
					break;
				}
			}
		}
		return retVal;
	}

	/// <summary>
	/// Asks on the title screen whether the player wants the walkthrough, and returns true only on
	/// the frame the answer is yes.
	/// </summary>
	protected bool AssistReminder() {

		bool retVal = false;
		if (GameManager.myState == GameManager.State.TITLE) {
			// The reminder only runs when no controls-overlay page is set. Game input is blocked
			// every frame while it runs, and either answer turns input back on.
			if (UIControlsOverlay.StartPage == UIControlsOverlay.PageID.NONE) {
				GameManager.listenToInput = false;
				switch (myState) {
				case State.IDLE:

					// Restart the assistant if it has hidden
					if (wga) {
						// A window that went INVISIBLE is cleared so that a fresh one is created
						// below instead of polling one the player cannot see.
						if (wga.myState == WindowGameAssistant.State.INVISIBLE) {
							HideAssistant (false);
						}
					}
					// A reminder opens whenever this flow is in IDLE on the title screen,
					// including after a hidden window has been released above.
					ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
						StringTable.STRING_ID.TXT_ASSISTANT_REMIND, 
						WindowGameAssistant.RequiredInput.INTERNAL_BUTTON, 
						WindowGameAssistant.TimeDistortion.NONE, 
						true, 
						true, 
						WindowGameAssistant.Position.BOTTOM, 
						null, 
						5f);
					// Does not listen to player input at close (yes/no)
					wga.SetListenToPlayer (false);
					myState = State.WAIT_FOR_WINDOW;
					break;

				case State.WAIT_FOR_WINDOW:
					// The answer is read from the window's YES and NO messages, not from
					// CheckAssistantClosed, because this window offers a choice rather than a
					// NEXT.
					if (wga.GetMessage (WindowGameAssistant.Message.YES)) {
						HideAssistant (false);
						myState = State.IDLE;
						retVal = true;
						GameManager.listenToInput = true;
					} else if (wga.GetMessage (WindowGameAssistant.Message.NO)) {
						HideAssistant (false);
						myState = State.IDLE;
						retVal = false;
						GameManager.listenToInput = true;
						// With AssistantAsk cleared, Update does not ask again on this instance.
						AssistantAsk = false;
					}
					break;
				}
			}
		}

		return retVal;
	}

	/// <summary>
	/// Handles death below level 10. It returns true on every frame it is handling one, which makes
	/// Update skip the reminder and walkthrough.
	/// </summary>
	private bool AssistPlayerDied() {
		bool retVal = false;
		if (GameManager.Level >= 10) {
			return retVal;
		}
		// On DIE the walkthrough window is dropped and myState reset, but messageLevel and
		// showMessage keep their values. A step that was waiting therefore reopens from its IDLE
		// branch once its level's conditions allow it again.
		if (playerCharacter.myState == PlayerCharacter.State.DIE) {
			HideAssistant (false);
			myState = State.IDLE;
			// Make sure the platform under player is back to normal, even if dies in level A
			if (sR) {
				sR.color = new Color (1, 1, 1);
			}
			retVal = true;
		} else if (playerCharacter.myState == PlayerCharacter.State.GAMEOVER && playerDeathCount < 2) {
			retVal = true;
			switch (myState) {
			case State.IDLE:
				if (GameManager.myState == GameManager.State.NORMAL) {
					HideAssistant (false);
					ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
						StringTable.STRING_ID.TXT_ASSISTANT_REVIVE, 
						WindowGameAssistant.RequiredInput.TAP, 
						WindowGameAssistant.TimeDistortion.STOP, 
						true, 
						true, 
						WindowGameAssistant.Position.BOTTOM, 
						null, 5f);
					myState = State.WAIT_FOR_WINDOW;
				}
				break;

			case State.WAIT_FOR_WINDOW:
				if (CheckAssistantClosed ()) {
					// Closing the revive window adds one gem and moves the game to
					// CONTINUE_CUTSCENE.
					GameManager.AddGemPurse (1, false);
					HideAssistant (false);
					GameManager.myState = GameManager.State.CONTINUE_CUTSCENE;

					myState = State.IDLE;
					playerDeathCount++;
				}
				break;
			}
		}
		return retVal;
	}

	/// <summary>
	/// Level 1 script of six messages. One tree shows message 1, which stops time and does not
	/// restore it at close. Its close tints the current platform red and shows 2 at once, and
	/// closing 2 unpauses and restores the tint. Two trees show 3; three trees tint the platform
	/// again and show 4, whose close restores it. Eight trees show 5 and ten show 6, whose close
	/// ends the walkthrough.
	/// </summary>
	private void AssistLevel1() {
		if (GameManager.myState == GameManager.State.NORMAL) {
			switch (myState) {
			case State.IDLE:

				// Restart the assistant if it has hidden
				if (wga) {
					// A window that has gone INVISIBLE is released, so the current step can be
					// opened again below.
					if (wga.myState == WindowGameAssistant.State.INVISIBLE) {
						HideAssistant (false);
					}
				}

				if (GameManager.TreesPassed >= 1 && messageLevel == 0) {
					messageLevel = 1;
					showMessage = true;
				}
				if (GameManager.TreesPassed >= 2 && messageLevel == 2) {
					messageLevel = 3;
					showMessage = true;
				}
				if (GameManager.TreesPassed >= 3 && messageLevel == 3) {
					// CurrentPlatform is read when the step fires; sR keeps that renderer so later
					// steps and the death handler can restore its colour.
					sR = playerCharacter.CurrentPlatform.GetComponent<SpriteRenderer>();
					if (sR) {
						sR.color = Color.red;
					}
					messageLevel = 4;
					showMessage = true;
				}
				if (GameManager.TreesPassed >= 8 && messageLevel == 4) {
					messageLevel = 5;
					showMessage = true;
				}
				if (GameManager.TreesPassed >= 10 && messageLevel == 5) {
					messageLevel = 6;
					showMessage = true;
				}

				// Only message 1 passes restoreTimeAtClose false; the rest restore time, and from
				// message 4 on time is slowed instead of stopped.
				if (showMessage) {
					switch (messageLevel) {
					case 1:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D1_1, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							false, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 2:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D1_2, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							true, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 3:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D1_3, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							true, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 4:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D1_4, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.SLOW, 
							true, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 5:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D1_5, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.SLOW, 
							true, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 6:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D1_6, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.SLOW, 
							true, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					}
				}

				break;

			case State.WAIT_FOR_WINDOW:
				if (CheckAssistantClosed ()) {
					HideAssistant (false);

					myState = State.IDLE;
					showMessage = false;

					if (messageLevel == 1) {
						sR = playerCharacter.CurrentPlatform.GetComponent<SpriteRenderer>();
						if (sR) {
							sR.color = Color.red;
						}
						messageLevel = 2;
						showMessage = true;
					} else if (messageLevel == 2) {
						// UnPause runs when message 2 closes, which is the step after the only one
						// opened with restoreTimeAtClose false.
						GameManager.UnPause ();
						if (sR) {
							sR.color = Color.white;
						}
					} else if (messageLevel == 4) {
						if (sR) {
							sR.color = Color.white;
						}
					} else if (messageLevel == 6) {
						walkthroughComplete = true;
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Level 2 script of ten messages. Messages 1 to 5 follow one another as each closes, starting
	/// once three jumps have been seen. After 5 trees the platform turns red and 6 shows, then 7 on
	/// its close. Two more jumps give 8, 4 trees give 9 and three more jumps give 10, whose close
	/// ends the walkthrough. Closing any message from 7 on restores the platform colour.
	/// </summary>
	private void AssistLevel2() {
		if (GameManager.myState == GameManager.State.NORMAL) {
			// This runs on every NORMAL frame whatever myState is. A JUMP_START lasting several
			// frames adds one per frame, and jumps made while a window waits are counted too.
			if (playerCharacter.myState == PlayerCharacter.State.JUMP_START) {
				jumpCount ++;
				jumpTimer = GameManager.GameTimer;
			}
			switch (myState) {
			case State.IDLE:

				// Restart the assistant if it has hidden
				if (wga) {
					if (wga.myState == WindowGameAssistant.State.INVISIBLE) {
						HideAssistant (false);
					}
				}

				// Example: with one JUMP_START frame each at 10.0, 10.3 and 10.5, jumpCount is 3
				// and jumpTimer 10.5, and the step fires on the first frame where GameTimer is
				// past 10.75.
				if ((GameManager.GameTimer - jumpTimer > jumpWait) && messageLevel == 0 && jumpCount >= 3 ) {
					messageLevel = 1;
					showMessage = true;
					jumpCount = 0;
				}
				if (GameManager.TreesPassed >= 5 && messageLevel == 5) {
					sR = playerCharacter.CurrentPlatform.GetComponent<SpriteRenderer>();
					if (sR) {
						sR.color = Color.red;
					}
					messageLevel = 6;
					showMessage = true;
				}
				if ((GameManager.GameTimer - jumpTimer > jumpWait) && messageLevel == 7 && jumpCount >= 2 ) {
					messageLevel = 8;
					showMessage = true;
					jumpCount = 0;
				}
				if (GameManager.TreesPassed >= 4 && messageLevel == 8) {
					messageLevel = 9;
					showMessage = true;
				}
				if ((GameManager.GameTimer - jumpTimer > jumpWait) && messageLevel == 9 && jumpCount >= 3 ) {
					messageLevel = 10;
					showMessage = true;
					jumpCount = 0;
				}

				if (showMessage) {
					switch (messageLevel) {
					case 1:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D2_1, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							false, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 2:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D2_2, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							false, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 3:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D2_3, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							false, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 4:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D2_4, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							false, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 5:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D2_5, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							true, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 6:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D2_6, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							false, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 7:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D2_7, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							true, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 8:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D2_8, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.SLOW, 
							true, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 9:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D2_9, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.SLOW, 
							true, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 10:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D2_10, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.SLOW, 
							true, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					}
				}

				break;

			case State.WAIT_FOR_WINDOW:
				if (CheckAssistantClosed ()) {
					HideAssistant (false);

					myState = State.IDLE;
					showMessage = false;

					// Closing messages 1 to 4 shows the next one at once; after message 5 the step
					// waits for the tree count.
					if (messageLevel >= 1 && messageLevel < 5) {
						messageLevel++;
						showMessage = true;
					} else if (messageLevel == 6) {
						messageLevel = 7;
						showMessage = true;
					} else if (messageLevel >= 7) {
						if (sR) {
							sR.color = Color.white;
						}
						if (messageLevel == 10) {
							walkthroughComplete = true;
						}
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Level 3 script of four messages. Three jumps show 1, and its close shows 2, which asks for
	/// an upward swipe. Closing 2 arms the airlift step, which fires more than one second later
	/// once 4 trees are passed. Closing 3 arms the glide step, which fires more than 0.25 s later,
	/// and closing 4 ends the walkthrough.
	/// </summary>
	private void AssistLevel3() {
		if (GameManager.myState == GameManager.State.NORMAL) {
			if (playerCharacter.myState == PlayerCharacter.State.JUMP_START) {
				jumpCount ++;
				jumpTimer = GameManager.GameTimer;
			}
			switch (myState) {
			case State.IDLE:

				// Restart the assistant if it has hidden
				if (wga) {
					if (wga.myState == WindowGameAssistant.State.INVISIBLE) {
						HideAssistant (false);
					}
				}

				if ((GameManager.GameTimer - jumpTimer > jumpWait) && messageLevel == 0 && jumpCount >= 3 ) {
					messageLevel = 1;
					showMessage = true;
					jumpCount = 0;
				}
				// airLift is the arming flag set at close; clearing it when the step fires stops
				// it firing twice.
				if ((GameManager.GameTimer - airLiftTimer > airLiftWait) && messageLevel == 2 && airLift == 1 && GameManager.TreesPassed >= 4) {
					messageLevel = 3;
					showMessage = true;
					airLift = 0;
				}
				// The glide step reuses jumpWait as its delay.
				if ((GameManager.GameTimer - glideTimer > jumpWait) && messageLevel == 3 && glide == 1) {
					messageLevel = 4;
					showMessage = true;
					glide = 0;
				}
				if (showMessage) {
					switch (messageLevel) {
					case 1:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D3_1, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							false, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 2:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D3_2, 
							WindowGameAssistant.RequiredInput.SWIPE_UP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							true, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 3:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D3_3,
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							true, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 4:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D3_4, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.SLOW, 
							true, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					}
				}
				break;

			case State.WAIT_FOR_WINDOW:
				if (CheckAssistantClosed ()) {
					HideAssistant (false);

					myState = State.IDLE;
					showMessage = false;

					if (messageLevel == 1) {
						messageLevel++;
						showMessage = true;
					} else if (messageLevel == 2) {
						airLiftTimer = GameManager.GameTimer;
						airLift = 1;
					} else if (messageLevel == 3) {
						glideTimer = GameManager.GameTimer;
						glide = 1;
					} else if (messageLevel == 4) {
						walkthroughComplete = true;
					}
				}
				break;
			}
		}
	}
		
	/// <summary>
	/// Level 4 script of five messages. Its triggers are checked before the state switch in an
	/// else-if chain, so at most one fires per frame, and they are checked while a window is open
	/// as well. One tree shows 1, whose close shows 2, a swipe right. Two, five and eight trees
	/// show 3, 4 and 5, and closing 5 ends the walkthrough.
	/// </summary>
	private void AssistLevel4() {
		if (GameManager.myState == GameManager.State.NORMAL) {
			if (GameManager.TreesPassed >= 1 && messageLevel == 0) {
				messageLevel = 1;
				showMessage = true;
			} else if (GameManager.TreesPassed >= 2 && messageLevel == 2) {
				messageLevel = 3;
				showMessage = true;
			} else if (GameManager.TreesPassed >= 5 && messageLevel == 3) {
				messageLevel = 4;
				showMessage = true;
			} else if (GameManager.TreesPassed >= 8 && messageLevel == 4) {
				messageLevel = 5;
				showMessage = true;
			}
			switch (myState) {
			case State.IDLE:

				// Restart the assistant if it has hidden
				if (wga) {
					if (wga.myState == WindowGameAssistant.State.INVISIBLE) {
						HideAssistant (false);
					}
				}

				if (showMessage) {
					switch (messageLevel) {
					case 1:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D4_1, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							false, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 2:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D4_2, 
							WindowGameAssistant.RequiredInput.SWIPE_RIGHT, 
							WindowGameAssistant.TimeDistortion.STOP, 
							true, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 3:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D4_3,
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.SLOW, 
							true, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 4:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D4_4, 
							WindowGameAssistant.RequiredInput.SWIPE_RIGHT, 
							WindowGameAssistant.TimeDistortion.SLOW, 
							true, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 5:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D4_5, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.SLOW, 
							true, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					}
				}

				break;

			case State.WAIT_FOR_WINDOW:
				if (CheckAssistantClosed ()) {
					HideAssistant (false);

					myState = State.IDLE;
					showMessage = false;

					if (messageLevel == 1) {
						messageLevel = 2;
						showMessage = true;
					} else if (messageLevel == 5) {
						walkthroughComplete = true;
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Level 5 script of five messages. A single jump, once 0.25 s have passed, shows 1, whose
	/// close shows 2, a swipe down. One tree then shows 3, whose close shows 4. The next jump shows
	/// 5, another swipe down, and its close ends the walkthrough.
	/// </summary>
	private void AssistLevel5() {
		if (GameManager.myState == GameManager.State.NORMAL) {
			if (playerCharacter.myState == PlayerCharacter.State.JUMP_START) {
				// Any jump sets the count to 1 rather than adding to it, and only a firing jump
				// step clears it. So any jump seen after the previous jump step already satisfies
				// the next one.
				jumpCount = 1;
				jumpTimer	= GameManager.GameTimer;
			}
			if ((GameManager.GameTimer - jumpTimer > jumpWait) && messageLevel == 0 && jumpCount == 1 ) {
				messageLevel = 1;
				showMessage = true;
				jumpCount = 0;
			} else if (GameManager.TreesPassed >= 1 && messageLevel == 2) {
				messageLevel = 3;
				showMessage = true;
			} else if ((GameManager.GameTimer - jumpTimer > jumpWait) && messageLevel == 4 && jumpCount == 1 ) {
				messageLevel = 5;
				showMessage = true;
				jumpCount = 0;
			}
			switch (myState) {
			case State.IDLE:

				// Restart the assistant if it has hidden
				if (wga) {
					if (wga.myState == WindowGameAssistant.State.INVISIBLE) {
						HideAssistant (false);
					}
				}
				if (showMessage) {
					switch (messageLevel) {
					case 1:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D5_1, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							false, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 2:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D5_2, 
							WindowGameAssistant.RequiredInput.SWIPE_DOWN, 
							WindowGameAssistant.TimeDistortion.STOP, 
							true, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 3:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D5_3, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							false, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 4:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D5_4, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							true, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 5:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D5_5, 
							WindowGameAssistant.RequiredInput.SWIPE_DOWN, 
							WindowGameAssistant.TimeDistortion.STOP, 
							true, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					}
				}

				break;

			case State.WAIT_FOR_WINDOW:
				if (CheckAssistantClosed ()) {
					HideAssistant (false);

					myState = State.IDLE;
					showMessage = false;

					if (messageLevel == 1) {
						messageLevel = 2;
						showMessage = true;
					} else if (messageLevel == 3) {
						messageLevel = 4;
						showMessage = true;
					} else if (messageLevel == 5) {
						walkthroughComplete = true;
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Level 6 teaches the shield button, with all messages at TOP. One tree shows 1, whose close
	/// shows 2. With 2 trees and at least 20 coins, step 3 disables the pause, dash and spit
	/// buttons, shows the virtual buttons and waits for the shield with the HUD kept. Four trees
	/// show 4, whose close re-enables those buttons and ends the walkthrough.
	/// </summary>
	private void AssistLevel6() {
		// This runs before the NORMAL check, so the power buttons are kept hidden until step 3 in
		// every GameManager state.
		if (messageLevel < 3) {
			GameManager.showPowerButtons = false;
		} else {
			GameManager.showPowerButtons = true;
		}
		if (GameManager.myState == GameManager.State.NORMAL) {
			if (GameManager.TreesPassed >= 1 && messageLevel == 0) {
				messageLevel = 1;
				showMessage = true;
			} else if (GameManager.TreesPassed >= 2 &&
				GameManager.CoinPurse >= 20 && 
				messageLevel == 2) {
				messageLevel = 3;
				showMessage = true;
			} else if (GameManager.TreesPassed >= 4 && messageLevel == 3) {
				messageLevel = 4;
				showMessage = true;
			}
			switch (myState) {
			case State.IDLE:

				// Restart the assistant if it has hidden
				if (wga) {
					if (wga.myState == WindowGameAssistant.State.INVISIBLE) {
						HideAssistant (false);
					}
				}
				if (showMessage) {
					switch (messageLevel) {
					case 1:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D6_1, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							false, 
							true, 
							WindowGameAssistant.Position.TOP, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 2:
						//	activateWindowCanvas() is invoked in ShowAssistant if deactivateHUD==true.
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D6_2, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							true, 
							true, 
							WindowGameAssistant.Position.TOP, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 3:
						// Every HUD button except the one being taught is disabled, so the shield
						// press is the only input the step can get.
						buttonPause.Disable ();
						buttonPowerDash.Disable ();
						buttonSpitoon.Disable ();
						virtualButtonSet.Appear();
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D6_3, 
							WindowGameAssistant.RequiredInput.EXTERNAL_BUTTON, 
							WindowGameAssistant.TimeDistortion.STOP, 
							true, 
							false, 
							WindowGameAssistant.Position.TOP, 
							buttonShield, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 4:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D6_4, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							true, 
							true, 
							WindowGameAssistant.Position.TOP, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					}
				}

				break;

			case State.WAIT_FOR_WINDOW:
				if (CheckAssistantClosed ()) {
					HideAssistant (false);

					myState = State.IDLE;
					showMessage = false;

					if (messageLevel == 1) {
						messageLevel = 2;
						showMessage = true;
					} else if (messageLevel == 4) {
						buttonPause.Enable ();
						buttonPowerDash.Enable ();
						buttonSpitoon.Enable ();
						GameManager.showPowerButtons = true;
						walkthroughComplete = true;
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Same layout as level 6, for the power dash. Step 3 needs 30 coins, disables the pause,
	/// shield and spit buttons and waits for the dash button; closing 4 enables them again.
	/// </summary>
	private void AssistLevel7() {
		if (messageLevel < 3) {
			GameManager.showPowerButtons = false;
		} else {
			GameManager.showPowerButtons = true;
		}
		if (GameManager.myState == GameManager.State.NORMAL) {
			if (GameManager.TreesPassed >= 1 && messageLevel == 0) {
				messageLevel = 1;
				showMessage = true;
			} else if (GameManager.TreesPassed >= 2 &&
				GameManager.CoinPurse >= 30 && 
				messageLevel == 2) {
				messageLevel = 3;
				showMessage = true;
			} else if (GameManager.TreesPassed >= 4 && messageLevel == 3) {
				messageLevel = 4;
				showMessage = true;
			}
			switch (myState) {
			case State.IDLE:

				// Restart the assistant if it has hidden
				if (wga) {
					if (wga.myState == WindowGameAssistant.State.INVISIBLE) {
						HideAssistant (false);
					}
				}
				if (showMessage) {
					switch (messageLevel) {
					case 1:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D7_1, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							false, 
							true, 
							WindowGameAssistant.Position.TOP, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 2:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D7_2, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							true, 
							true, 
							WindowGameAssistant.Position.TOP, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 3:
						buttonPause.Disable ();
						buttonShield.Disable ();
						buttonSpitoon.Disable ();
						virtualButtonSet.Appear();
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D7_3, 
							WindowGameAssistant.RequiredInput.EXTERNAL_BUTTON, 
							WindowGameAssistant.TimeDistortion.STOP, 
							true, 
							false, 
							WindowGameAssistant.Position.TOP, 
							buttonPowerDash, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 4:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D7_4, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							true, 
							true, 
							WindowGameAssistant.Position.TOP, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					}
				}

				break;

			case State.WAIT_FOR_WINDOW:
				if (CheckAssistantClosed ()) {
					HideAssistant (false);

					myState = State.IDLE;
					showMessage = false;

					if (messageLevel == 1) {
						messageLevel = 2;
						showMessage = true;
					} else if (messageLevel == 4) {
						buttonPause.Enable ();
						buttonShield.Enable ();
						buttonSpitoon.Enable ();
						GameManager.showPowerButtons = true;
						walkthroughComplete = true;
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Same layout for the spit button, with five messages. Message 1 disables all three power
	/// buttons, and its close shows 2. With 2 trees and 10 coins message 3 shows, and 5 trees show
	/// 4, which disables pause, shield and dash and waits for the spit button. Seven trees show 5,
	/// whose close ends the walkthrough. The power buttons stay hidden until step 4.
	/// </summary>
	private void AssistLevel8() {
		if (messageLevel < 4) {
			GameManager.showPowerButtons = false;
		} else {
			GameManager.showPowerButtons = true;
		}
		if (GameManager.myState == GameManager.State.NORMAL) {
			if (GameManager.TreesPassed >= 1 && messageLevel == 0) {
				messageLevel = 1;
				showMessage = true;
			} else if (GameManager.TreesPassed >= 2 &&
				GameManager.CoinPurse >= 10 && 
				messageLevel == 2) {
				messageLevel = 3;
				showMessage = true;
			} else if (GameManager.TreesPassed >= 5 && messageLevel == 3) {
				messageLevel = 4;
				showMessage = true;
			} else if (GameManager.TreesPassed >= 7 && messageLevel == 4) {
				messageLevel = 5;
				showMessage = true;
			} 
			switch (myState) {
			case State.IDLE:

				// Restart the assistant if it has hidden
				if (wga) {
					if (wga.myState == WindowGameAssistant.State.INVISIBLE) {
						HideAssistant (false);
					}
				}
				if (showMessage) {
					switch (messageLevel) {
					case 1:
						buttonShield.Disable ();
						buttonPowerDash.Disable ();
						buttonSpitoon.Disable ();
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D8_1, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							false, 
							true, 
							WindowGameAssistant.Position.TOP, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 2:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D8_2, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							true, 
							true, 
							WindowGameAssistant.Position.TOP, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 3:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D8_3, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							true, 
							true, 
							WindowGameAssistant.Position.TOP, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 4:
						// The spit button is left as it is because it is the one this step waits
						// for.
						buttonPause.Disable ();
						buttonShield.Disable ();
						buttonPowerDash.Disable ();
						virtualButtonSet.Appear();
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D8_4, 
							WindowGameAssistant.RequiredInput.EXTERNAL_BUTTON, 
							WindowGameAssistant.TimeDistortion.STOP, 
							true, 
							false, 
							WindowGameAssistant.Position.TOP, 
							buttonSpitoon, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 5:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D8_5, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							true, 
							true, 
							WindowGameAssistant.Position.TOP, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					}
				}

				break;

			case State.WAIT_FOR_WINDOW:
				if (CheckAssistantClosed ()) {
					HideAssistant (false);

					myState = State.IDLE;
					showMessage = false;

					if (messageLevel == 1) {
						messageLevel = 2;
						showMessage = true;
					} else if (messageLevel == 5) {
						buttonPause.Enable ();
						buttonShield.Enable ();
						buttonPowerDash.Enable ();
						GameManager.showPowerButtons = true;
						walkthroughComplete = true;
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Level 9 walks through the pause and upgrade menus, so it also runs while GameManager is in
	/// UPGRADE_MENU or HELP. After 3 trees, message 1 disables the power buttons, and its close
	/// shows 2, which waits for the pause button. Step 3 disables the main menu buttons and waits
	/// for the upgrade button. Step 4 disables the back and buy-coin buttons, and 5 and 6 follow on
	/// close.
	/// </summary>
	private void AssistLevel9() {
		if (GameManager.myState == GameManager.State.NORMAL ||
			GameManager.myState == GameManager.State.UPGRADE_MENU ||
			GameManager.myState == GameManager.State.HELP) {
			if (GameManager.TreesPassed >= 3 && messageLevel == 0) {
				messageLevel = 1;
				showMessage = true;
			}
			switch (myState) {
			case State.IDLE:

				// Restart the assistant if it has hidden
				if (wga) {
					if (wga.myState == WindowGameAssistant.State.INVISIBLE) {
						HideAssistant (false);
					}
				}
				if (showMessage) {
					switch (messageLevel) {
					case 1:
						buttonShield.Disable ();
						buttonPowerDash.Disable ();
						buttonSpitoon.Disable ();
						// Level 9 uses the D10 string ids 1 to 6. Level 10 continues with the
						// D11 ids 0 to 4.
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D10_1, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							false, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 2:
						// TapToExitMenu stays off from here until message 6 closes, when the
						// upgrade menu is also left.
						gameManager.TapToExitMenu = false;
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D10_2, 
							WindowGameAssistant.RequiredInput.EXTERNAL_BUTTON, 
							WindowGameAssistant.TimeDistortion.STOP, 
							true, 
							false, 
							WindowGameAssistant.Position.BOTTOM, 
							buttonPause, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 3:
						menuMain.DisableButtons ();
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D10_3, 
							WindowGameAssistant.RequiredInput.EXTERNAL_BUTTON, 
							WindowGameAssistant.TimeDistortion.STOP, 
							true, 
							false, 
							WindowGameAssistant.Position.BOTTOM, 
							buttonUpgrade, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 4:
						GameObject tmpObj;
						// These buttons are looked up when this step runs rather than in Start;
						// one that is not found is skipped.
						tmpObj = GameObject.Find("button_back");
						if (tmpObj) {
							tmpObj.GetComponent<UIButton> ().Disable ();
						}
						tmpObj = GameObject.Find("button_buy_coin");
						if (tmpObj) {
							tmpObj.GetComponent<UIButton> ().Disable ();
						}
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D10_4, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							false, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 5:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D10_5, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							false, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					case 6:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_D10_6, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							false, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						myState = State.WAIT_FOR_WINDOW;
						break;
					}
				}

				break;

			case State.WAIT_FOR_WINDOW:
				if (CheckAssistantClosed ()) {
					HideAssistant (false);

					myState = State.IDLE;
					showMessage = false;

					// Each close from message 1 to 5 advances one step and shows the next message
					// at once.
					if (messageLevel == 1) {
						messageLevel = 2;
						showMessage = true;
					} else if (messageLevel == 2) {
						messageLevel = 3;
						showMessage = true;
					} else if (messageLevel == 3) {
						messageLevel = 4;
						showMessage = true;
					} else if (messageLevel >= 4 && messageLevel < 6) {
						messageLevel++;
						showMessage = true;
					} else if (messageLevel == 6) {
						buttonShield.Enable ();
						buttonPowerDash.Enable ();
						buttonSpitoon.Enable ();
						gameManager.TapToExitMenu = true;
						gameManager.QuickExitUpgradeMenu ();
						menuMain.EnableButtons ();
						walkthroughComplete = true;
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Level 10 shows five messages at TOP with time slowed. The first comes after 5 trees and each
	/// next one when the previous one closes. This level has no INVISIBLE restart check.
	/// </summary>
	private void AssistLevel10() {
		if (GameManager.myState == GameManager.State.NORMAL)
		{
			if (GameManager.TreesPassed >= 5 && messageLevel == 0) {
				messageLevel = 1;
				showMessage = true;
			}
			switch (myState) {
			case State.IDLE:
				if (showMessage) {
					// The id is computed from messageLevel: 1 gives TXT_ASSISTANT_D11_0 and 5
					// gives D11_4, which needs those ids to have consecutive enum values.
					ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
						StringTable.STRING_ID.TXT_ASSISTANT_D11_0 + messageLevel - 1, 
						WindowGameAssistant.RequiredInput.TAP, 
						WindowGameAssistant.TimeDistortion.SLOW, 
						true, 
						true, 
						WindowGameAssistant.Position.TOP, 
						null, 5f);
					myState = State.WAIT_FOR_WINDOW;
				}
					
				break;

			case State.WAIT_FOR_WINDOW:
				if (CheckAssistantClosed ()) {
					HideAssistant (true);	// Needed for upgrade/help/start menu buttons to initialize

					myState = State.IDLE;
					messageLevel++;
					// This allows five messages, 1 to 5, which are D11_0 to D11_4. The sixth
					// close ends the walkthrough.
					if (messageLevel <= 5) {
						showMessage = true;
					} else {
						showMessage = false;
						walkthroughComplete = true;
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Shows two enough-experience messages in NORMAL state, then moves the game to
	/// ESCAPE_SPECIAL_START and clears isEnoughExperience so Update stops calling this. It shares
	/// myState and showMessage with the walkthroughs.
	/// </summary>
	private void AssistantEnoughExp() {
		if (GameManager.myState == GameManager.State.NORMAL)
		{
			if (messageEnoughExpLevel == 0) {
				messageEnoughExpLevel = 1;
				showMessage = true;
			}
			switch (myState) {
			case State.IDLE:
				if (showMessage) {
					// Step 3 has no case here, so no window opens. wga is still null from the last
					// HideAssistant, so on the next frame CheckAssistantClosed returns true and
					// the close branch takes the final step.
					switch (messageEnoughExpLevel) {
					case 1:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_ENOUGH_EXPERIENCE_1, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							true, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						break;
					case 2:
						ShowAssistant (AvatarList [(int)AvatarIndex.PARU], 
							StringTable.STRING_ID.TXT_ASSISTANT_ENOUGH_EXPERIENCE_2, 
							WindowGameAssistant.RequiredInput.TAP, 
							WindowGameAssistant.TimeDistortion.STOP, 
							true, 
							true, 
							WindowGameAssistant.Position.BOTTOM, 
							null, 5f);
						break;
					}
					myState = State.WAIT_FOR_WINDOW;
				}

				break;

			case State.WAIT_FOR_WINDOW:
				if (CheckAssistantClosed ()) {
					HideAssistant (false);
					myState = State.IDLE;
					showMessage = false;

					if (messageEnoughExpLevel == 1) {
						messageEnoughExpLevel = 2;
						showMessage = true;
					} else if (messageEnoughExpLevel == 2) {
						messageEnoughExpLevel = 3;
						showMessage = true;
					} else if (messageEnoughExpLevel == 3) {
						HideAssistant (true);	// Need to reset state, otherwise some buttons think hud is deactivated.
						GameManager.myState = GameManager.State.ESCAPE_SPECIAL_START;
						isEnoughExperience = false;
						// At 4 the counter matches no branch and showMessage stays false, so
						// setting isEnoughExperience again does not replay the messages on this
						// instance.
						messageEnoughExpLevel = 4;
					}
				}
				break;
			}
		}
	}
}
