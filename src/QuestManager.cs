/*
 * Builds the quest list for one map from its child Quest components and restores each quest's
 * completion from a saved string of '0' and '1' characters. Only unlocked, incomplete quests are
 * switched on and watched. Each frame of play, Update reports each newly completed quest once,
 * adds its reward experience to the pool, shows a notification and saves the completed count.
 * Start runs PopulateList before anything reads the static lists. mapIndex is 1-based, while save
 * slots are addressed as mapIndex - 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class QuestManager : MonoBehaviour {
	
	public GameManager gameManager;

	public Animator screenNotification;

	public Text completedQText;

	public AudioSource audioNotification;

	public enum QUEST_ID
	{
		/// <summary>
		/// Values start at 1, so QUESTCOUNT is one more than the number of IDs before it.
		/// </summary>
		JUMP_20_PLATFORM = 1,
		JUMP_50_PLATFORM,
		JUMP_100_PLATFORM,
		SIGNINACCT,
		SHAREONFB,
		DASHTIMES5,
		DASHTIMES10,
		DASHCONSEC3,
		OUTRUNPOACHER,
		DODGEPOACHERNET,
		LIFTTIMES5,
		LIFTTIMES10,
		DODGEPOACHERTREE,
		TOUCHBUSH,
		TOUCHBUSHTIMES5,
		GLIDETIMES5,
		GLIDETIMES10,
		FLYPASTTREES5,
		FLYPASTTREES10,
		DIVETIMES5,
		DIVETIMES10,
		NOBUGS30,
		NOBUGS50,
		TREESPIKE10,
		TREESPIKE20,
		FLYTREESPIKE20,
		DODGEPOACHERNETPOWDASH,
		DODGEPOACHER2POWDASH,
		POWDASHTIMES3,
		POWDASHSPIKE,
		POWSHIELDTIMES3,
		POACHER2CATCHWITHSHIELD,
		SHIELDDAMAGETIMES1,
		SHIELDDAMAGETIMES3,
		REVIVE,
		DODGEEAGLE,
		POWSHIELDUPGRADE,
		POWEDASHUPGRADE,
		TAILUPGRADE,
		FEETUPGRADE,
		EXPIRESHIELDNODMG,
		SHIELDEAGLE,
		POWDASHWHILEEAGLEFLY,
		DODGEEAGLE3,
		SHIELDDMGCONSEC5,
		SHIELDUPSEC7,
		POWDASHKILLEAGLE,
		SHIELDUPSEC10,
		POWDASHKILLEAGLE3,
		GLIDESEC4,
		BEATTHEBOSS,
		BEATTHEBOSS5,
		BEATTHEBOSS10,
		NOBUGSUNTILGAMEOVER,
		BEATTHEBOSS_IN2MINS,
		BEATTHEBOSS_WITHOUTREVIVE,
		BEATTHEBOSS_WITH5HEARTSREMAINING,
		COMBO3,
		COMBO6,
		COMBO9,
		AVOIDATTACK_RAINOFBLADES,
		AVOIDATTACK_WHIRLPOOL,
		AVOIDATTACK_BLACKFEATHERBLADES,
		AVOIDATTACK_WHITEFEATHERBLADES,
		AVOIDATTACK_CLAW,
		SHIELD_DONOTUSE_INAGAME,
		SHIELD_USE_ONWHIRLPOOL,
		SHIELD_USE_ONCLAW,
		SHIELD_USE_ONWHITEFEATHERBLADES_3TIMES,
		DASH_DURINGCLAW,
		DAMAGEBOSS_DURINGCLAW,
		DIVE_DURINGCLAW,
		BOSS_LANDFIRSTBLOW,
		RATING_2STAR,
		RATING_3STAR,
		DEFLECT_BLACKFEATHERBLADES,
		DAMAGEBOSS_USINGBLACKFEATHERBLADE,
		DAMAGEBOSS_WITHSPITOON,
		SHIELDUPSEC5,
		JUMPTREES150,
		REACH_SCORE_100,
		REACH_SCORE_200,
		REACH_SCORE_300,
		REACH_SCORE_400,
		REACH_SCORE_500,
		JUMP_10_SPECIAL_PLATFORM,
		JUMP_20_SPECIAL_PLATFORM,
		JUMP_40_SPECIAL_PLATFORM,
		RIDE_BEAKS_1X,
		RIDE_BEAKS_4X,
		KILL_MONKEYS_10,
		KILL_MONKEYS_BROWN_10,
		KILL_MONKEYS_YELLOW_10,
		KILL_MONKEYS_ORANGE_10,
		RIDE_BEAKS_60_SECS,
		RIDE_BEAKS_120_SECS,
		RIDE_BEAKS_60_SECS_SHOOT_NO_BIRD,
		COLLECT_BUGS_50,
		COLLECT_BUGS_100,
		KILL_MONKEYS_20,
		KILL_MONKEYS_30,
		KILL_MONKEYS_BROWN_20,
		KILL_MONKEYS_YELLOW_20,
		KILL_MONKEYS_ORANGE_20,
		HIT_PINCER_WEAKSPOT_10,
		HIT_PINCER_WEAKSPOT_30,
		HIT_PINCER_WEAKSPOT_40,
		SHIELD_ON_WATER_BULLET,
		SHIELD_ON_ACID_SPIT,
		AVOIDATTACK_CLAWGRAB,
		AVOIDATTACK_CLAWBASH,
		AVOIDATTACK_WATERBOMB,
		AVOIDATTACK_WATERBULLET,
		AVOIDATTACK_ACIDSPIT,
		HIT_PINCER_WEAKSPOT_50,
		POWERDASH_DURING_CLAWBASH,
		HIT_PINCER_POWERDASH_20,
		HIT_PINCER_SPITOON_20,
		HIT_PINCER_SPITOON_WHILE_RIDINGBEAK,
		COMBO12,
		NEVER_MISS_BEAK,
		HIT_PINCER_WEAKSPOT_20,
		
		QUESTCOUNT,
	}

	public string MapID;

	public GameObject questCompletedNotificationPrefab;

	/// <summary>
	/// Holds every child Quest in hierarchy order; a quest's position here, not its QuestID, is its
	/// index in the saved string.
	/// </summary>
	public static List<Quest> QuestListTotal;

	public static List<Quest> QuestListActive;

	public static int lastCompletedQuest;

	private short totalCompleted;

	/// <summary>
	/// Completions reported since this manager started, shown in completedQText; totalCompleted
	/// adds these to those restored from the save.
	/// </summary>
	private int completedQuests;

	public static List<byte> QuestData;

	public static byte[] CloudQuestData;

	public static int mapIndex;

	public static bool questDataChanged = false;

	/// <summary>
	/// Linear search that returns the first quest with the ID, or null when the list is unset or
	/// nothing matches.
	/// </summary>
	public static Quest GetQuestData(QUEST_ID id)
	{
		if (QuestListTotal != null) {
			foreach (Quest quest in QuestListTotal) {
				if (quest.QuestID == id)
					return quest;
			}
		}

		return null;
	}

	//get quest status from save data
	private bool GetQuestStatus(int index) {
		// A '1' at the quest's list position in slot mapIndex - 1 means it was completed earlier.
		return GameManager.myGameSaveData.GetQuestMap (mapIndex-1) [index] == '1';
	}

	public static int GetQuestMapIndex() {
		return mapIndex;
	}	

	public static bool IsThereSomethingToReward()
	{
		foreach (Quest quest in QuestListActive) {
			if(quest.awarded==false && quest.status == true)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Here mapIndex is the 0-based save slot and hides the static field; for example, "0100" with
	/// index 2 becomes "0110".
	/// </summary>
	public void UpdateQuestStatusForMap(int mapIndex, int questIndexToUpdate)
	{
		string map = GameManager.myGameSaveData.GetQuestMap (mapIndex);
		map = map.Remove (questIndexToUpdate,1);
		map = map.Insert (questIndexToUpdate,"1");
		GameManager.myGameSaveData.SetQuestMap (mapIndex, map);
	}


	/// <summary>
	/// The map is built when the slot is empty, or lengthened with "0"s when it holds fewer quests
	/// than the map now has. For example, 5 quests give "00000", and a saved "01" becomes "01000".
	/// </summary>
	public void CreateQuestStatusForMap(int mapIndex, int totalQuest)
	{
		// A saved string that is already long enough is left unchanged, even when it is longer
		// than totalQuest.
		if (GameManager.myGameSaveData.GetQuestMap (mapIndex).Length < totalQuest) {
			string map = GameManager.myGameSaveData.GetQuestMap (mapIndex);
			for (int i = map.Length; i < totalQuest; i++) {
				map+= "0";
			}
			GameManager.myGameSaveData.SetQuestMap (mapIndex, map);
		}
	}

	public void PopulateList() {

		// Drops the first three characters of MapID and parses the rest as the 1-based map number;
		// Convert.ToInt32 throws if that rest is not an integer.
		mapIndex = System.Convert.ToInt32 (MapID.Remove (0, 3));

		QuestData = new List<byte> ();

		QuestListActive = new List<Quest> ();
		// Passing true includes inactive children, so quests disabled in the scene are still
		// counted and keep their index.
		QuestListTotal = new List<Quest> (GetComponentsInChildren<Quest> (true));

		// Pads the saved string first, so the per-quest character lookup below stays in range.
		CreateQuestStatusForMap (mapIndex - 1, QuestListTotal.Count);
		int questIndex = 0;
		foreach (Quest quest in QuestListTotal) {
			quest.check = false;
			quest.status = GetQuestStatus(questIndex);
			if (quest.status) {
				++totalCompleted;
			}

			// Unlocking compares the saved game level with each quest's requiredLevel.
			if (GameManager.myGameSaveData.GetGameLevel () >= quest.requiredLevel) {
				quest.locked = false;
			} else {
				quest.locked = true;
			}

			// Locked or already completed quests are not added and keep whatever active state the
			// scene gave them.
			if (!quest.locked && !quest.status) {
				QuestListActive.Add (quest);
				quest.gameObject.SetActive (true);
			}
			questIndex++;
		}	
	}

	// Use this for initialization
	void Start () {

		PopulateList ();
		GameManager.myGameSaveData.SetTotalQuestCount (mapIndex-1, System.Convert.ToInt16 (QuestListTotal.Count));
		// These statics outlive scene loads, so flags and counters left from an earlier run are
		// cleared before quests read them.
		Poacher2.QuestCatchFail = false;
		ObstacleRunAcrossScreen.questpowDashWhileEagle = false;
		ObstacleRunAcrossScreen.countAvoidedEagle = 0;
	}
	
	// Update is called once per frame
	void Update () {

		// Read once per frame, so every quest completing in the same frame sees the same
		// notification state.
		AnimatorStateInfo animInfo = screenNotification.GetCurrentAnimatorStateInfo (0);

		if (GameManager.myState == GameManager.State.NORMAL ||
			GameManager.myState == GameManager.State.ESCAPE_SPECIAL_START ||
			GameManager.myState == GameManager.State.ESCAPE_SPECIAL ||
			GameManager.myState == GameManager.State.GAME_OVER_WAIT) {
			if (QuestListActive != null) {
				foreach (Quest quest in QuestListActive) {
					// Setting check ensures each completion is counted and rewarded once, even
					// though status stays true on later frames.
					if (quest.check == false && quest.status == true) {
						lastCompletedQuest = (int)quest.QuestID;
						quest.check = true;
						++completedQuests;
						++totalCompleted;

						Debug.Log ("Completed! " + quest.QuestID + ", " + completedQuests);
                        
                        GameObject notif = gameManager.uiWindowCanvas.AddUIElement(questCompletedNotificationPrefab, UIWindowCanvas.CanvasLayer.LAYER_WINDOW);
                        notif.GetComponent<WindowQuestCompleted>().setDescription(StringTable.StringById(quest.missionDesc, 21));
						completedQText.text = completedQuests.ToString ();
						SoundManager.PlaySfx (SoundManager.SfxIndex.NOTIFY1, audioNotification);

						GameManager.expPool += quest.rewardExp;

						// A hidden notification is made to appear, and an idle one bounces; in any
						// other state no trigger is set.
						if (animInfo.IsTag(GameConstants.ANIM_STRING_QUEST_NOTIFICATION_INVISIBLE))
						{
							screenNotification.SetTrigger (GameConstants.ANIM_STRING_QUEST_NOTIFICATION_APPEAR);
						} 
						else if (animInfo.IsTag(GameConstants.ANIM_STRING_QUEST_NOTIFICATION_IDLE)) 
						{
							screenNotification.SetTrigger (GameConstants.ANIM_STRING_QUEST_NOTIFICATION_BOUNCE);
						}
					}
				}
			}

			// Written every frame in these states, whether or not anything completed.
			GameManager.myGameSaveData.SetCompletedQuestCount (mapIndex - 1, totalCompleted);

		} else if (GameManager.myState == GameManager.State.AWARD_EXP) {

			// On the experience-award screen the notification is hidden unless it is already
			// disappearing or invisible.
			if(!animInfo.IsTag(GameConstants.ANIM_STRING_QUEST_NOTIFICATION_DISAPPEAR) && !animInfo.IsTag(GameConstants.ANIM_STRING_QUEST_NOTIFICATION_INVISIBLE))
				screenNotification.SetTrigger (GameConstants.ANIM_STRING_QUEST_NOTIFICATION_DISAPPEAR);
		}
	}

	public static void DeleteQuestFromCloud()
	{
		byte[] toDelete = new byte[] { 0 };

		List <byte> tempList = new List<byte>(CloudQuestData);

		byte found = 0;

		questDataChanged = false;
		foreach (byte data in toDelete) {

			byte tempData = data;

			// List.Find returns the matching byte, or 0 when none matches; Remove then drops only
			// the first occurrence.
			found = tempList.Find (x => x.Equals (tempData));

			tempList.Remove (found);
			questDataChanged = true;
		}

		CloudQuestData = tempList.ToArray ();
	}
}
