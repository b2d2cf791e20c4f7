// Map select and comics: choosing a map plays its comic and loads the map, a locked map's window
// and its unlock, the character window; a typed mistake on the console.
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapSelectTests
{
	static Host MapSelect(int level)
	{
		Host host = Launched.NewHost();
		Launched.AtLevel(level);
		host.Load("mapselect");
		host.Frames(2);
		return host;
	}

	[Fact]
	public void ATypedMistakePrintsTheUsageAndTheConsoleGoesOn()
	{
		Host host = MapSelect(1);
		foreach (string line in new[] { "wait abc", "key Foo", "swipe sideways", "send MapSelection OnClick_Map x" })
			Assert.True(host.Execute(line));
		Assert.Equal(3, host.Log.FindAll(l => l.EndsWith(Host.Usage)).Count);
		Assert.Contains(host.Log, l => l.StartsWith("Error: MapSelection.OnClick_Map"));	// as a message that doesn't fit
		Assert.True(host.Press("button_map1"));
	}

	[Fact]
	public void OpenMapPlaysItsComicThenLoadsTheMapWithItsQuestSlot()
	{
		Host host = MapSelect(11);
		Engine.RegisterScene("boss1", 7, () => Kit.MainCamera("music_boss"));	// stands in for the run scene

		Assert.True(host.Press("button_map2"));
		Assert.True(host.Press("button_play_map"));
		Assert.Equal("comics", Engine.SceneName);
		Assert.Equal(2, QuestManager.mapIndex);

		Assert.True(host.WaitFor(() => Host.Find("button_next") != null, 3));
		Assert.True(Host.Find("comic2_page1") != null);
		Assert.True(host.Press("button_next"));
		Assert.True(host.WaitFor(() => Host.Find("button_previous") != null, 3));
		Assert.True(Host.Find("comic2_page2") != null);
		Assert.True(host.Press("button_skip"));
		Assert.True(host.WaitFor(() => Engine.SceneName == "boss1", 3));
		Assert.Equal(2, QuestManager.mapIndex);
	}

	[Fact]
	public void LockedMapOpensItsWindowAndCloseKeepsTheLevel()
	{
		Host host = MapSelect(1);

		Assert.True(host.Press("button_map3"));
		Assert.Contains("16", Host.Text("message"));
		Assert.False(host.Press("button_map1"));	// the map waits behind the window
		Assert.True(host.Press("button_close"));

		Assert.Null(Host.Find("button_close"));
		Assert.Equal("mapselect", Engine.SceneName);
		Assert.Equal(1, GameManager.myGameSaveData.GetGameLevel());
	}

	[Fact]
	public void UnlockSavesTheRequiredLevelAndLoadsThatMapWithItsQuestSlot()
	{
		// map 2 opens at level 11 (a boss), map 3 at level 16 (a level)
		string[] scenes = { "boss1", "level2" };
		int[] buildIndices = { 7, 6 }, levels = { 11, 16 };
		for (int i = 0; i < scenes.Length; i++)
		{
			Host host = MapSelect(1);
			Engine.RegisterScene(scenes[i], buildIndices[i], () => Kit.MainCamera("music_run"));	// stands in for the run scene

			Assert.True(host.Press("button_map" + (i + 2)));
			Assert.True(host.Press("button_unlock"));
			Assert.Equal(scenes[i], Engine.SceneName);
			Assert.Equal(i + 2, QuestManager.mapIndex);
			Assert.Equal(levels[i], GameManager.myGameSaveData.GetGameLevel());
		}
	}

	[Fact]
	public void CharacterWindowShowsTheSkillsOfTheSavedLevel()
	{
		Host host = MapSelect(5);

		Assert.True(host.Press("button_character"));
		Assert.Equal("icon_dive", Host.Find("icon_dive").GetComponent<Image>().sprite.name);
		Assert.Equal("skill_blank", Host.Find("icon_shield").GetComponent<Image>().sprite.name);
		Assert.True(host.Press("button_back"));
		Assert.Null(Host.Find("icon_jump"));
	}
}
