/*
 * Runs the startup sequence as a state machine stepped once per frame by Update. It waits out the
 * splash logo, starts the string, audio, social and skill systems, then creates or loads the save
 * data. It shows a loading screen while sign-in and an optional cloud load run, applies the stored
 * ad setting, and loads scene 1 once the screen tint covers the view. The sign-in callback moves
 * the machine forward from outside Update, so until that callback runs the machine stays in
 * STARTDATALOADING.
 */
using UnityEngine;
using System;

public class GameInit : MonoBehaviour
{
	/// <summary>
	/// Set true only as the last step of InitializeGameSaveData.
	/// </summary>
	public static bool isDone = false;
	public static bool isAddBonusForOldPlayers;
	public static bool firstRunEver;

	public static int sign_in_ctr;

	public static void InitializeGameSaveData()
	{
		QuestManager.CloudQuestData = new Byte[1];
		
		PlayerPrefs.DeleteKey(GameConstants.FB_SHARE);
		PlayerPrefs.DeleteKey(GameConstants.QUEST_RATING);

		// A first run needs both keys to be absent. A save that lacks the first-run marker still
		// takes the load path, and that path writes the marker as 0, so later launches never count
		// as first runs.
		if (!PlayerPrefs.HasKey (GameConstants.RELEASE_FIRST_RUN) && !PlayerPrefs.HasKey (GameConstants.GAMEDATA_SAVE)) {
			GameManager.myGameSaveData = new GameSaveData ();
			firstRunEver = true;
			
			PlayerPrefs.SetInt (GameConstants.RELEASE_FIRST_RUN, 1);
			
			GameManager.myGameSaveData.SetForcedAssistant (true);
			
			// initialize purse
			GameManager.AddCoinPurse (0, true);
			GameManager.AddGemPurse (5, true);
			
			// save data to player pref so game remembers this.
			GameManager.SaveGame ();
			
			// Writing "2.0" here gives CheckQuestRevision a stored version to compare against the
			// save's quest version on a fresh install.
			PlayerPrefs.DeleteKey (GameConstants.QUESTDATA_SAVE);
			PlayerPrefs.SetString (GameConstants.QUEST_VER, "2.0");
			
			//initialize options
			PlayerPrefs.SetInt (GameConstants.OPTIONS_AUDIO, 1);
			PlayerPrefs.SetInt (GameConstants.OPTIONS_VISUAL, 1);
			OptionsManager.Initialize ();
		} else {
			
			OptionsManager.Initialize ();
			GameManager.myGameSaveData = GameSaveData.LoadFromPlayerPref ();
			
			PlayerPrefs.SetInt (GameConstants.RELEASE_FIRST_RUN, 0);
		}
		
		// This reads the stored launch date before LOADINGCOMPLETE overwrites it with the current
		// launch.
		GameManager.dateLastLaunched = GameManager.myGameSaveData.GetDateLastLaunched ();
		
		isDone = true;
	}

	void Start ()
	{
		// not yet!
		loadingScreen.SetActive (false);
		
		myState = State.SPLASH;
		// This duration also limits WAIT later, since neither state resets it.
		waitDuration = 3.0f;
		waitStart = Time.time;
		load2ndstate = false;
	}

	public Animator Logo;
	
	public GameObject loadingScreen;

	public GameObject monkeyFace;
	public Animator screenTint;

	public TextMesh nowLoadingText;
	
	public Sprite monkeySmile1;
	public Sprite monkeySmile2;
	public Sprite monkeySmile3;

	private AnimatorStateInfo aInfo;
	private Boolean load2ndstate;

	public enum State
	{
		SPLASH,
		INIT,
		WAIT,
		TRANSIT,
		STARTDATALOADING,
		DATALOADING,
		LOADINGCOMPLETE,
	}
	private State myState;
	private Single waitStart;
	private Single waitDuration;

