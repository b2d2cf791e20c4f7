// Enemies, hazards and poachers in the map scenes (AddEnemies): the eagle generator (ObstacleGenerator,
// eagles named "ObsEagle..." with their warning and bug drop), a flock (ObstacleGroup) for the sky's
// ObstacleGenerator2, cells whose trees carry a caterpillar, a falling nut, a crab, a bramble
// (ObstacleStatic), three tree monkeys (one throws) and the tree poacher (Poacher2), the monkey
// counter, and the net poacher's swing (Level.cs builds the poacher).
using UnityEngine;

namespace Play
{
	/// <summary>
	/// Stands in for an animation clip that keys a collider: on only while the animator's layer 0
	/// is in one of the named states (';'-separated), as the net's swing or the poacher's grab.
	/// </summary>
	public class ColliderWhileState : MonoBehaviour
	{
		public Animator animator;
		public Collider2D target;
		public string states;

		void Update()
		{
			AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
			bool on = false;
			foreach (string s in states.Split(';')) on |= info.IsName(s);
			if (target.enabled != on) target.enabled = on;
		}
	}

	public static partial class Scenes
	{
		const string EagleController = "IDLE; DIE";
		const string CaterpillarController = "IDLE; TRANSFORM,0.4,CURLED; CURLED";
		const string FallingController = "IDLE; SHAKE,0.4,IDLE";
		const string CrabController = "IDLE; ATTACK1,1,IDLE; ATTACK2,1,IDLE; DIE";
		/// <summary>Body (ATTENTION -> ANGRY LOOP, WHACK -> ANGRY LOOP, DIE), eyes, and a third layer.</summary>
		const string MonkeyBody = "IDLE; ATTENTION,0.4,ANGRY LOOP; ANGRY,0.3,ANGRY LOOP; ANGRY LOOP; ASCEND; HIT,0.2,ANGRY LOOP; DIE";
		const string MonkeyLayers = "|EYES NEUTRAL; EYES WEST; EYES EAST|MOUTH";
		/// <summary>The tree poacher: hands close (GRAB) between CAPTURE and CAPTURE END.</summary>
		const string Poacher2Controller = "INVISIBLE; APPEAR,0.4,IDLE; IDLE; CAPTURE,0.3,GRAB; GRAB,0.2,CAPTURE END; CAPTURE END; SUCCESS; FAIL,0.5,IDLE";

		static partial void AddEnemies(LevelParts p)
		{
			if (p.BossBattle) return;
			Kit.Obj("EnemyTreeMonkeyMonitor", null, typeof(EnemyTreeMonkeyMonitor));
			GameObject hit = Effect("HitEffect", EffectController);
			BuildEagles(p, hit);
			BuildCritterCell(p, hit);
			BuildMonkeyCell(p, hit);
			BuildTreePoacherCell(p);

			// The net is out only while he swings; his body meets hazards (KillsPlayer) that send him off.
			Poacher poacher = p.Poacher;
			Kit.Box(poacher.gameObject, 1f, 2f);
			ColliderWhileState swing = poacher.myNet.gameObject.AddComponent<ColliderWhileState>();
			swing.animator = poacher.GetComponent<Animator>();
			swing.target = poacher.myNet.GetComponent<Collider2D>();
			swing.states = "READY CATCH;CATCH";
			swing.target.enabled = false;
		}

		/// <summary>
		/// Eagles from score 15: the generator's box (tagged ObstacleArea, where they screech) is the
		/// lane they pick their height in; each warns for 3 s at the edge, crosses, and drops bugs when
		/// killed. The sky's generator (AddPowers) also gets a flock of two.
		/// </summary>
		static void BuildEagles(LevelParts p, GameObject hit)
		{
			GameObject go = Kit.Obj("ObstacleGenerator", null, new Vector3(0, PlayerSpot.y + 0.5f, 0));
			go.tag = "ObstacleArea";
			Kit.Box(go, 17.8f, 3f);
			ObstacleGenerator g = go.AddComponent<ObstacleGenerator>();
			g.startsAtScore = 15;
			g.startsAtLevel = 1;
			g.startInterval = 20f;
			g.minInterval = 10f;
			GameObject notifier = Effect("EagleNotifier", NotifierController);
			g.obsPrefabs.Add(Eagle(Kit.Prefab("ObsEagleWest"), ObstacleRunAcrossScreen.Direction.WEST, notifier, hit, p.CoinPrefab).gameObject);
			g.obsPrefabs.Add(Eagle(Kit.Prefab("ObsEagleEast"), ObstacleRunAcrossScreen.Direction.EAST, notifier, hit, p.CoinPrefab).gameObject);

			if (p.Ride == null) return;
			ObstacleGenerator2 sky = p.Ride.skyObjects.GetComponentInChildren<ObstacleGenerator2>(true);
			GameObject flock = Kit.Obj("ObsEagleFlock", sky.transform, new Vector3(30f, 0, 0));
			for (int i = 0; i < 2; i++)
			{
				GameObject e = Kit.Obj("ObsEagleFlock" + (i + 1), flock.transform, new Vector3(i * 1.2f, i * 1.2f, 0));
				ObstacleRunAcrossScreen o = Eagle(e, ObstacleRunAcrossScreen.Direction.WEST, notifier, hit, p.CoinPrefab);
				o.autoPositionSelf = false;	// keeps the formation
				o.selfDestroy = false;
				e.SetActive(false);
			}
			sky.obstacleList.Add(flock.AddComponent<ObstacleGroup>());
		}

