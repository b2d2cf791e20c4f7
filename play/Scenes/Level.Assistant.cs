// The game assistant in the map scenes (AddAssistant): the GameAssistant object (guide prompt, level
// walkthroughs, fall warning, revive offer, enough-experience ending) and its window prefab. The HUD
// buttons it finds by name come from Level.cs ("button_shield", "button_dash", "button_spitoon",
// "button_pause", "button_upgrade") and the upgrade menu ("button_back", "button_buy_coin"); the
// window finds "UI Overlay" (Level.cs).
using UnityEngine;

namespace Play
{
	public static partial class Scenes
	{
		/// <summary>Made before the GameManager (see AddAssistantBeforeGameManager), wired in AddAssistant.</summary>
		static GameAssistant gameAssistant;

		/// <summary>
		/// GameAssistant.Start finds "button_shield", "button_dash" and "button_spitoon", which
		/// GameManager.Start hides below levels 6, 7 and 8, so its Start must come first; its Update
		/// must also see a game over while the GameManager is still in NORMAL (the revive offer).
		/// Its object is made before the GameManager. Boss scenes use their own assistants.
		/// </summary>
		static partial void AddAssistantBeforeGameManager(LevelParts p)
		{
			gameAssistant = p.BossBattle ? null
				: Kit.Obj("GameAssistant", null, typeof(GameAssistant)).GetComponent<GameAssistant>();
		}

		static partial void AddAssistant(LevelParts p)
		{
			if (gameAssistant == null) return;
			WireAssistant(gameAssistant, p);
			// The object's height is the fall line (below the platforms, above the spikes).
			gameAssistant.transform.position = new Vector3(0f, PlayerSpot.y - 1f, 0f);
			gameAssistant = null;
		}

		/// <summary>The fields every GameAssistant (and the boss and ride variants) takes from the scene;
		/// its windows go on the scene's window canvas unless another is given.</summary>
		internal static void WireAssistant(GameAssistant a, LevelParts p, UIWindowCanvas canvas = null, string markerPrefix = "assistant")
		{
			canvas = canvas ?? p.WindowCanvas;
			a.windowPrefab = WindowGameAssistantPrefab();
			a.gameManager = p.Gm;
			a.playerCharacter = p.Player;
			a.AvatarList.Add(Kit.Sprite("avatar_paru"));
			a.AvatarList.Add(Kit.Sprite("avatar_beaks"));
			a.windowCanvas = canvas;
			a.markerTop = Kit.Ui(markerPrefix + "_top", canvas.panelAssistant).transform;
			a.markerBottom = Kit.Ui(markerPrefix + "_bottom", canvas.panelAssistant).transform;
			a.virtualButtonSet = p.ButtonSet;
			a.menuMain = p.Menu;
		}

		/// <summary>
		/// The assistant's window: avatar, text, Next (shown once the window waits for input), Yes/No
		/// (shown for the prompt), animating APPEAR -> IDLE and DISAPPEAR on unscaled time, since
		/// level 9 walks through menus that stop time. It finds "UI Overlay" itself.
		/// </summary>
		public static GameObject WindowGameAssistantPrefab()
		{
			GameObject w = Kit.Prefab("WindowGameAssistant");
			Kit.Anim(w, Controllers.Window, true);
			WindowGameAssistant wga = w.AddComponent<WindowGameAssistant>();
			wga.AvatarFrame = Kit.Image("assistant_avatar", w.transform);
			wga.textDisplay = Kit.Text("text_assistant", w.transform);
			wga.buttonNext = Kit.UIButton("button_next", w.transform);
			wga.buttonNext.gameObject.SetActive(false);
			wga.buttonYes = Kit.UIButton("button_yes", w.transform);
			wga.buttonNo = Kit.UIButton("button_no", w.transform);
			w.AddComponent<ShowAssistantText>().window = wga;
			return w;
		}
	}

	/// <summary>The console's screen: logs the assistant's line when it shows (and the Yes/No buttons
	/// when it asks).</summary>
	public class ShowAssistantText : MonoBehaviour
	{
		public WindowGameAssistant window;
		string shown;

		void Update()
		{
			string t = System.Text.RegularExpressions.Regex.Replace(window.textDisplay.text, @"\s+", " ").Trim();
			if (t == shown) return;
			shown = t;
			Debug.Log("assistant: " + t + (window.buttonYes.gameObject.activeSelf ? " [button_yes / button_no]" : ""));
		}
	}
}
