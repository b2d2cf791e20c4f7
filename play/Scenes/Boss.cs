// Scenes "boss1" (map 2, Razor Wings, BossBird) and "boss2" (map 4, the Crab King Pincer, BossPincer):
// the run scene of Level.cs with GameManager.bossBattle on, five hearts (UIPlayerLife), trees to jump,
// bugs, bounds the whirlpools bounce on, the escape's path on to the right, then the boss with its
// colliders, positions, projectile prefabs (named as the scripts compare them), HP bar, combo
// counter, the reminder assistant and the boss's quests. The Pincer brings the bird to ride
// (Level.Powers' BuildRide) in its fourth phase.
using UnityEngine;
using UnityEngine.UI;
using ID = QuestManager.QUEST_ID;
using S = StringTable.STRING_ID;

namespace Play
{
	public static partial class Scenes
	{
		/// <summary>
		/// Razor Wings: layer 0 the body (each prep state ends with NotifyCanExecuteAttack, DAMAGE runs
		/// longer than the 3 s the boss stays damaged), layers 1-2 unused, layer 3 the weak-hit flash.
		/// </summary>
		const string RazorWingsController =
			"IDLE; INTRO,1.5,INTRO_END,!PlaySound:WINGS; INTRO_END,0.3,IDLE; "
			+ "MELEE PREP,0.8,MELEE,!NotifyCanExecuteAttack,!PlaySound:WINGS; MELEE; "
			+ "LAUNCH_PROJECTILE,0.6,IDLE,!NotifyCanExecuteAttack,!PlaySound:WINGS; "
			+ "TAIL PROJECTILE,0.6,IDLE,!NotifyCanExecuteAttack,!PlaySound:WINGS; "
			+ "WHIRLPOOL PREP,0.8,IDLE,!NotifyCanExecuteAttack,!PlaySound:BURST; "
			+ "RAIN PREP,0.8,IDLE,!NotifyCanExecuteAttack,!PlaySound:WINGS; DAMAGE,3.5,IDLE; DIE"
			+ "|NONE|NONE|NONE; HIT_WEAK,0.3,NONE";
		/// <summary>
		/// The Pincer: layer 0 base (stagger, death), 1 legs, 2 pincers (intro, claw preps ending in
		/// GRAB / BASH, the bullet prep ending in BULLET, each back to IDLE), 3 body (the acid spit, so
		/// it runs beside the bullets in the combo).
		/// </summary>
		const string PincerController =
			"IDLE; STAGGER,0.6,STAGGER_END; STAGGER_END,0.3,IDLE; DEAD"
			+ "|WALK"
			+ "|IDLE; INTRO,1.5,INTRO_END,!Earthquake; INTRO_END,0.5,IDLE; GRAB_PREP,0.8,GRAB; GRAB,1,IDLE,!SandDust; "
			+ "BASH_PREP,0.8,BASH; BASH,0.6,IDLE,!SandDust,!Earthquake; BULLET_PREP,0.6,BULLET; BULLET,2,IDLE"
			+ "|CLOSED; ACID_SPIT,8,CLOSED";
		const string HpBarController = "INVISIBLE; APPEAR,0.5,IDLE; IDLE; DAMAGE,0.2,IDLE";
		const string ComboController = "INVISIBLE; APPEAR,0.3,IDLE; IDLE; INCREMENT,0.2,IDLE; DISAPPEAR,0.3,INVISIBLE";
		const string HeartController = "IDLE; DISAPPEAR,0.3,INVISIBLE; INVISIBLE";
		const string WhirlpoolController = "APPEAR,0.4,IDLE,!PlaySound:WINGS; IDLE; DISAPPEAR,0.4,INVISIBLE; INVISIBLE";
		/// <summary>A water bomb moves while IDLE and explodes when its LIFETIME count runs out (or on contact).</summary>
		const string BombController = "APPEAR,0.3,IDLE; IDLE; EXPLODE,0.4,INVISIBLE,?IDLE:LIFETIME=0; INVISIBLE";
		const string AcidController = "IDLE; EXPLODE,0.4,INVISIBLE; INVISIBLE";

		/// <summary>How many trees the escape path holds: some 100 s of tapping on.</summary>
		const int EscapeTrees = 100;

		static void Boss1() { BuildBossScene(2); }
		static void Boss2() { BuildBossScene(4); }