		static ObstacleRunAcrossScreen Eagle(GameObject go, ObstacleRunAcrossScreen.Direction dir, GameObject notifier, GameObject hit, GameObject coin)
		{
			go.tag = "KillsPlayer";
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<AudioSource>();
			Kit.Box(go, 0.9f, 0.6f);
			Kit.Body(go, true, 1f);
			Kit.Anim(go, EagleController);
			ObstacleRunAcrossScreen o = go.AddComponent<ObstacleRunAcrossScreen>();
			o.myDirection = dir;
			o.speed = 5f;
			o.myDeathAnim = ObstacleRunAcrossScreen.DeathAnimation.FALL;
			o.notifierPrefab = notifier;
			o.hitPrefab = hit;
			o.defaultAudio = new AudioClip { name = "eagle_screech" };
			o.deathAudio = new AudioClip { name = "eagle_death" };
			CollectibleSource drop = go.AddComponent<CollectibleSource>();
			drop.collectiblePrefab = coin;
			drop.produceCount = 3;
			return o;
		}

		/// <summary>From score 8: a caterpillar, a nut that falls when the monkey nears, a crab, and a
		/// bramble in the gap below the platforms.</summary>
		static void BuildCritterCell(LevelParts p, GameObject hit)
		{
			Cell cell = MakeCell(p.Cells.transform, "cell_critters", 100f, new bool[5], false);
			cell.scoreMin = 8;

			Transform pf = cell.platformList[0].transform;
			GameObject cat = Kit.Obj("Caterpillar", pf, new Vector3(0.6f, 0.1f, 0), typeof(SpriteRenderer), typeof(AudioSource));
			cat.tag = "KillsPlayer";
			Kit.Box(cat, 0.8f, 0.4f);
			Kit.Body(cat, true, 1f);
			Kit.Anim(cat, CaterpillarController);
			EnemyCaterpillar c = cat.AddComponent<EnemyCaterpillar>();
			c.topMarker = Kit.Obj("caterpillarTop", pf, new Vector3(0, 0.5f, 0)).transform;
			c.bottomMarker = Kit.Obj("caterpillarBottom", pf, new Vector3(0, -0.5f, 0)).transform;
			c.destination = Kit.Obj("caterpillarDestination", pf, new Vector3(-0.6f, 0.1f, 0)).transform;
			c.HitEffectPrefab = hit;

			pf = cell.platformList[1].transform;
			GameObject nut = Kit.Obj("FallingNut", pf, new Vector3(0, 3.2f, 0), typeof(SpriteRenderer), typeof(AudioSource));
			Kit.Anim(nut, FallingController);
			ObstacleFallingObject f = nut.AddComponent<ObstacleFallingObject>();
			f.colliderObject = Kit.Obj("nut_collider", nut.transform);
			Kit.Box(f.colliderObject, 0.6f, 0.6f);
			f.speed = 6f;

			pf = cell.platformList[2].transform;
			GameObject crabGo = Kit.Obj("Crab", pf, new Vector3(0, 0.1f, 0), typeof(SpriteRenderer), typeof(AudioSource));
			Kit.Box(crabGo, 0.6f, 0.4f);
			Kit.Body(crabGo, true, 1f);
			Kit.Anim(crabGo, CrabController);
			EnemyCrab crab = crabGo.AddComponent<EnemyCrab>();
			crab.parentPlatform = cell.platformList[2];
			crab.westMarker = Kit.Obj("crabWest", pf, new Vector3(-0.6f, 0.1f, 0)).transform;
			crab.eastMarker = Kit.Obj("crabEast", pf, new Vector3(0.6f, 0.1f, 0)).transform;
			crab.HitEffectPrefab = hit;
			crab.pincers = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				// each pincer has its own body, so touching it is not a touch of the crab's body
				GameObject pincer = Kit.Obj(i == 0 ? "pincer_west" : "pincer_east", crabGo.transform, new Vector3(i == 0 ? -0.55f : 0.55f, 0.1f, 0));
				Kit.Box(pincer, 0.4f, 0.35f);
				Kit.Body(pincer, true, 0f);
				crab.pincers[i] = pincer;
			}

			GameObject bramble = Kit.Obj("Bramble", cell.transform, new Vector3(-4f, PlayerSpot.y - 1.8f, 0), typeof(SpriteRenderer));
			bramble.tag = "KillsPlayer";
			Kit.Box(bramble, 1.2f, 0.8f);
			ObstacleStatic s = bramble.AddComponent<ObstacleStatic>();
			s.spawnMarker = p.Cells.spawnMarker;
			s.vanishMarker = p.Cells.vanishMarker;
			cell.gameObject.SetActive(false);
		}

