// Quests in the run scenes (AddQuests): the quest children of the map's QuestManager (Level.cs makes
// it, with its "quest_notification" and counter), its toast prefab (WindowQuestCompleted), the
// quest-complete window that game over shows for each new completion (WindowQuestComplete) and the
// quest log that the pause menu opens (MenuQuestLog with its WindowQuestDescription rows).
// Children order is the save order (one char each in the map's quest string): only append.
// The boss scenes add their quests (QuestBoss, QuestBeatTheBoss, QuestRazorWingsSkill, QuestPincer,
// QuestCombo, QuestShield, NOBUGSUNTILGAMEOVER) with AddQuest. QuestDash is placed nowhere: it
// never sets its status (its own comment says so), so its quest could never complete.
using UnityEngine;
using UnityEngine.UI;
using ID = QuestManager.QUEST_ID;
using S = StringTable.STRING_ID;

namespace Play
{
	public static partial class Scenes
	{
		/// <summary>The toast: shown ~2.5 s, then OneShotEffect removes it at INVISIBLE.</summary>
		const string ToastController = "APPEAR,0.3,IDLE; IDLE,2,DISAPPEAR; DISAPPEAR,0.3,INVISIBLE; INVISIBLE";

		static partial void AddQuests(LevelParts p)
		{
			GameObject challenge = p.Gm.ChallengeCompleteWindowPrefab;	// Level.cs makes it, OK wired
			challenge.AddComponent<ShowQuestText>().challenge = challenge.GetComponent<WindowChallengeComplete>();
			p.Quests.questCompletedNotificationPrefab = QuestToastPrefab();
			p.Gm.questCompletePrefab = QuestCompletePrefab();
			p.Gm.questLogMenuPrefab = QuestLogPrefab();
			if (p.MapIndex == 1) ForestQuests(p.Quests.transform);
			else if (p.MapIndex == 3) BeachQuests(p.Quests.transform);
		}

		/// <summary>
		/// A quest child of the QuestManager, inactive until the manager's PopulateList activates it
		/// (unlocked and not done). The returned script takes the class's own settings.
		/// </summary>
		public static T AddQuest<T>(Transform questManager, ID id, int requiredLevel, int exp, int coins, int gems, S missionDesc) where T : Quest
		{
			GameObject go = Kit.Obj("quest_" + id.ToString().ToLowerInvariant(), questManager);
			T q = go.AddComponent<T>();
			q.QuestID = id;
			q.requiredLevel = requiredLevel;
			q.rewardExp = exp;
			q.rewardCoins = coins;
			q.rewardGems = gems;
			q.missionDesc = missionDesc;
			go.SetActive(false);
			return q;
		}

