// Scenes "loading" (GameInit: splash, init, sign-in, cloud load, loading screen, fade), "title"
// (TitleScreen, its buttons, options window, welcome text, daily challenge window) and "about".
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
	public static partial class Scenes
	{
		/// <summary>
		/// With Kit.Controller's syntax this is one layer that starts in RUN. READY CATCH lasts 0.6
		/// s, sends PlaySoundEffectLaugh at its end and moves to CATCH, which moves to CATCH END
		/// after 0.3 s. FAIL goes to MAD after 0.3 s, sending PlaySoundEffectMad. SUCCESS names no
		/// following state, only its event.
		/// </summary>
		public const string PoacherController = "RUN; IDLE; READY CATCH,0.6,CATCH,!PlaySoundEffectLaugh; CATCH,0.3,CATCH END; CATCH END; SUCCESS,0.5,!PlaySoundEffectCatch; FAIL,0.3,MAD,!PlaySoundEffectMad; MAD";

		static void Loading()
		{
			Kit.MainCamera("music_title");
			Kit.Obj("MusicManager", null, typeof(AudioSource), typeof(MusicManager));

			GameObject go = Kit.Obj("GameInit", null);
			GameInit init = go.AddComponent<GameInit>();
			// LOGO comes first in the spec, so the logo starts in it and turns INVISIBLE after 2
			// s.
			init.Logo = Kit.Anim(Kit.Obj("Logo", null, typeof(SpriteRenderer)), "LOGO,2,INVISIBLE; INVISIBLE");
			init.loadingScreen = Kit.Obj("loadingScreen", null);
			// monkeyFace and nowLoadingText are children of loadingScreen, so they are active in
			// the hierarchy only while loadingScreen is.
			init.monkeyFace = Kit.Obj("monkeyFace", init.loadingScreen.transform, typeof(SpriteRenderer));
			init.nowLoadingText = Kit.TextMesh("nowLoadingText", init.loadingScreen.transform);
			// The tint starts in the shared spec's first state, INVISIBLE.
			init.screenTint = Kit.Anim(Kit.Obj("screenTint", null, typeof(SpriteRenderer)), Controllers.ScreenTint);
			// These are blank placeholder sprites that carry only names.
			init.monkeySmile1 = Kit.Sprite("monkeySmile1");
			init.monkeySmile2 = Kit.Sprite("monkeySmile2");
			init.monkeySmile3 = Kit.Sprite("monkeySmile3");

			// The Pokkt offerwall handler: keeps itself across scenes (DontDestroyOnLoad in its Start);
			// the Android side answers through UnitySendMessage("PokketDemo", "coinsResponseListener", coins).
			Kit.Obj("PokketDemo", null, typeof(PokketDemo));
		}

		/// <summary>A decorative monkey named and tagged "Player", for the poachers' Find; its script stays off.</summary>
		internal static GameObject DecorPlayer(Vector3 position)
		{
			GameObject p = Kit.Obj("Player", null, position, typeof(SpriteRenderer));
			p.tag = "Player";
			p.AddComponent<PlayerCharacter>().enabled = false;
			return p;
		}

		/// <summary>The net poacher that walks in from the left (title and map screens).</summary>
		internal static Poacher DecorPoacher(Vector3 spawn, Vector3 target)
		{
			// The markers are root objects, not children of the poacher, so they stay at fixed
			// world positions while the poacher moves.
			GameObject spawnMarker = Kit.Obj("poacherSpawn", null, spawn);
			GameObject targetMarker = Kit.Obj("poacherTarget", null, target);
			GameObject go = Kit.Obj("Poacher", null, spawn, typeof(SpriteRenderer), typeof(AudioSource));
			Poacher p = go.AddComponent<Poacher>();
			Kit.Anim(go, PoacherController);
			p.spawnMarker = spawnMarker;
			p.targetMarker = targetMarker;
			p.eye = Kit.Obj("eye", go.transform).transform;
			// Kit.Box makes the net a trigger by default. Being a child 1.5 units to the poacher's
			// right, it moves with the poacher.
			GameObject net = Kit.Obj("net", go.transform, new Vector3(1.5f, 0, 0));
			Kit.Box(net, 1, 1);
			p.myNet = net.AddComponent<PoacherNet>();
			return p;
		}

		/// <summary>A canvas object with Canvas and CanvasGroup.</summary>
		internal static GameObject Canvas(string name)
		{
			// Kit.Ui gives the canvas a RectTransform as well.
			return Kit.Ui(name, null, typeof(Canvas), typeof(CanvasGroup));
		}

		/// <summary>The options window (title and pause menu): two toggles and a close button.</summary>
		internal static GameObject OptionsWindowPrefab()
		{
			// Kit.Prefab keeps the window outside the scene, so these toggles and the close button
			// exist only as parts of an original for Instantiate.
			GameObject w = Kit.Prefab("OptionsWindow", typeof(WindowOptions));
			WindowOptions wo = w.GetComponent<WindowOptions>();
			wo.audioButton = Kit.Toggle("toggle_audio", w.transform, wo, "OnToggle_Audio");
			wo.visualButton = Kit.Toggle("toggle_visual", w.transform, wo, "OnToggle_Visual");
			Kit.Button("button_close", w.transform, wo, "OnClick_Close");
			OptionsIcons(w);
			return w;
		}

		static void Title()
		{
			Kit.MainCamera("music_title");
			DecorPlayer(new Vector3(0, -2, 0));
			TitleScreen ts = Kit.Obj("TitleScreen", null).AddComponent<TitleScreen>();
			// The poacher starts off-screen at x = -12 and targets x = -4, on the same y = -2 line
			// as the decorative monkey.
			ts.poacher = DecorPoacher(new Vector3(-12, -2, 0), new Vector3(-4, -2, 0));

			GameObject hud = Canvas("hud_canvas");
			GameObject windows = Canvas("window_canvas");
			UITitleScreenEvents ev = Kit.Obj("UITitleScreenEvents", null).AddComponent<UITitleScreenEvents>();
			ev.HUDCanvasGroup = hud.GetComponent<CanvasGroup>();
			ev.windowCanvasTransform = windows.transform;
			ev.optionsWindowPrefab = OptionsWindowPrefab();
			ev.debugText = Kit.Text("debugText", hud.transform);
			ev.signInLabel = Kit.Text("signInLabel", hud.transform);
			ev.signInButton = Kit.Button("button_signin", hud.transform, ev, "OnClick_SignIn");
			ev.signOutButton = Kit.Button("button_signout", hud.transform, ev, "OnClick_SignOut");
			ev.achievementsButton = Kit.Button("button_achievements", hud.transform, ev, "OnClick_Achievements");
			Kit.Button("button_play", hud.transform, ev, "OnClick_Play");
			Kit.Button("button_about", hud.transform, ev, "OnClick_About");
			Kit.Button("button_options", hud.transform, ev, "OnClick_Options");

			UIWelcomeText welcome = Kit.Ui("welcome", hud.transform).AddComponent<UIWelcomeText>();
			welcome.welcomeText = Kit.Text("welcomeText", welcome.transform);
			welcome.gameObject.AddComponent<WelcomePlayer>();

			GameObject dc = Kit.Ui("WindowDailyChallenge", windows.transform);
			// This is the Window spec without BOUNCE, with DISAPPEAR also sending InvisibleState
			// at its end. Passing true makes it animate on unscaled time.
			Kit.Anim(dc, "INVISIBLE; APPEAR,0.3,IDLE; IDLE; DISAPPEAR,0.3,INVISIBLE,!InvisibleState", true);
			WindowDailyChallenge wdc = dc.AddComponent<WindowDailyChallenge>();
			wdc.challengeTimer = Kit.Text("challengeTimer", dc.transform);
			wdc.challengePoints = Kit.Text("challengePoints", dc.transform);
			wdc.rewardTextCoins = Kit.Text("rewardTextCoins", dc.transform);
			wdc.rewardTextGems = Kit.Text("rewardTextGems", dc.transform);
			wdc.instructionText = Kit.Text("instructionText", dc.transform);
			wdc.buttonOK = Kit.UIButton("button_ok", dc.transform);
			// Kit.UIButton has already wired the click to UIButton.Press. This adds a second
			// persistent listener, so one click runs Press and then OnClick_Ok.
			wdc.buttonOK.button.onClick.AddPersistentListener(wdc, "OnClick_Ok");
			TitleExtras(hud, windows);
		}

		static void About()
		{
			Kit.MainCamera("music_title");
			AboutCredits();
		}
	}
}