		/// <summary>From score 12: tree monkeys in the leaves over three platforms; brown and orange
		/// whack at arm's length, yellow throws a nut at the end of its attack.</summary>
		static void BuildMonkeyCell(LevelParts p, GameObject hit)
		{
			Cell cell = MakeCell(p.Cells.transform, "cell_monkeys", 100f, new bool[5], false);
			cell.scoreMin = 12;

			GameObject nut = Kit.Prefab("MonkeyNut", typeof(SpriteRenderer));
			nut.tag = "KillsPlayer";
			Kit.Box(nut, 0.4f, 0.4f);
			nut.AddComponent<ProjectileStraight>();

			Monkey("MonkeyBrown", cell.platformList[0], EnemyTreeMonkeyMonitor.MonkeyType.TYPE_BROWN, false, hit, nut);
			Monkey("MonkeyYellow", cell.platformList[2], EnemyTreeMonkeyMonitor.MonkeyType.TYPE_YELLOW, true, hit, nut);
			Monkey("MonkeyOrange", cell.platformList[4], EnemyTreeMonkeyMonitor.MonkeyType.TYPE_ORANGE, false, hit, nut);
			cell.gameObject.SetActive(false);
		}

		static EnemyTreeMonkey Monkey(string name, Platform platform, EnemyTreeMonkeyMonitor.MonkeyType type, bool thrower, GameObject hit, GameObject nut)
		{
			Transform pf = platform.transform;
			GameObject go = Kit.Obj(name, pf, new Vector3(0, 1.4f, 0), typeof(SpriteRenderer), typeof(AudioSource));
			go.tag = "KillsPlayer";
			Kit.Box(go, 0.7f, 0.7f);
			Kit.Body(go, true, 1f);
			Kit.Anim(go, MonkeyBody + (thrower ? "; WHACK,0.4,ANGRY LOOP,!LaunchProjectile" : "; WHACK,0.4,ANGRY LOOP") + MonkeyLayers);
			EnemyTreeMonkey m = go.AddComponent<EnemyTreeMonkey>();
			m.MonkeyType = type;
			m.attackType = thrower ? EnemyTreeMonkey.AttackType.ATTACK_THROW : EnemyTreeMonkey.AttackType.ATTACK_WHACK;
			m.attentionRange = 8f;
			m.attackRange = thrower ? 6f : 1.8f;
			m.SpawnPoints.Add(Kit.Obj(name + "Spot1", pf, new Vector3(0, 1.4f, 0)).transform);
			m.SpawnPoints.Add(Kit.Obj(name + "Spot2", pf, new Vector3(0.3f, 1.8f, 0)).transform);
			m.HitEffectPrefab = hit;
			m.projectile1Prefab = nut;
			m.projectileSource = Kit.Obj("hand", go.transform, new Vector3(-0.3f, 0.2f, 0)).transform;
			if (!thrower)
			{
				GameObject arm = Kit.Obj("arm", go.transform, new Vector3(-0.6f, -0.2f, 0));
				arm.tag = "KillsPlayer";
				ColliderWhileState whack = arm.AddComponent<ColliderWhileState>();
				whack.animator = go.GetComponent<Animator>();
				whack.target = Kit.Box(arm, 0.7f, 0.5f);
				whack.states = "WHACK";
				whack.target.enabled = false;
			}
			return m;
		}

		/// <summary>From score 18: the tree poacher hides in the third tree at the platform and grabs
		/// (HoldsPlayer hands) when the monkey lands there.</summary>
		static void BuildTreePoacherCell(LevelParts p)
		{
			Cell cell = MakeCell(p.Cells.transform, "cell_poacher2", 100f, new bool[5], true);
			cell.scoreMin = 18;
			GameTree tree = cell.platformList[2].GetComponentInParent<GameTree>();
			GameObject go = Kit.Obj("Poacher2", tree.transform, new Vector3(0, PlayerSpot.y + 0.3f, 0), typeof(SpriteRenderer), typeof(AudioSource));
			Kit.Box(go, 1.6f, 1.4f);
			Animator anim = Kit.Anim(go, Poacher2Controller);
			Poacher2 p2 = go.AddComponent<Poacher2>();
			tree.Poacher = p2;
			p2.LeftHand = Hand("hand_left", go.transform, -0.5f, anim);
			p2.RightHand = Hand("hand_right", go.transform, 0.5f, anim);
			cell.gameObject.SetActive(false);
		}

		static PoacherCatch Hand(string name, Transform poacher, float x, Animator anim)
		{
			GameObject go = Kit.Obj(name, poacher, new Vector3(x, -0.2f, 0));
			go.tag = "HoldsPlayer";
			ColliderWhileState grab = go.AddComponent<ColliderWhileState>();
			grab.animator = anim;
			grab.target = Kit.Box(go, 0.9f, 1.2f);
			grab.states = "GRAB";
			grab.target.enabled = false;
			return go.AddComponent<PoacherCatch>();
		}
	}
}
