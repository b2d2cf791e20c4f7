/*
 * Polls eight menu buttons every frame and stores the first pressed one as a pending message,
 * which other code reads and consumes through GetMessage. The pause and play buttons also fire the
 * menu's appear and disappear animations and toggle the pause button's visibility. Start fetches
 * the Animator that Show and Hide use, so it must run before them.
 */
using UnityEngine;

public class MenuMain : MonoBehaviour {
	public UIButton buttonUpgrade;
	public UIButton buttonShop;
	public UIButton buttonQuest;
	public UIButton buttonPause;
	public UIButton buttonOptions;
	public UIButton buttonLeaderboard;
	public UIButton buttonQuit;
	public UIButton buttonPlay;
	public enum Message {
		NONE, UPGRADE, SHOP, QUEST, LEADERBOARD, OPTIONS, HELP, CLOSE, QUIT  }

	/// <summary>
	/// Holds at most one pending message, and NONE means nothing is pending; a later press
	/// overwrites one that was never read.
	/// </summary>
	Message Value;
	Animator myAnim;

	public void DisableButtons() {
		buttonLeaderboard.Disable ();
		buttonOptions.Disable ();
		buttonPause.Disable ();
		buttonPlay.Disable ();
		buttonQuest.Disable ();
		buttonQuit.Disable ();
		buttonShop.Disable ();
		buttonUpgrade.Disable ();
	}

	public void EnableButtons() {
		buttonLeaderboard.Enable ();
		buttonOptions.Enable ();
		buttonPause.Enable ();
		buttonPlay.Enable ();
		buttonQuest.Enable ();
		buttonQuit.Enable ();
		buttonShop.Enable ();
		buttonUpgrade.Enable ();
	}

	/// <summary>
	/// Returns true only on a match and then resets to NONE, so each press is reported once; after
	/// a shop press, GetMessage(SHOP) is true once and false afterwards.
	/// </summary>
	public bool GetMessage(Message compare) {
		if (compare == Value) {
			Value = Message.NONE;
			return true;
		}
		return false;
	}

	// Use this for initialization
	void Start () {
		myAnim = GetComponent<Animator>();
		StringTable.Initialize ();
		SkillTable.Initialize ();
	}

	public void Hide() {
		myAnim.SetTrigger (GameConstants.ANIM_STRING_WINDOW_NOTIFICATION_DISAPPEAR);
		buttonPause.gameObject.SetActive (true);
	}

	public void Show() {
		myAnim.SetTrigger (GameConstants.ANIM_STRING_WINDOW_NOTIFICATION_APPEAR);
		buttonPause.gameObject.SetActive (false);
	}

	// Update is called once per frame
	void Update () {
		AnimatorStateInfo info = myAnim.GetCurrentAnimatorStateInfo(0);
		// The order of these checks sets priority: if upgrade and shop both report true in one
		// frame, only UPGRADE is stored.
		if (buttonUpgrade.GetStatus ()) {
			Value = Message.UPGRADE;
		} else if (buttonShop.GetStatus ()) {
			Value = Message.SHOP;
		} else if (buttonQuest.GetStatus ()) {
			Value = Message.QUEST;
		} else if(buttonPause.GetStatus ()) {
			Show ();
			Value = Message.HELP;
		} else if (buttonPlay.GetStatus ()) {
			Hide ();
			Value = Message.CLOSE;
		} else if (buttonOptions.GetStatus ()) {
			Value = Message.OPTIONS;
		} else if (buttonLeaderboard.GetStatus()) {
			Value = Message.LEADERBOARD;
		} else if (buttonQuit.GetStatus()) {
			Value = Message.QUIT;
		}
	}
}
