using UnityEngine;

/// <summary>
/// Drives the map select scene: the map nodes, the info panel of the chosen map, the comic replay
/// buttons of the map pages and the locked, coming-soon and character windows. Playing a map with
/// a comic strip shows its comic first; the comics scene then loads the map.
/// </summary>
public class MapSelection : MonoBehaviour {

	const string SCENE_COMICS = "comics";

	/// <summary>
	/// The comic ComicsScene shows, the index of its map node; set before the comics scene loads.
	/// </summary>
	public static int comicIndex;

	/// <summary>
	/// Map nodes in map order. Page i shows maps[2i] (level) and maps[2i+1] (boss).
	/// </summary>
	public UIMapTrail[] maps;
	public UIMapInfo mapInfo;
	public UIMapPage[] mapPages;

	public UIButton buttonPlay;
	public UIButton buttonCharacter;

	public CanvasGroup hudCanvasGroup;
	public Transform windowCanvasTransform;
	public GameObject mapLockedWindowPrefab;
	public GameObject comingSoonWindowPrefab;
	public GameObject characterWindowPrefab;

	UIMapTrail selectedMap;
	WindowMapLocked windowMapLocked;
	WindowComingSoon windowComingSoon;
	WindowCharacter windowCharacter;

	void Awake ()
	{
		// Set before the nodes' Start, which lock every node from maxActiveMapIndex on. A map is
		// open once the saved level reaches its required level (11, 16 and 21 as in GameManager).
		int level = GameManager.myGameSaveData.GetGameLevel();
		GameManager.maxActiveMapIndex = 1;
		foreach (UIMapTrail map in maps)
		{
			if (map.defaultStatus != UIMapTrail.Status.DISABLED && level >= map.requiredLevel
					&& map.mapIndex + 1 > GameManager.maxActiveMapIndex)
			{
				GameManager.maxActiveMapIndex = map.mapIndex + 1;
			}
		}
	}

	void Start ()
	{
		StringTable.Initialize();
		selectedMap = null;
		buttonPlay.SetActive(false);

		for (int i = 0; i < mapPages.Length; i++)
		{
			SetStats(maps[i * 2], mapPages[i].levelStats, mapPages[i].levelHighscore, mapPages[i].levelQuest, mapPages[i].buttonComicLevel);
			SetStats(maps[i * 2 + 1], mapPages[i].bossStats, mapPages[i].bossHighscore, mapPages[i].bossQuest, mapPages[i].buttonComicBoss);
		}
	}

	void Update ()
	{
		// WindowComingSoon only reports CLOSE; closing it is left to its caller.
		if (windowComingSoon && windowComingSoon.Value == WindowComingSoon.Message.CLOSE)
		{
			Destroy(windowComingSoon.gameObject);
			windowComingSoon = null;
		}

		// The other windows destroy themselves; while one is open the map does not take clicks.
		bool windowOpen = windowMapLocked || windowComingSoon || windowCharacter;
		hudCanvasGroup.blocksRaycasts = !windowOpen;
		if (windowOpen)
			return;

		if (buttonPlay.GetStatus() && selectedMap)
		{
			PlayMap(selectedMap);
		}
		if (buttonCharacter.GetStatus())
		{
			windowCharacter = OpenWindow(characterWindowPrefab).GetComponent<WindowCharacter>();
		}
		for (int i = 0; i < mapPages.Length; i++)
		{
			if (mapPages[i].buttonComicLevel.GetStatus())
				ShowComic(maps[i * 2].mapIndex, Application.loadedLevelName);
			if (mapPages[i].buttonComicBoss.GetStatus())
				ShowComic(maps[i * 2 + 1].mapIndex, Application.loadedLevelName);
		}
	}

	/// <summary>
	/// A map node was clicked.
	/// </summary>
	public void OnClick_Map(UIMapTrail map)
	{
		switch (map.GetStatus())
		{
		case UIMapTrail.Status.DISABLED:
			windowComingSoon = OpenWindow(comingSoonWindowPrefab).GetComponent<WindowComingSoon>();
			break;
		case UIMapTrail.Status.LOCKED:
			windowMapLocked = OpenWindow(mapLockedWindowPrefab).GetComponent<WindowMapLocked>();
			windowMapLocked.reqLevel = map.requiredLevel;
			// The window loads "level" or "boss" plus this number: the page (level and boss)
			// the map is on.
			windowMapLocked.mapIndex = map.mapIndex / 2 + 1;
			// Unlock plays the map, so its run's slots are this map's, as PlayMap sets them.
			QuestManager.mapIndex = map.mapIndex + 1;
			break;
		default:
			SelectMap(map);
			break;
		}
	}

	void SelectMap(UIMapTrail map)
	{
		foreach (UIMapTrail m in maps)
		{
			m.isActive = (m == map);
		}
		selectedMap = map;
		mapInfo.SetValues(map.mapHighscore.ToString(), map.mapQuestCompleted + "/" + map.mapQuestTotal, map.mapInfoSprite);
		mapInfo.Appear();
		buttonPlay.SetActive(true);
	}

	void PlayMap(UIMapTrail map)
	{
		// The game keeps each map's save slots at QuestManager.mapIndex-1.
		QuestManager.mapIndex = map.mapIndex + 1;
		if (map.hasComicStrip)
		{
			ShowComic(map.mapIndex, map.mapToLoad);
		}
		else
		{
			Application.LoadLevel(map.mapToLoad);
		}
	}

	void ShowComic(int index, string sceneAfter)
	{
		comicIndex = index;
		ComicsScene.nextMap = sceneAfter;
		Application.LoadLevel(SCENE_COMICS);
	}

	void SetStats(UIMapTrail map, GameObject stats, TextMesh highscore, TextMesh quest, UIButton buttonComic)
	{
		long score = GameManager.myGameSaveData.GetHighscore(map.mapIndex);
		stats.SetActive(score > 0);
		highscore.text = score.ToString();
		quest.text = GameManager.myGameSaveData.GetCompletedQuestCount(map.mapIndex) + "/"
			+ GameManager.myGameSaveData.GetTotalQuestCount(map.mapIndex);
		// A comic can be seen again once its map is open.
		buttonComic.SetActive(map.hasComicStrip && map.mapIndex < GameManager.maxActiveMapIndex);
	}

	GameObject OpenWindow(GameObject prefab)
	{
		GameObject window = Instantiate(prefab);
		window.transform.SetParent(windowCanvasTransform, false);
		return window;
	}
}
