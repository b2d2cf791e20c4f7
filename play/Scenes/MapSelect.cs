// Scenes "mapselect" (MapSelection: map nodes, info panel, map pages with comic replay buttons, the
// locked / coming-soon / character windows, MainScreen with its poacher) and "comics" (ComicsScene:
// screen tint, one ComicsManager a map node, pages, Next/Previous/Skip).
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
	public static partial class Scenes
	{
		/// <summary>The map nodes: scene, required level (GameManager's unlock levels), comic strip.</summary>
		static readonly string[] MapScenes = { "level1", "boss1", "level2", "boss2" };
		/// <summary>
		/// Read by index alongside MapScenes: node i needs MapRequiredLevels[i], so "level2" at
		/// index 2 needs level 16, and both arrays must keep the same length.
		/// </summary>
		static readonly int[] MapRequiredLevels = { 1, 11, 16, 21 };

		/// <summary>A comic page: appears, then waits tagged IDLE.</summary>
		const string ComicPageController = "APPEAR,0.5,IDLE; IDLE";
		/// <summary>The comics' tint starts black and fades out to show the comic.</summary>
		const string ComicsTintController = "BLACK; FADE OUT BLACK,0.5,INVISIBLE; INVISIBLE; FADE IN BLACK,0.5,BLACK";

		static void MapSelect()
		{
			Kit.MainCamera("music_map");
			DecorPlayer(new Vector3(0, -2, 0));
			MainScreen ms = Kit.Obj("MainScreen", null).AddComponent<MainScreen>();
			// Both positions handed to DecorPoacher sit at y -2, the decor player's height, with
			// the second one 4 left of the player at x 0.
			ms.poacher = DecorPoacher(new Vector3(-12, -2, 0), new Vector3(-4, -2, 0));

			GameObject hud = Canvas("hud_canvas");
			GameObject windows = Canvas("window_canvas");
			MapSelection sel = Kit.Obj("MapSelection", null).AddComponent<MapSelection>();
			// GetComponent returns null if the object Canvas made has no CanvasGroup, and this
			// field would then be null.
			sel.hudCanvasGroup = hud.GetComponent<CanvasGroup>();
			sel.windowCanvasTransform = windows.transform;

			// One node more than there are scenes: four scenes give nodes 0..3 that can be played,
			// plus node 4, the disabled coming-soon node.
			sel.maps = new UIMapTrail[MapScenes.Length + 1];
			for (int i = 0; i < sel.maps.Length; i++)
				sel.maps[i] = MapNode(sel, hud.transform, i);
			// Page i holds map nodes 2i (level) and 2i+1 (boss).
			sel.mapPages = new UIMapPage[MapScenes.Length / 2];
			// Integer division gives 2 pages for 4 scenes, and an odd last scene would get no
			// page. Names count from 1 (map_page1, map_page2).
			for (int i = 0; i < sel.mapPages.Length; i++)
				sel.mapPages[i] = MapPage(hud.transform, i + 1);

			GameObject info = Kit.Ui("map_info", hud.transform, typeof(Image));
			Kit.Anim(info, Controllers.Window);
			sel.mapInfo = info.AddComponent<UIMapInfo>();
			sel.mapInfo.textHighScore = Kit.Text("text_highscore", info.transform);
			sel.mapInfo.textQuestProgress = Kit.Text("text_quests", info.transform);

			sel.buttonPlay = Kit.UIButton("button_play_map", hud.transform);
			sel.buttonCharacter = Kit.UIButton("button_character", hud.transform);

			sel.mapLockedWindowPrefab = MapLockedWindowPrefab();
			sel.comingSoonWindowPrefab = ComingSoonWindowPrefab();
			sel.characterWindowPrefab = CharacterWindowPrefab();
		}

		/// <summary>Node i: "button_map{i+1}", a button on the trail; the one past the maps is disabled (coming soon).</summary>
		static UIMapTrail MapNode(MapSelection sel, Transform parent, int i)
		{
			GameObject go = Kit.Ui("button_map" + (i + 1), parent, typeof(Image), typeof(Button));
			UIMapTrail node = go.AddComponent<UIMapTrail>();
			// The node itself is passed as the listener's argument, so one OnClick_Map on
			// MapSelection serves every node and can tell which one was pressed.
			go.GetComponent<Button>().onClick.AddPersistentListener(sel, "OnClick_Map", node);
			node.mapIndex = i;
			// Only nodes inside MapScenes get a scene, a required level, a comic strip and the
			// LOCKED default. The extra node keeps mapToLoad unset.
			if (i < MapScenes.Length)
			{
				node.mapToLoad = MapScenes[i];
				node.requiredLevel = MapRequiredLevels[i];
				node.hasComicStrip = true;
				node.defaultStatus = UIMapTrail.Status.LOCKED;
			}
			else
			{
				// A required level of MAX_LEVEL together with the DISABLED status marks the node
				// past the maps.
				node.requiredLevel = GameConstants.MAX_LEVEL;
				node.defaultStatus = UIMapTrail.Status.DISABLED;
			}
			node.starRating = new GameObject[3];
			for (int s = 0; s < 3; s++)
				node.starRating[s] = Kit.Image("star" + (s + 1), go.transform).gameObject;
			node.statusIcon = Kit.Image("status_icon", go.transform);
			// The status icon's animator has a single IDLE state.
			node.animatorStatusIcon = Kit.Anim(node.statusIcon.gameObject, "IDLE");
			node.glowEffect = Kit.Obj("glow", go.transform, typeof(SpriteRenderer));
			// Sprites are looked up as map_info_1 to map_info_5, so the coming-soon node needs its
			// own sprite too.
			node.mapInfoSprite = Kit.Sprite("map_info_" + (i + 1));
			node.lockIcon = Kit.Sprite("icon_lock");
			node.unvisitedIcon = Kit.Sprite("icon_unvisited");
			// Disabled and locked nodes share one grey; the active node is tinted yellow.
			node.colorDisabled = new Color(0.5f, 0.5f, 0.5f);
			node.colorLocked = new Color(0.5f, 0.5f, 0.5f);
			node.colorUnvisited = Color.white;
			node.colorVisited = Color.white;
			node.colorActive = new Color(1f, 0.92f, 0.016f);
			return node;
		}

		/// <summary>Page n: the level and boss of map pair n, their stats and comic replay buttons.</summary>
		static UIMapPage MapPage(Transform parent, int n)
		{
			GameObject go = Kit.Ui("map_page" + n, parent);
			UIMapPage page = go.AddComponent<UIMapPage>();
			page.buttonComicLevel = Kit.UIButton("button_comic_level" + n, go.transform);
			page.buttonComicBoss = Kit.UIButton("button_comic_boss" + n, go.transform);
			// Each stats object holds the highscore and quest text meshes for its half of the
			// page.
			page.levelStats = Kit.Obj("level_stats" + n, go.transform);
			page.levelHighscore = Kit.TextMesh("level_highscore" + n, page.levelStats.transform);
			page.levelQuest = Kit.TextMesh("level_quests" + n, page.levelStats.transform);
			page.bossStats = Kit.Obj("boss_stats" + n, go.transform);
			page.bossHighscore = Kit.TextMesh("boss_highscore" + n, page.bossStats.transform);
			page.bossQuest = Kit.TextMesh("boss_quests" + n, page.bossStats.transform);
			return page;
		}

		static GameObject MapLockedWindowPrefab()
		{
			GameObject w = Kit.Prefab("WindowMapLocked", typeof(WindowMapLocked));
			WindowMapLocked wml = w.GetComponent<WindowMapLocked>();
			// The message id is set here on the prefab and travels with every copy instantiated
			// from it.
			wml.messageId = StringTable.STRING_ID.TXT_MSG_MAP_UNLOCK;
			wml.message = Kit.Text("message", w.transform);
			// Kit.Button binds by method name, so these strings must match methods on
			// WindowMapLocked.
			wml.buttonUnlock = Kit.Button("button_unlock", w.transform, wml, "OnClick_Unlock");
			wml.buttonClose = Kit.Button("button_close", w.transform, wml, "OnClick_Close");
			return w;
		}

		static GameObject ComingSoonWindowPrefab()
		{
			GameObject w = Kit.Prefab("WindowComingSoon", typeof(WindowComingSoon));
			// The message is a fixed literal.
			Kit.Text("message", w.transform, "Coming soon!");
			w.GetComponent<WindowComingSoon>().continueButton = Kit.UIButton("button_continue", w.transform);
			return w;
		}

		static GameObject CharacterWindowPrefab()
		{
			GameObject w = Kit.Prefab("WindowCharacter", typeof(WindowCharacter));
			WindowCharacter wc = w.GetComponent<WindowCharacter>();
			// Eight skill icons. SkillIconObj uses each name both for the object and for its main
			// sprite.
			wc.iconJump = SkillIconObj("icon_jump", w.transform);
			wc.iconGlide = SkillIconObj("icon_glide", w.transform);
			wc.iconLift = SkillIconObj("icon_lift", w.transform);
			wc.iconDash = SkillIconObj("icon_dash", w.transform);
			wc.iconDive = SkillIconObj("icon_dive", w.transform);
			wc.iconShield = SkillIconObj("icon_shield", w.transform);
			wc.iconPowerDash = SkillIconObj("icon_powerdash", w.transform);
			wc.iconSpitoon = SkillIconObj("icon_spitoon", w.transform);
			// The back button is not stored on the window; only its OnBackPressed listener
			// connects the two.
			Kit.Button("button_back", w.transform, wc, "OnBackPressed");
			return w;
		}

		static SkillIcon SkillIconObj(string name, Transform parent)
		{
			SkillIcon icon = Kit.Image(name, parent).gameObject.AddComponent<SkillIcon>();
			// Every icon shares the "skill_blank" sprite; mainIcon is loaded by the icon's own
			// name, e.g. "icon_dash".
			icon.blankIcon = Kit.Sprite("skill_blank");
			icon.mainIcon = Kit.Sprite(name);
			return icon;
		}

		static void Comics()
		{
			Kit.MainCamera("music_comics");
			GameObject canvas = Canvas("hud_canvas");
			ComicsScene cs = Kit.Obj("ComicsScene", null).AddComponent<ComicsScene>();
			// The tint's first state is BLACK, so the scene opens black until FADE OUT BLACK
			// reveals the comic.
			cs.screenTint = Kit.Anim(Kit.Obj("screenTint", null, typeof(SpriteRenderer)), ComicsTintController);
			// One comic a map node (MapSelection.comicIndex is the node's index).
			cs.comics = new ComicsManager[MapScenes.Length];
			// There are as many comics as MapScenes entries (4). The coming-soon node has none,
			// matching hasComicStrip being set only for nodes inside MapScenes.
			for (int c = 0; c < cs.comics.Length; c++)
			{
				GameObject go = Kit.Ui("comic" + (c + 1), canvas.transform);
				ComicsManager cm = go.AddComponent<ComicsManager>();
				cm.pages = new Animator[3];
				for (int p = 0; p < cm.pages.Length; p++)
				{
					GameObject page = Kit.Ui("comic" + (c + 1) + "_page" + (p + 1), go.transform, typeof(Image));
					cm.pages[p] = Kit.Anim(page, ComicPageController);
					// Every page starts inactive, and so does every comic below, so nothing shows
					// until a comic and its pages are turned on.
					page.SetActive(false);
				}
				// All three buttons of each comic call the single ComicsScene rather than their
				// own ComicsManager.
				cm.buttonNext = Kit.Button("button_next", go.transform, cs, "NextPressed");
				cm.buttonPrevious = Kit.Button("button_previous", go.transform, cs, "PreviousPressed");
				cm.buttonSkip = Kit.Button("button_skip", go.transform, cs, "SkipPressed");
				go.SetActive(false);
				cs.comics[c] = cm;
			}
		}
	}
}