		/// <summary>The run with bossBattle on, the boss's parts, then every area's hook, then its quests.</summary>
		static Boss BuildBossScene(int mapIndex)
		{
			LevelParts p = BuildRunScene(mapIndex, true, "music_boss" + (mapIndex / 2));
			BuildCells(p);
			BuildCollectibles(p);
			BuildParallax(p);
			BuildBounds();
			BuildEscapePath(p);
			p.Gm.uiPlayerLife = Hearts(p);
			HPBar bar = HpBar(p.Hud);
			ComboManager combo = Combo(p.Hud);
			Boss boss = mapIndex == 2 ? (Boss)RazorWings(p, bar, combo) : Pincer(p, bar, combo);
			AddAreas(p);
			if (mapIndex == 2) RazorWingsQuests(p.Quests.transform, (BossBird)boss, p.Player);
			else PincerQuests(p.Quests.transform, (BossPincer)boss, p.Player);
			return boss;
		}

		// ---------------------------------------------------------------- shared parts

		/// <summary>
		/// Bounds outside the screen, named by side: the whirlpools bounce off them and a monkey that
		/// meets one jumps. The north one reaches far up, so a monkey jumping into it stays inside until
		/// it falls back out (a thin one would jump it again each time it drops onto it); the east one
		/// starts past where an escape ends (1 beyond the screen's edge at 8.9).
		/// </summary>
		static void BuildBounds()
		{
			Bound("bounds_north", new Vector3(0, 15f, 0), 20f, 20f, GameBounds.Direction.NORTH);
			Bound("bounds_south", new Vector3(0, -5.5f, 0), 20f, 1f, GameBounds.Direction.SOUTH);
			Bound("bounds_east", new Vector3(11.5f, 0, 0), 1f, 12f, GameBounds.Direction.EAST);
			Bound("bounds_west", new Vector3(-9.4f, 0, 0), 1f, 12f, GameBounds.Direction.WEST);
		}

		/// <summary>
		/// Trees and ground going on to the right along the escape's path: the escape walks the monkey
		/// right, each tap a glide, until it lands on a tree, so wherever the taps stop it drops to the
		/// ground, bounces up as high as the platforms and meets one. The trees (their platforms, all of
		/// a tree the escape touches) stand past where the cells' trees can reach, the ground goes on
		/// from the end of the bug generator's one; nothing of them shows during the fight.
		/// </summary>
		static void BuildEscapePath(LevelParts p)
		{
			Transform path = Kit.Obj("escape_path", p.World).transform;
			float start = p.Cells.spawnMarker.position.x + 2f, end = start + EscapeTrees * TreeGap;
			for (int i = 0; i < EscapeTrees; i++)
				Platform(path, "escape_tree" + (i + 1), start + i * TreeGap);
			GameObject floor = p.Gm.collectibleGenerator.groundMarker;
			BoxCollider2D floorBox = floor.GetComponent<BoxCollider2D>();
			float from = floor.transform.position.x + floorBox.size.x / 2;
			GameObject ground = Kit.Obj("escape_ground", path, new Vector3((from + end) / 2, floor.transform.position.y, 0));
			ground.tag = floor.tag;
			Kit.Box(ground, end - from, floorBox.size.y);
		}

		static void Bound(string name, Vector3 at, float w, float h, GameBounds.Direction d)
		{
			GameObject go = Kit.Obj(name, null, at);
			go.tag = "GameBounds";
			Kit.Box(go, w, h);
			go.AddComponent<GameBounds>().direction = d;
		}

		/// <summary>Five hearts on the HUD ("heart1".."heart5"), one lost per hit.</summary>
		static UIPlayerLife Hearts(LevelParts p)
		{
			UIPlayerLife life = Kit.Ui("player_life", p.Hud).AddComponent<UIPlayerLife>();
			life.player = p.Player;
			life.hearts = new Heart[GameConstants.PLAYER_MAX_LIFE];
			for (int i = 0; i < life.hearts.Length; i++)
			{
				GameObject h = Kit.Ui("heart" + (i + 1), life.transform, typeof(Image));
				Kit.Anim(h, HeartController);
				life.hearts[i] = h.AddComponent<Heart>();
			}
			return life;
		}

