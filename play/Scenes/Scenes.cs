// The scenes the scripts load, by name and build index, each built in code.
using UnityEngine;

namespace Play
{
	public static partial class Scenes
	{
		public static void RegisterAll()
		{
			Engine.RegisterScene("loading", 0, Loading);
			Engine.RegisterScene("title", 1, Title);
			Engine.RegisterScene("about", 2, About);
			Engine.RegisterScene("mapselect", 3, MapSelect);
			Engine.RegisterScene("comics", 4, Comics);
			Engine.RegisterScene("level1", 5, Level1);
			Engine.RegisterScene("level2", 6, Level2);
			Engine.RegisterScene("boss1", 7, Boss1);
			Engine.RegisterScene("boss2", 8, Boss2);
			// The project's Script Execution Order: the assistant's window reads the HUD button it waits
			// for (GetStatus(false)) before the button's owner (GameManager, MenuMain) takes the press.
			Engine.SetExecutionOrder(typeof(WindowGameAssistant), -100);
		}
	}
}