		/// <summary>Map 1 (level1): the forest's moves, poachers, eagles and powers, by unlock level.
		/// QuestAbilityTrain reads requiredLevel as its ability code (glide 2, lift 3, dash 4, dive 5),
		/// the levels those moves unlock at.</summary>
		static void ForestQuests(Transform m)
		{
			AddQuest<QuestJumpTree>(m, ID.JUMP_20_PLATFORM, 1, 20, 10, 0, S.TXT_QUEST_JUMPTREES20).requiredTree = 20;
			AddQuest<QuestSocial>(m, ID.SIGNINACCT, 1, 30, 20, 1, S.TXT_QUEST_SIGNINACCNT);
			AddQuest<QuestSocial>(m, ID.SHAREONFB, 1, 30, 20, 1, S.TXT_QUEST_SHAREONFB);
			AddQuest<QuestTouchBush>(m, ID.TOUCHBUSH, 1, 20, 10, 1, S.TXT_QUEST_TOUCHBUSH).requiredTouch = 1;
			AddQuest<QuestOutrunPoacher>(m, ID.OUTRUNPOACHER, 1, 30, 15, 0, S.TXT_QUEST_OUTRUNPOACHER);
			AddQuest<QuestDodgePoacher>(m, ID.DODGEPOACHERNET, 1, 30, 15, 0, S.TXT_QUEST_DODGEPOACHERNET);
			AddQuest<QuestReviveButterfly>(m, ID.REVIVE, 1, 30, 20, 0, S.TXT_QUEST_REVIVE_BUTTERFLY);
			AddQuest<QuestAbilityTrain>(m, ID.GLIDETIMES5, 2, 30, 15, 0, S.TXT_QUEST_GLIDETIMES5).reqNoUse = 5;
			AddQuest<QuestGlideTime>(m, ID.GLIDESEC4, 2, 40, 20, 0, S.TXT_QUEST_GLIDE_SEC4).minimumTime = 4;
			AddQuest<QuestFlyPastTrees>(m, ID.FLYPASTTREES5, 2, 40, 20, 0, S.TXT_QUEST_FLYPASTTREES5).requiredTree = 5;
			AddQuest<QuestAbilityTrain>(m, ID.LIFTTIMES5, 3, 30, 15, 0, S.TXT_QUEST_LIFTTIMES5).reqNoUse = 5;
			AddQuest<QuestJumpTree>(m, ID.JUMP_50_PLATFORM, 3, 50, 25, 0, S.TXT_QUEST_JUMPTREES50).requiredTree = 50;
			AddQuest<QuestTouchBush>(m, ID.TOUCHBUSHTIMES5, 3, 40, 20, 0, S.TXT_QUEST_TOUCHBUSHTIMES5).requiredTouch = 5;
			AddQuest<QuestDodgePoacher>(m, ID.DODGEPOACHERTREE, 3, 40, 20, 0, S.TXT_QUEST_DODGEPOACHERTREE);
			AddQuest<QuestAbilityTrain>(m, ID.DASHTIMES5, 4, 30, 15, 0, S.TXT_QUEST_DASHTIMES5).reqNoUse = 5;
			QuestAbilityTrain consec = AddQuest<QuestAbilityTrain>(m, ID.DASHCONSEC3, 4, 50, 25, 1, S.TXT_QUEST_DASH_CONSEC);
			consec.reqNoUse = 3;
			consec.consecutive = true;
			AddQuest<QuestNoCollectible>(m, ID.NOBUGS30, 4, 50, 25, 0, S.TXT_QUEST_DODGECOLLECTIBLE_TREES30).requiredTree = 30;
			AddQuest<QuestReachTreeSpikes>(m, ID.TREESPIKE10, 4, 40, 20, 0, S.TXT_QUEST_REACHTREES_SPIKES10).requiredTree = 10;
			QuestFlyPastTrees spikes = AddQuest<QuestFlyPastTrees>(m, ID.FLYTREESPIKE20, 4, 60, 30, 1, S.TXT_QUEST_FLYPASTTREES_SPIKES20);
			spikes.requiredTree = 20;
			spikes.withSpikes = true;
			AddQuest<QuestAbilityTrain>(m, ID.DIVETIMES5, 5, 30, 15, 0, S.TXT_QUEST_DIVETIMES5).reqNoUse = 5;
			AddQuest<QuestAvoidEagle>(m, ID.DODGEEAGLE, 5, 40, 20, 0, S.TXT_QUEST_AVOID_EAGLE).requiredEagle = 1;
			AddQuest<QuestPowerUpTrain>(m, ID.POWSHIELDTIMES3, 6, 40, 20, 0, S.TXT_QUEST_SHIELDTIMES3).reqNoUse = 3;
			AddQuest<QuestPowShieldCatch>(m, ID.POACHER2CATCHWITHSHIELD, 6, 50, 25, 1, S.TXT_QUEST_POACHERCATCH_SHIELDACTIVE);
			// QuestPowShieldDamage needs more hits than reqNoUse (its comment): n hits -> n - 1.
			AddQuest<QuestPowShieldDamage>(m, ID.SHIELDDAMAGETIMES1, 6, 40, 20, 0, S.TXT_QUEST_SHIELDDAMAGE1).reqNoUse = 0;
			QuestPowShieldDamage dmg = AddQuest<QuestPowShieldDamage>(m, ID.SHIELDDMGCONSEC5, 6, 60, 30, 1, S.TXT_QUEST_SHIELD_DMG_CONSEC5);
			dmg.reqNoUse = 4;
			dmg.consecutive = true;
			AddQuest<QuestShieldExpireNoDmg>(m, ID.EXPIRESHIELDNODMG, 6, 40, 20, 0, S.TXT_QUEST_SHIELD_EXPIRE_NODMG);
			AddQuest<QuestShieldDmgEagle>(m, ID.SHIELDEAGLE, 6, 50, 25, 0, S.TXT_QUEST_SHIELD_DMG_BY_EAGLE);
			AddQuest<QuestShieldUpTime>(m, ID.SHIELDUPSEC5, 6, 40, 20, 0, S.TXT_QUEST_SHIELD_SEC5).minimumTime = 5;
			AddQuest<QuestPowerUpTrain>(m, ID.POWDASHTIMES3, 7, 40, 20, 0, S.TXT_QUEST_POWDASHTIMES3).reqNoUse = 3;
			AddQuest<QuestDodgeOnPowDash>(m, ID.DODGEPOACHERNETPOWDASH, 7, 50, 25, 0, S.TXT_QUEST_DODGEPOACHERNET_POWDASH).Type = QuestDodgeOnPowDash.dodgeType.DODGE_NET;
			AddQuest<QuestDodgeOnPowDash>(m, ID.DODGEPOACHER2POWDASH, 7, 50, 25, 0, S.TXT_QUEST_DODGEPOACHERTREE_POWDASH).Type = QuestDodgeOnPowDash.dodgeType.DODGE_POACHERTREE;
			AddQuest<QuestDodgeOnPowDash>(m, ID.POWDASHSPIKE, 7, 50, 25, 0, S.TXT_QUEST_POWDASH_SPIKE).Type = QuestDodgeOnPowDash.dodgeType.DODGE_SPIKE;
			AddQuest<QuestPowDashWhileEagle>(m, ID.POWDASHWHILEEAGLEFLY, 7, 50, 25, 0, S.TXT_QUEST_POWDASH_WHILE_EAGLEFLY);
			AddQuest<QuestPowDashKillEagle>(m, ID.POWDASHKILLEAGLE, 7, 60, 30, 1, S.TXT_QUEST_POWDASH_KILL_EAGLE).requiredEagle = 1;
			AddQuest<QuestShieldUpgrade>(m, ID.POWSHIELDUPGRADE, 9, 60, 0, 1, S.TXT_QUEST_SHIELD_UPGRADE);
			AddQuest<QuestPowDashUpgrade>(m, ID.POWEDASHUPGRADE, 9, 60, 0, 1, S.TXT_QUEST_POWDASH_UPGRADE);
			AddQuest<QuestTailUpgrade>(m, ID.TAILUPGRADE, 9, 60, 0, 1, S.TXT_QUEST_TAIL_UPGRADE);
			AddQuest<QuestFeetUpgrade>(m, ID.FEETUPGRADE, 9, 60, 0, 1, S.TXT_QUEST_FEET_UPGRADE);
			AddQuest<QuestRating>(m, ID.RATING_2STAR, 10, 60, 30, 1, S.TXT_QUEST_RATING_2STAR);
		}