		static HPBar HpBar(Transform hud)
		{
			GameObject go = Kit.Ui("hp_bar", hud, typeof(Image));
			Kit.Anim(go, HpBarController);
			HPBar bar = go.AddComponent<HPBar>();
			bar.hpBar = Kit.Image("hp_bar_fill", go.transform);
			return bar;
		}

		static ComboManager Combo(Transform hud)
		{
			GameObject go = Kit.Ui("combo", hud, typeof(AudioSource));
			Kit.Anim(go, ComboController);
			ComboManager c = go.AddComponent<ComboManager>();
			c.comboCountUI = Kit.Text("text_combo", go.transform);
			c.comboGrade = Kit.Image("combo_grade", go.transform);
			c.good = Kit.Sprite("combo_good");
			c.cool = Kit.Sprite("combo_cool");
			c.great = Kit.Sprite("combo_great");
			c.super = Kit.Sprite("combo_super");
			c.awesome = Kit.Sprite("combo_awesome");
			c.marvelous = Kit.Sprite("combo_marvelous");
			return c;
		}

		/// <summary>The boss's common fields; its body stays kinematic until it falls.</summary>
		static T BossObject<T>(string name, Vector3 spawn, string controller, LevelParts p, HPBar bar, ComboManager combo, int maxHP) where T : Boss
		{
			GameObject go = Kit.Obj(name, null, spawn, typeof(SpriteRenderer), typeof(AudioSource));
			Kit.Body(go, true, 1f);
			Kit.Anim(go, controller);
			T boss = go.AddComponent<T>();
			boss.maxHP = maxHP;
			boss.hpBarUI = bar;
			boss.comboManager = combo;
			boss.playerCharacter = p.Player;
			boss.hitPrefab = new[] { Effect("HitWeak", EffectController), Effect("HitArmored", EffectController) };
			return boss;
		}

		/// <summary>
		/// A collider child of the boss, tagged KillsPlayer: Boss starts with its colliders counted as
		/// harmful, and switches the KillsPlayer / Untagged ones back and forth.
		/// </summary>
		static GameObject Part(string name, Transform boss, Vector3 at, float w, float h, string tag = "KillsPlayer")
		{
			GameObject go = Kit.Obj(name, boss, at, typeof(SpriteRenderer));
			go.tag = tag;
			Kit.Box(go, w, h);
			return go;
		}

		static Transform Marker(string name, Vector3 at, Transform parent = null)
		{
			return Kit.Obj(name, parent, at).transform;
		}

		/// <summary>A projectile prefab: trigger, tag KillsPlayer (a shield reflects it as a PlayerBullet).</summary>
		static GameObject Shot(string name, float w, float h, params System.Type[] types)
		{
			GameObject go = Kit.Prefab(name, typeof(SpriteRenderer));
			go.tag = "KillsPlayer";
			Kit.Box(go, w, h);
			foreach (System.Type t in types) go.AddComponent(t);
			return go;
		}

		// ---------------------------------------------------------------- Razor Wings

