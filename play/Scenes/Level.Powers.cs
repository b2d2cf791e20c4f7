// Power-ups and the ride in the map scenes (AddPowers): Level.cs already makes the power buttons,
// eject, shield, dash effect, halo, bullet and markers; this adds the bird to ride (PlayerRide, its
// seat tagged "PlayerRide", its markers, the sky objects and their obstacle generator) and the first
// ride's lessons (GameAssistantPlayerRide, with the assistant area's window). The one-shot effects
// below are shared with the enemies area.
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
	public static partial class Scenes
	{
		const string BirdController = "FLY; DIE";
		/// <summary>A warning or hit effect that plays once and ends INVISIBLE (OneShotEffect).</summary>
		const string EffectController = "IDLE,0.5,INVISIBLE; INVISIBLE";
		const string NotifierController = "IDLE,3,INVISIBLE; INVISIBLE";

		/// <summary>Made before the GameManager (see AddPowersBeforeGameManager), wired in AddPowers.</summary>
		static GameAssistantPlayerRide rideAssistant;

		/// <summary>
		/// GameAssistantPlayerRide.Start finds "button_spitoon", which GameManager.Start hides below
		/// level 8, so its Start must come first: its object is made before the GameManager.
		/// </summary>
		static partial void AddPowersBeforeGameManager(LevelParts p)
		{
			rideAssistant = p.BossBattle ? null
				: Kit.Obj("GameAssistantPlayerRide", null).AddComponent<GameAssistantPlayerRide>();
		}

		static partial void AddPowers(LevelParts p)
		{
			if (p.BossBattle) return;	// a boss scene makes its own bird with BuildRide if it has one
			p.Ride = BuildRide(p, true);
			BuildRideAssistant(p, rideAssistant);
			rideAssistant = null;
		}

		/// <summary>
		/// The bird: hidden off screen (colliders off) until it appears at the spawn marker after
		/// score 15 and drifts left at the monkey's height. Mounted, it flies to the ride start in
		/// the upper level (the camera follows when shiftCamera); eject or death sends it to the sky
		/// exit while the monkey falls back below the camera shift marker.
		/// </summary>
		internal static PlayerRide BuildRide(LevelParts p, bool shiftCamera)
		{
			float up = shiftCamera ? (p.Gm.upperLevelMarker.position.y - p.Gm.lowerLevelMarker.position.y) : 0f;
			Vector3 skyExit = new Vector3(-14f, up + 6f, 0);
			GameObject bird = Kit.Obj("PlayerRide", null, skyExit, typeof(SpriteRenderer));
			Kit.Body(bird, true, 1f);
			Kit.Box(bird, 1.6f, 1.2f).enabled = false;
			Kit.Anim(bird, BirdController);
			PlayerRide ride = bird.AddComponent<PlayerRide>();
			ride.shiftCamera = shiftCamera;
			ride.spawnTimeMarker = 2f;
			ride.gameManager = p.Gm;
			ride.EjectButton = p.EjectButton;

			GameObject seat = Kit.Obj("seat", bird.transform, new Vector3(0, 0.7f, 0));
			seat.tag = "PlayerRide";
			Kit.Box(seat, 0.8f, 0.3f).enabled = false;
			ride.riderPosition = seat.transform;

			ride.spawnMarker = Kit.Obj("rideSpawn", null, new Vector3(11f, PlayerSpot.y + 1f, 0)).transform;
			ride.vanishMarker = Kit.Obj("rideVanish", null, new Vector3(-14f, PlayerSpot.y + 1f, 0)).transform;
			ride.vanishMarkerSky = Kit.Obj("rideVanishSky", null, skyExit).transform;
			ride.rideStartMarker = Kit.Obj("rideStart", null, PlayerSpot + new Vector3(0, up, 0)).transform;
			// shifting: the ride ends once an ejected monkey, back from its jump off the seat, falls
			// past the bottom of the upper screen, under any height a steered rider reaches (the bird
			// flies off meanwhile); the camera then follows it down, the monkey dropping on to the
			// screen's floor, which throws it back up to the platforms once its collider returns;
			// not shifting: the ride ends when the bird falls below the screen (or reaches the sky exit)
			ride.cameraShiftMarker = Kit.Obj("cameraShift", null, new Vector3(0, shiftCamera ? up - p.Camera.orthographicSize : -5.5f, 0)).transform;
			ride.skyObjects = BuildSkyObjects(up);
			return ride;
		}

		/// <summary>
		/// What the ride mode shows (off on the platforms): a flock bird (shooting it counts against
		/// the no-shoot quest) and the sky's obstacle generator, whose lane is its box; the enemies
		/// area (AddEnemies) puts its obstacles in it.
		/// </summary>
		static GameObject BuildSkyObjects(float up)
		{
			GameObject sky = Kit.Obj("sky_objects", null, new Vector3(0, up, 0));
			GameObject flock = Kit.Obj("sky_bird", sky.transform, new Vector3(5f, 3f, 0), typeof(SpriteRenderer), typeof(BirdsShotMonitor));
			Kit.Box(flock, 0.6f, 0.6f);

			GameObject gen = Kit.Obj("sky_obstacles", sky.transform);
			Kit.Box(gen, 30f, 6f);
			ObstacleGenerator2 g = gen.AddComponent<ObstacleGenerator2>();
			g.timeInterval = 4f;
			g.RequiredInputMode = GameManager.InputMode.MODE_RIDE;
			for (int i = 0; i < 2; i++)
				Kit.Obj("sky_spawn" + (i + 1), gen.transform, new Vector3(12f, i * 2f - 1f, 0)).tag = "SpawnMarker";
			sky.SetActive(false);
			return sky;
		}

		/// <summary>A prefab effect that plays once and destroys itself (OneShotEffect).</summary>
		static GameObject Effect(string name, string controller)
		{
			GameObject e = Kit.Prefab(name, typeof(SpriteRenderer));
			Kit.Anim(e, controller);
			e.AddComponent<OneShotEffect>();
			return e;
		}

		/// <summary>
		/// The first ride's lessons (until PlayerPrefs RIDETUTORIAL): two near the bird, five once
		/// mounted, three on steering with the drag overlay; after that a guide prompt of its own on
		/// the title. Its windows go on a canvas of their own: that prompt comes beside the
		/// GameAssistant's, and closing one restores the HUD (window_canvas stops taking clicks), which
		/// would leave the other's Yes/No out of reach and the run waiting for an answer.
		/// </summary>
		static void BuildRideAssistant(LevelParts p, GameAssistantPlayerRide a)
		{
			UIWindowCanvas wc = Kit.Ui("ride_assistant_canvas", null, typeof(Canvas)).AddComponent<UIWindowCanvas>();
			wc.panelWindow = Kit.Ui("ride_panel_window", wc.transform).GetComponent<RectTransform>();
			wc.panelMenu = Kit.Ui("ride_panel_menu", wc.transform).GetComponent<RectTransform>();
			wc.panelAssistant = Kit.Ui("ride_panel_assistant", wc.transform).GetComponent<RectTransform>();
			WireAssistant(a, p, wc, "ride_assistant");
			a.uiWindowCanvas = wc;
			a.playerRide = p.Ride;
			a.skyObstacles = p.Ride.skyObjects.transform.Find("sky_obstacles").gameObject;
			GameObject overlay = Kit.Prefab("RideOverlay", typeof(Image));
			Kit.Text("text_ride_overlay", overlay.transform, "drag to steer");
			a.prefabRideOverlay = overlay;
		}
	}
}
