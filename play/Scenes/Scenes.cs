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
		}
	}
}