		/// <summary>
		/// Razor Wings flies in from the upper right to its post once ten trees are passed. Its body is
		/// two boxes with a gap at its pivot, where the blades leave from, so a blade doesn't strike its
		/// own boss; while the monkey dashes the bird flies to its x and the boxes meet it.
		/// </summary>
		static BossBird RazorWings(LevelParts p, HPBar bar, ComboManager combo)
		{
			BossBird b = BossObject<BossBird>("RazorWings", new Vector3(12f, 3f, 0), RazorWingsController, p, bar, combo, 300);
			Transform t = b.transform;
			Part("body_upper", t, new Vector3(0.5f, 1.6f, 0), 3f, 2.6f);
			Part("body_lower", t, new Vector3(0.5f, -1.6f, 0), 3f, 2.6f);

			b.initialPosition = Marker("bird_post", new Vector3(5f, 0, 0));
			b.meleeTarget = Marker("bird_melee_target", PlayerSpot);
			b.positionsPhase2 = new[] { Marker("bird_phase2_a", new Vector3(5f, 2f, 0)), Marker("bird_phase2_b", new Vector3(4f, -1f, 0)), Marker("bird_phase2_c", new Vector3(6f, 0.5f, 0)) };
			b.positionsPhase3 = new[] { Marker("bird_phase3_a", new Vector3(3f, 1f, 0)), Marker("bird_phase3_b", new Vector3(6f, -1f, 0)) };
			b.positionRainofBlades = Marker("bird_rain_post", new Vector3(1f, 4f, 0));
			b.rainSpawnBounds = new[] { Marker("rain_bound_west", new Vector3(-7f, 5f, 0)), Marker("rain_bound_east", new Vector3(8f, 5f, 0)) };
			b.projectileSource1 = Marker("whirlpool_source", new Vector3(-1.5f, 0, 0), t);
			b.projectileSource2 = Marker("tail_source", new Vector3(-1.5f, -0.1f, 0), t);

			// black blades bounce off the shield (then hurt the boss), white ones don't
			GameObject black = Shot(GameConstants.NAME_BLACK_FEATHERBLADE, 0.8f, 0.3f, typeof(ProjectileStraight));
			ProjectileStraight bs = black.GetComponent<ProjectileStraight>();
			bs.bounceOnShield = true;
			bs.lookAtTarget = true;
			bs.damage = 5;
			GameObject white = Shot(GameConstants.NAME_WHITE_FEATHERBLADE, 0.8f, 0.3f, typeof(ProjectileStraight));
			white.GetComponent<ProjectileStraight>().lookAtTarget = true;
			b.projectile1Prefab = black;
			b.projectile2Prefab = white;
			// whirlpools carry a kinematic body so they meet the bounds
			GameObject whirl = Shot(GameConstants.NAME_WHIRLPOOL, 1.2f, 1.2f, typeof(AudioSource));
			Kit.Body(whirl, true, 0f);
			Kit.Anim(whirl, WhirlpoolController);
			whirl.AddComponent<ProjectileBounceAround>();
			whirl.AddComponent<Whirlpool>().lifetime = 5f;
			b.whirlpoolPrefab1 = whirl;
			b.whirlpoolPrefab2 = whirl;

			GameAssistantRazorWings a = Kit.Obj("GameAssistantRazorWings", null).AddComponent<GameAssistantRazorWings>();
			WireAssistant(a, p);
			a.boss = b;
			b.assistant = a;
			return b;
		}

		// ---------------------------------------------------------------- the Pincer

		/// <summary>
		/// The Crab King walks in along the beach from the right (its pivot on the sand). Facing west
		/// (scale 1) its body, claw (armored) and claw tip (BossMelee) sit low in front of it, and its
		/// eye on a stalk, the weak spot (tagged Boss: harmless to touch), leans over the monkey's path
		/// at the top of a jump. In phase 3 it crosses to the left and faces east (scale -1) while the
		/// monkey moves 6 right; in phase 4 it goes back and the bird to ride comes. The monkey's spot
		/// it moves (playerPosition) is the scene's playerMarker, where a revive puts the monkey, so
		/// one revived in phase 3 stands under the eye too.
		/// </summary>
		static BossPincer Pincer(LevelParts p, HPBar bar, ComboManager combo)
		{
			const float sand = -3.5f;
			BossPincer b = BossObject<BossPincer>("Pincer", new Vector3(14f, sand, 0), PincerController, p, bar, combo, 500);
			Transform t = b.transform;
			Part("body", t, new Vector3(1.5f, 0.75f, 0), 3f, 1.5f);
			BossHitArea claw = Part("claw", t, new Vector3(-0.5f, 0.5f, 0), 1.5f, 1f).AddComponent<BossHitArea>();
			claw.armored = true;
			claw.damageReduction = 0.5f;
			GameObject tip = Part("claw_tip", t, new Vector3(-1.6f, 0.4f, 0), 0.8f, 0.8f, "BossMelee");
			tip.AddComponent<BossMelee>().parent = b;
			GameObject eye = Part("weakspot", t, new Vector3(-5.5f, 4f, 0), 1f, 1f, "Boss");
			eye.AddComponent<BossHitArea>().damageReduction = 1f;
			b.core = eye.transform;
			GameObject dust = Kit.Obj("sand_dust", t, new Vector3(-1f, 0, 0), typeof(ParticleSystem));
			dust.SetActive(false);
			b.sandDust = dust.GetComponent<ParticleSystem>();

			b.cutscenePosition2 = Marker("pincer_cutscene_east", new Vector3(7f, sand, 0));
			b.cutscenePosition1 = Marker("pincer_cutscene_west", new Vector3(-1f, sand, 0));
			b.phase1Position = Marker("pincer_phase1", new Vector3(1.5f, sand, 0));
			b.phase2Position = Marker("pincer_phase2", new Vector3(1.5f, sand, 0));
			b.phase3Position = Marker("pincer_phase3", new Vector3(-3.5f, sand, 0));
			b.playerPosition = p.PlayerMarker.transform;
			b.projectileSource1 = Marker("bullet_source1", new Vector3(-2.5f, 1.2f, 0), t);
			b.projectileSource2 = Marker("bullet_source2", new Vector3(-2.5f, 0.4f, 0), t);
			b.acidSpitSource = Marker("acid_source", new Vector3(-1f, 1.6f, 0), t);

			// water bullets: reflected by the shield; a wider child notes a shield meeting one
			GameObject bullet = Shot("PincerBullet", 0.4f, 0.4f, typeof(ProjectileStraight));
			ProjectileStraight ps = bullet.GetComponent<ProjectileStraight>();
			ps.speed = 5f;
			ps.bounceOnShield = true;
			ps.damage = 5;
			GameObject check = Kit.Obj("shield_check", bullet.transform, typeof(WaterBulletQuestCheck));
			Kit.Box(check, 1.2f, 1.2f);
			b.pincerBulletPrefab = bullet;
			GameObject bomb = Shot("PincerBomb", 0.7f, 0.7f);
			Kit.Anim(bomb, BombController);
			PincerBomb pb = bomb.AddComponent<PincerBomb>();
			pb.speed = 3f;
			pb.lifetime = 3;
			b.pincerBombPrefab = bomb;
			GameObject acid = Shot("AcidSpit", 0.5f, 0.5f);
			Kit.Body(acid, true, 1f);
			Kit.Anim(acid, AcidController);
			acid.AddComponent<AcidSpit>().lifespan = 4f;
			b.pincerAcidSpitPrefab = acid;

			// the bird comes in phase 4 (BossPincer activates it); it rides at the crab's level
			PlayerRide ride = BuildRide(p, false);
			ride.skyObjects = null;
			ride.gameObject.SetActive(false);
			b.playerRide = ride;
			p.Ride = ride;

			GameAssistantPincer a = Kit.Obj("GameAssistantPincer", null).AddComponent<GameAssistantPincer>();
			WireAssistant(a, p);
			a.boss = b;
			a.playerRide = ride;
			return b;
		}