		/// <summary>Map 3 (level2, opens at level 16): score, special trees, beak rides, monkeys,
		/// bugs, and the harder eagle and shield quests.</summary>
		static void BeachQuests(Transform m)
		{
			AddQuest<QuestReachScore>(m, ID.REACH_SCORE_100, 16, 60, 30, 0, S.TXT_QUEST_SCORE_100).requiredScore = 100;
			AddQuest<QuestJumpSpecialPlatform>(m, ID.JUMP_10_SPECIAL_PLATFORM, 16, 60, 30, 0, S.TXT_QUEST_JUMP_10_YELLOW_TREES).requiredCount = 10;
			AddQuest<QuestRideCount>(m, ID.RIDE_BEAKS_1X, 16, 60, 30, 0, S.TXT_QUEST_RIDE_BEAKS_1X).requiredRideCount = 1;
			AddQuest<QuestKillAnyMonkey>(m, ID.KILL_MONKEYS_10, 16, 60, 30, 0, S.TXT_QUEST_KILL_MONKEYS_10).requiredCount = 10;
			AddQuest<QuestCollectCoins>(m, ID.COLLECT_BUGS_50, 16, 60, 30, 0, S.TXT_QUEST_COLLECT_BUGS_50).requiredCount = 50;
			AddQuest<QuestRating>(m, ID.RATING_3STAR, 16, 80, 40, 1, S.TXT_QUEST_RATING_3STAR);
			AddQuest<QuestReachScore>(m, ID.REACH_SCORE_200, 17, 80, 40, 1, S.TXT_QUEST_SCORE_200).requiredScore = 200;
			AddQuest<QuestRideDuration>(m, ID.RIDE_BEAKS_60_SECS, 17, 80, 40, 1, S.TXT_QUEST_RIDE_BEAKS_60_SECS).requiredDuration = 60f;
			KillMonkeys(m, ID.KILL_MONKEYS_BROWN_10, S.TXT_QUEST_KILL_MONKEYS_BROWN_10, EnemyTreeMonkeyMonitor.MonkeyType.TYPE_BROWN);
			KillMonkeys(m, ID.KILL_MONKEYS_YELLOW_10, S.TXT_QUEST_KILL_MONKEYS_YELLOW_10, EnemyTreeMonkeyMonitor.MonkeyType.TYPE_YELLOW);
			KillMonkeys(m, ID.KILL_MONKEYS_ORANGE_10, S.TXT_QUEST_KILL_MONKEYS_ORANGE_10, EnemyTreeMonkeyMonitor.MonkeyType.TYPE_ORANGE);
			AddQuest<QuestRideNoShootBird>(m, ID.RIDE_BEAKS_60_SECS_SHOOT_NO_BIRD, 18, 100, 50, 2, S.TXT_QUEST_RIDE_BEAKS_60_SECS_SHOOT_NO_BIRD).requiredDuration = 60f;
			AddQuest<QuestJumpTree>(m, ID.JUMPTREES150, 18, 100, 50, 2, S.TXT_QUEST_JUMPTREES150).requiredTree = 150;
			AddQuest<QuestAvoidEagle>(m, ID.DODGEEAGLE3, 18, 80, 40, 1, S.TXT_QUEST_AVOID_EAGLE3).requiredEagle = 3;
			AddQuest<QuestShieldUpTime>(m, ID.SHIELDUPSEC7, 18, 80, 40, 1, S.TXT_QUEST_SHIELD_SEC7).minimumTime = 7;
			AddQuest<QuestPowDashKillEagle>(m, ID.POWDASHKILLEAGLE3, 19, 100, 50, 2, S.TXT_QUEST_POWDASH_KILL_EAGLE3).requiredEagle = 3;
		}