	void Update ()
	{
		switch(myState) {
		case State.SPLASH : // prepare for splash
			aInfo = screenTint.GetCurrentAnimatorStateInfo(0);
			if (!aInfo.IsTag(GameConstants.ANIM_STRING_SCREENTINT_INVISIBLE)) {
				screenTint.SetTrigger(GameConstants.ANIM_STRING_SCREENTINT_INVISIBLE);
			}
			
			aInfo = Logo.GetCurrentAnimatorStateInfo(0);
			if (aInfo.IsTag(GameConstants.ANIM_STRING_INVISIBLE)) {
				// Both conditions must hold: the logo has reached its invisible-tagged state, and
				// more than 3 seconds have passed since Start.
				if ((Time.time - waitStart) > waitDuration) {
					myState = State.INIT; // starts InitializeGameSaveData
				}
			}
			break;
		case State.INIT :
			StringTable.Initialize ();
			StringTable.SetActiveLanguage (StringTable.LANGUAGES.EN);
			
			// note: no llamar antes de StringTable
			SoundManager.Initialize ();
			MusicManager.Initialize ();
			SocialPlatform.Initialize ();
			SkillTable.Initialize ();

			InitializeGameSaveData ();
			DailyChallenge.Initialize ();
			
			// This is assigned before ProcessSignIn, so a callback that runs at once still leaves
			// DATALOADING in place instead of being overwritten.
			myState = State.STARTDATALOADING;
			
			SocialPlatform.ProcessSignIn (delegate (bool success) {
				SocialPlatform.IsOnline = success;
				myState = State.DATALOADING;
				waitStart = Time.time;
			});
			break;
		case State.WAIT :
			
			// With waitDuration still 3.0, the loading screen stays up at least 3 seconds after
			// data loading ends.
			if ((Time.time - waitStart) > waitDuration) {
				myState = State.LOADINGCOMPLETE; // load screen
				screenTint.SetTrigger(GameConstants.ANIM_STRING_SCREENTINT_FADE_IN_BLACK);
			}
			break;
			
		case State.STARTDATALOADING :
			if (!loadingScreen.activeSelf) {
				Logo.gameObject.SetActive (false);
				loadingScreen.SetActive (true);
				nowLoadingText.text = StringTable.StringById (StringTable.STRING_ID.TXT_LOADING_SCREEN);
				monkeyFace.transform.GetComponent<SpriteRenderer>().sprite = monkeySmile1;
			}
			break;
			
		case State.DATALOADING :
			if (monkeyFace.GetComponent<SpriteRenderer>().sprite != monkeySmile2) {
				monkeyFace.transform.GetComponent<SpriteRenderer>().sprite = monkeySmile2;
			}
			
			if (SocialPlatform.IsOnline) {
				// The first online frame starts the cloud load and records the time. Later frames
				// wait for success or a 3-second timeout: a load started at t=10 moves on once t
				// passes 13, even without success.
				if (!load2ndstate) {
					SocialPlatform.LoadFromCloud ();
					load2ndstate = true;
					waitStart = Time.time;
				} else {
					if (SocialPlatform.isLoadingSuccess || (Time.time - waitStart) > 3.0f) {
						CheckQuestRevision ();
						myState = State.WAIT;
						waitStart = Time.time;
					}
				}
			} else {
				myState = State.WAIT;
				waitStart = Time.time;
			}
			
			break;
		// This state lasts one frame, because it always switches to TRANSIT.
		case State.LOADINGCOMPLETE :
			if (loadingScreen.activeSelf) {
				monkeyFace.transform.GetComponent<SpriteRenderer>().sprite = monkeySmile3;
			}
			
			myState = State.TRANSIT;
			// This launch is stored once loading is done, so every save read until now (the
			// local one, the cloud one) still sees the last launch.
			GameManager.myGameSaveData.SetDateLastLaunched ();

			// A 'Y' in the save data disables ads. Any other value enables them.
			if (GameManager.myGameSaveData.GetIsNoAds () == 'Y') {
				AdEngine.DisableAds ();
			} else {
				AdEngine.EnableAds ();
			}
			//enable show ads if unity is added
			if (AdEngine.HasAd) {
				AdEngine.Initialize ();
			}
			
			break;
		case State.TRANSIT :
			aInfo = screenTint.GetCurrentAnimatorStateInfo(0);
			// The scene loads only after the fade-to-black triggered in WAIT reaches its
			// cover-screen tag.
			if (aInfo.IsTag(GameConstants.ANIM_STRING_SCREENTINT_COVER_SCREEN_BLACK)) {
				nowLoadingText.text = string.Empty;
				Application.LoadLevel (1);
			}
			break;
		}
	}
	
	public static void CheckQuestRevision() {
		// Versions compare by number, part by part, so a stored "2.0" sorts before "10.0". A
		// missing key reads as "0.0", which sorts below any save version.
		if (new Version (PlayerPrefs.GetString (GameConstants.QUEST_VER, "0.0")).CompareTo (
		                    new Version (GameManager.myGameSaveData.GetQuestVersion ())) < 0) {
			// The stored version is older here, for example "2.0" against "2.1". The cloud quest
			// is then deleted, the newer version is recorded, and quest data is pushed to the
			// cloud if it changed.
			QuestManager.DeleteQuestFromCloud();
			PlayerPrefs.SetString (GameConstants.QUEST_VER, GameManager.myGameSaveData.GetQuestVersion ());
			
			if (QuestManager.questDataChanged) {
				SocialPlatform.QuestSaveState (QuestManager.CloudQuestData);
			}
		}
	}
}