		// ---------------------------------------------------------------- quests

		static T BossQuest<T>(Transform m, ID id, int level, S desc, Boss boss, PlayerCharacter player, int kills = 1) where T : Quest
		{
			T q = AddQuest<T>(m, id, level, 60, 30, 1, desc);
			QuestBoss qb = q as QuestBoss;
			if (qb != null) { qb.boss = boss; qb.player = player; qb.numOfKills = kills; qb.requiredTimeToKill = 120f; }
			QuestBeatTheBoss qt = q as QuestBeatTheBoss;
			if (qt != null) { qt.boss = boss; qt.player = player; qt.numOfKills = kills; qt.requiredTimeToKill = 120f; }
			QuestCombo qc = q as QuestCombo;
			if (qc != null) { qc.boss = boss; qc.numOfCombos = kills; }
			QuestNoCollectible qn = q as QuestNoCollectible;
			if (qn != null) qn.boss = boss;
			QuestPincer qp = q as QuestPincer;
			if (qp != null) qp.numOfTimes = kills;
			return q;
		}

		/// <summary>The quests both bosses share, from the level their map opens at: the first blow, the
		/// win and its conditions, a spit hit.</summary>
		static void WinQuests(Transform m, Boss b, PlayerCharacter pc, int level)
		{
			BossQuest<QuestBoss>(m, ID.BOSS_LANDFIRSTBLOW, level, S.TXT_QUEST_BOSS_LANDFIRSTBLOW, b, pc);
			BossQuest<QuestBoss>(m, ID.BEATTHEBOSS, level, S.TXT_QUEST_BEATTHEBOSS_TIMES1, b, pc, 1);
			BossQuest<QuestBoss>(m, ID.BEATTHEBOSS_IN2MINS, level, S.TXT_QUEST_BEATTHEBOSS_IN2MINUTES, b, pc);
			BossQuest<QuestBoss>(m, ID.BEATTHEBOSS_WITHOUTREVIVE, level, S.TXT_QUEST_BEATTHEBOSS_WITHOUTREVIVE, b, pc);
			BossQuest<QuestBoss>(m, ID.BEATTHEBOSS_WITH5HEARTSREMAINING, level, S.TXT_QUEST_BEATTHEBOSS_WITH5HEARTSREMAINING, b, pc);
			BossQuest<QuestBoss>(m, ID.DAMAGEBOSS_WITHSPITOON, level, S.TXT_QUEST_DAMAGEBOSS_WITHSPITOON, b, pc);
		}