		static void KillMonkeys(Transform m, ID id, S desc, EnemyTreeMonkeyMonitor.MonkeyType type)
		{
			QuestKillMonkeyOneType q = AddQuest<QuestKillMonkeyOneType>(m, id, 17, 80, 40, 1, desc);
			q.requiredType = type;
			q.requiredCount = 10;
		}

		// ---------------------------------------------------------------- prefabs

		/// <summary>The toast a completion puts on the window panel: its description, for a moment.</summary>
		static GameObject QuestToastPrefab()
		{
			GameObject t = Kit.Prefab("WindowQuestCompleted");
			Kit.Anim(t, ToastController);
			t.AddComponent<OneShotEffect>();
			WindowQuestCompleted c = t.AddComponent<WindowQuestCompleted>();
			c.questDescription = Kit.Text("text_quest_toast", t.transform);
			t.AddComponent<ShowQuestText>().toast = c;
			return t;
		}

		/// <summary>The game-over window for one awarded quest (at the camera, outside the canvases):
		/// rewards, description, a checkbox that ticks, then Next.</summary>
		static GameObject QuestCompletePrefab()
		{
			GameObject w = Kit.Prefab("WindowQuestComplete", typeof(AudioSource));
			Kit.Anim(w, Controllers.Window, true);
			WindowQuestComplete q = w.AddComponent<WindowQuestComplete>();
			q.questDescription = Kit.TextMesh("text_quest_complete", w.transform);
			q.rewardExp = Kit.TextMesh("text_quest_reward_exp", w.transform);
			q.rewardCoin = Kit.TextMesh("text_quest_reward_coins", w.transform);
			q.rewardGem = Kit.TextMesh("text_quest_reward_gems", w.transform);
			q.checkBox = Kit.Anim(Kit.Obj("checkbox", w.transform, typeof(SpriteRenderer)), Controllers.Window, true);
			q.buttonNext = Kit.UIButton("button_quest_next", w.transform);
			w.AddComponent<ShowQuestText>().window = q;
			return w;
		}

