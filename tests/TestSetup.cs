// The engine stand-in is one static world: tests run one at a time.
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What GameInit's INIT leaves behind for a scene loaded directly.</summary>
static class Launched
{
	/// <summary>The string, sound and skill tables, and a new save at this level.</summary>
	public static GameSaveData AtLevel(int level)
	{
		StringTable.Initialize();
		SoundManager.Initialize();
		SkillTable.Initialize();
		GameManager.myGameSaveData = new GameSaveData();
		GameManager.myGameSaveData.SetGameLevel(level);
		return GameManager.myGameSaveData;
	}

	/// <summary>Loads "level1" and answers No to the guide's prompt, until the game takes input.</summary>
	public static void Level1GuideDeclined(Play.Host host)
	{
		host.Load("level1");
		Assert.True(host.WaitFor(() => Play.Host.Find("button_no") != null, 3));
		Assert.True(host.Press("button_no"));
		Assert.True(host.WaitFor(() => GameManager.listenToInput, 3));
	}
}