		/// <summary>Map 2 (boss1, opens at level 11): the win, its conditions, combos, and each attack
		/// avoided, shielded or answered.</summary>
		static void RazorWingsQuests(Transform m, BossBird b, PlayerCharacter pc)
		{
			WinQuests(m, b, pc, 11);
			BossQuest<QuestBeatTheBoss>(m, ID.BEATTHEBOSS5, 12, S.TXT_QUEST_BEATTHEBOSS_TIMES5, b, pc, 5);
			BossQuest<QuestBeatTheBoss>(m, ID.BEATTHEBOSS10, 14, S.TXT_QUEST_BEATTHEBOSS_TIMES10, b, pc, 10);
			BossQuest<QuestCombo>(m, ID.COMBO3, 11, S.TXT_QUEST_COMBO3, b, pc, 3);
			BossQuest<QuestCombo>(m, ID.COMBO6, 12, S.TXT_QUEST_COMBO6, b, pc, 6);
			BossQuest<QuestCombo>(m, ID.COMBO9, 13, S.TXT_QUEST_COMBO9, b, pc, 9);
			Skill(m, ID.AVOIDATTACK_CLAW, 11, S.TXT_QUEST_AVOIDATTACK_CLAW);
			Skill(m, ID.AVOIDATTACK_BLACKFEATHERBLADES, 11, S.TXT_QUEST_AVOIDATTACK_BLACKFEATHERBLADES);
			Skill(m, ID.AVOIDATTACK_WHITEFEATHERBLADES, 11, S.TXT_QUEST_AVOIDATTACK_WHITEFEATHERBLADES);
			Skill(m, ID.AVOIDATTACK_WHIRLPOOL, 11, S.TXT_QUEST_AVOIDATTACK_WHIRLPOOL);
			Skill(m, ID.AVOIDATTACK_RAINOFBLADES, 11, S.TXT_QUEST_AVOIDATTACK_RAINOFBLADES);
			Skill(m, ID.SHIELD_USE_ONCLAW, 11, S.TXT_QUEST_SHIELD_USE_ONCLAW);
			Skill(m, ID.SHIELD_USE_ONWHIRLPOOL, 11, S.TXT_QUEST_SHIELD_USE_ONWHIRLPOOL);
			Skill(m, ID.SHIELD_USE_ONWHITEFEATHERBLADES_3TIMES, 12, S.TXT_QUEST_SHIELD_USE_ONWHITEFEATHERBLADES_3TIMES);
			Skill(m, ID.DASH_DURINGCLAW, 11, S.TXT_QUEST_DASH_DURINGCLAW);
			Skill(m, ID.DAMAGEBOSS_DURINGCLAW, 12, S.TXT_QUEST_DAMAGEBOSS_DURINGCLAW);
			Skill(m, ID.DIVE_DURINGCLAW, 12, S.TXT_QUEST_DIVE_DURINGCLAW);
			Skill(m, ID.DEFLECT_BLACKFEATHERBLADES, 13, S.TXT_QUEST_DEFLECT_BLACKFEATHERBLADES);
			Skill(m, ID.DAMAGEBOSS_USINGBLACKFEATHERBLADE, 13, S.TXT_QUEST_DAMAGEBOSS_USINGBLACKFEATHERBLADE);
			AddQuest<QuestShield>(m, ID.SHIELD_DONOTUSE_INAGAME, 11, 60, 30, 1, S.TXT_QUEST_SHIELD_DONOTUSEINAGAME);
			BossQuest<QuestNoCollectible>(m, ID.NOBUGSUNTILGAMEOVER, 12, S.TXT_QUEST_DODGECOLLECTIBLE_UNTILGAMEOVER, b, pc);
		}

		static void Skill(Transform m, ID id, int level, S desc)
		{
			AddQuest<QuestRazorWingsSkill>(m, id, level, 60, 30, 1, desc);
		}