		/// <summary>The quest log: Active / Locked / Completed pages of rows, the selected row's
		/// rewards, the purse, and Back.</summary>
		static GameObject QuestLogPrefab()
		{
			GameObject w = Kit.Prefab("MenuQuestLog");
			Kit.Anim(w, Controllers.Window, true);
			MenuQuestLog l = w.AddComponent<MenuQuestLog>();
			Transform t = w.transform;
			l.textHeader = Kit.Text("text_questlog_header", t, "Quests");
			l.textSection = Kit.Text("text_questlog_section", t);
			l.textPurse = Kit.Text("text_questlog_purse", t);
			l.textCoinPurse = Kit.Text("text_questlog_coins", t);
			l.textGemPurse = Kit.Text("text_questlog_gems", t);
			l.buttonActive = Kit.UIButton("button_questlog_active", t);
			l.buttonLocked = Kit.UIButton("button_questlog_locked", t);
			l.buttonCompleted = Kit.UIButton("button_questlog_completed", t);
			l.buttonBack = Kit.UIButton("button_questlog_back", t);

			l.questsContainer = Kit.Ui("quests_container", t);
			ScrollRect list = Kit.Ui("quest_list", l.questsContainer.transform, typeof(ScrollRect)).GetComponent<ScrollRect>();
			list.content = Kit.Ui("quest_list_content", list.transform).GetComponent<RectTransform>();
			l.listScrollRect = list;

			l.rewardsContainer = Kit.Ui("rewards_container", t);
			l.textRewards = Kit.Text("text_questlog_rewards", l.rewardsContainer.transform);
			l.textRewardCoin = Kit.Text("text_questlog_reward_coins", l.rewardsContainer.transform);
			l.textRewardExp = Kit.Text("text_questlog_reward_exp", l.rewardsContainer.transform);
			l.textRewardGem = Kit.Text("text_questlog_reward_gems", l.rewardsContainer.transform);
			l.listIsEmptyContainer = Kit.Ui("list_empty_container", t);
			l.textListIsEmpty = Kit.Text("text_questlog_empty", l.listIsEmptyContainer.transform);

			l.questLogPrefab = QuestRowPrefab();
			w.AddComponent<ShowQuestText>().log = l;
			return w;
		}

		/// <summary>One row of the log ("quest_row1".. by place): description, level, lock/check indicator,
		/// a dark tint when not selected; a click selects it.</summary>
		static GameObject QuestRowPrefab()
		{
			GameObject r = Kit.Prefab("quest_row", typeof(Image), typeof(Button));
			WindowQuestDescription d = r.AddComponent<WindowQuestDescription>();
			r.GetComponent<Button>().onClick.AddPersistentListener(d, "Press");
			r.AddComponent<RowName>().prefix = "quest_row";
			d.textQuestDescription = Kit.Text("text_quest_description", r.transform);
			d.textLevelRequirement = Kit.Text("text_quest_level", r.transform);
			d.indicatorBackground = Kit.Image("quest_indicator_bg", r.transform);
			d.indicatorIcon = Kit.Image("quest_indicator", r.transform);
			d.iconLock = Kit.Sprite("icon_lock");
			d.iconCheck = Kit.Sprite("icon_check");
			d.darkTint = Kit.Ui("dark_tint", r.transform, typeof(Image));
			return r;
		}
	}

	/// <summary>The console's screen: logs what a quest window (or the daily challenge's) shows when it
	/// changes, with the buttons it waits for.</summary>
	public class ShowQuestText : MonoBehaviour
	{
		public WindowQuestCompleted toast;
		public WindowQuestComplete window;
		public MenuQuestLog log;
		public WindowChallengeComplete challenge;
		string shown, last;

		static string Flat(string s) { return System.Text.RegularExpressions.Regex.Replace(s, @"\s+", " ").Trim(); }

		void Update()
		{
			string t = null;
			if (toast != null)
				t = "quest done: " + Flat(toast.questDescription.text);
			else if (window != null && window.buttonNext.gameObject.activeSelf)
				t = "quest complete: " + Flat(window.questDescription.text) + " | exp " + window.rewardExp.text + ", coins "
					+ window.rewardCoin.text + ", gems " + window.rewardGem.text + " [button_quest_next]";
			else if (log != null && log.textSection.text.Length > 0 && log.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsTag("IDLE"))
			{
				System.Text.StringBuilder b = new System.Text.StringBuilder("quest log, " + log.textSection.text + ":");
				foreach (WindowQuestDescription d in log.listScrollRect.content.GetComponentsInChildren<WindowQuestDescription>())
					b.Append(" / " + Flat(d.textQuestDescription.text) + " (" + d.textLevelRequirement.text + ")");
				if (log.rewardsContainer.transform.localScale.x > 0)
					b.Append(" | selected: exp " + log.textRewardExp.text + ", coins " + log.textRewardCoin.text + ", gems " + log.textRewardGem.text);
				else
					b.Append(" " + log.textListIsEmpty.text);
				t = b + " [quest_row1.., button_questlog_active / _locked / _completed / _back]";
			}
			else if (challenge != null && challenge.challengePoints.text.Length > 0)
				t = "daily challenge done: score " + challenge.challengePoints.text + " | coins " + challenge.rewardTextCoins.text
					+ ", gems " + challenge.rewardTextGems.text + " [button_challenge_ok]";
			// a text is logged once it has stayed a frame (rows being swapped live one frame)
			if (t != last) { last = t; return; }
			if (t == null || t == shown) return;
			shown = t;
			Debug.Log(t);
		}
	}
}