		/// <summary>Map 4 (boss2, opens at level 21): the win, weak-spot hits, shield and dash uses, each
		/// attack avoided, the beak ride.</summary>
		static void PincerQuests(Transform m, BossPincer b, PlayerCharacter pc)
		{
			WinQuests(m, b, pc, 21);
			BossQuest<QuestBeatTheBoss>(m, ID.BEATTHEBOSS5, 22, S.TXT_QUEST_BEATTHEBOSS_TIMES5, b, pc, 5);
			BossQuest<QuestCombo>(m, ID.COMBO6, 21, S.TXT_QUEST_COMBO6, b, pc, 6);
			BossQuest<QuestCombo>(m, ID.COMBO12, 22, S.TXT_QUEST_COMBO12, b, pc, 12);
			BossQuest<QuestPincer>(m, ID.HIT_PINCER_WEAKSPOT_10, 21, S.TXT_QUEST_HIT_PINCER_WEAKSPOT_10, b, pc, 10);
			BossQuest<QuestPincer>(m, ID.HIT_PINCER_WEAKSPOT_20, 21, S.TXT_QUEST_HIT_PINCER_WEAKSPOT_20, b, pc, 20);
			BossQuest<QuestPincer>(m, ID.HIT_PINCER_WEAKSPOT_30, 22, S.TXT_QUEST_HIT_PINCER_WEAKSPOT_30, b, pc, 30);
			BossQuest<QuestPincer>(m, ID.HIT_PINCER_WEAKSPOT_40, 23, S.TXT_QUEST_HIT_PINCER_WEAKSPOT_40, b, pc, 40);
			BossQuest<QuestPincer>(m, ID.HIT_PINCER_WEAKSPOT_50, 24, S.TXT_QUEST_HIT_PINCER_WEAKSPOT_50, b, pc, 50);
			BossQuest<QuestPincer>(m, ID.SHIELD_ON_WATER_BULLET, 21, S.TXT_QUEST_SHIELD_ON_WATER_BULLET, b, pc);
			BossQuest<QuestPincer>(m, ID.SHIELD_ON_ACID_SPIT, 22, S.TXT_QUEST_SHIELD_ON_ACID_SPIT, b, pc);
			BossQuest<QuestPincer>(m, ID.POWERDASH_DURING_CLAWBASH, 21, S.TXT_QUEST_POWERDASH_DURING_CLAWBASH, b, pc);
			BossQuest<QuestPincer>(m, ID.HIT_PINCER_POWERDASH_20, 22, S.TXT_QUEST_HIT_PINCER_POWERDASH_20, b, pc, 20);
			BossQuest<QuestPincer>(m, ID.HIT_PINCER_SPITOON_20, 22, S.TXT_QUEST_HIT_PINCER_SPITOON_20, b, pc, 20);
			BossQuest<QuestPincer>(m, ID.HIT_PINCER_SPITOON_WHILE_RIDINGBEAK, 23, S.TXT_QUEST_HIT_PINCER_SPITOON_WHILE_RIDINGBEAK, b, pc);
			BossQuest<QuestPincer>(m, ID.AVOIDATTACK_CLAWGRAB, 21, S.TXT_QUEST_AVOIDATTACK_CLAWGRAB, b, pc);
			BossQuest<QuestPincer>(m, ID.AVOIDATTACK_CLAWBASH, 21, S.TXT_QUEST_AVOIDATTACK_CLAWBASH, b, pc);
			BossQuest<QuestPincer>(m, ID.AVOIDATTACK_WATERBOMB, 21, S.TXT_QUEST_AVOIDATTACK_WATERBOMB, b, pc);
			BossQuest<QuestPincer>(m, ID.AVOIDATTACK_WATERBULLET, 21, S.TXT_QUEST_AVOIDATTACK_WATERBULLET, b, pc);
			BossQuest<QuestPincer>(m, ID.AVOIDATTACK_ACIDSPIT, 22, S.TXT_QUEST_AVOIDATTACK_ACIDSPIT, b, pc);
			BossQuest<QuestPincer>(m, ID.NEVER_MISS_BEAK, 23, S.TXT_QUEST_NEVER_MISS_BEAK, b, pc);
			AddQuest<QuestShield>(m, ID.SHIELD_DONOTUSE_INAGAME, 21, 60, 30, 1, S.TXT_QUEST_SHIELD_DONOTUSEINAGAME);
		}
	}
}
