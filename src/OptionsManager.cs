/*
 * Stores the sound and graphics-detail options in PlayerPrefs and applies them to MusicManager,
 * SoundManager and GameManager. Static flags hold the current values for the UI to read.
 */
using UnityEngine;

public class OptionsManager {
	public static bool isInitialized {
		get;
		set;
	}

	public static bool isSoundEnabled;
	public static bool isGraphicsDetailEnabled;

	public static void Initialize() {
		// A missing key reads as 1, so sound starts enabled on a fresh install; applying the
		// option also writes the value back.
		if (PlayerPrefs.GetInt (GameConstants.OPTIONS_AUDIO, 1) == 1) {
			SoundOn ();
		} else {
			SoundOff ();
		}

		InitializeGraphics ();

		OptionsManager.isInitialized = true;
	}

	public static void InitializeGraphics() {
		if (PlayerPrefs.GetInt (GameConstants.OPTIONS_VISUAL, 1) == 1) {
			GraphicsDetailOn ();
		} else {
			GraphicsDetailOff ();
		}
	}

	public static void SoundOn() {
		PlayerPrefs.SetInt (GameConstants.OPTIONS_AUDIO, 1);
		MusicManager.On ();
		SoundManager.Audio = true;
		MusicManager.Audio = true;
		// Restores the music to the current clip's normal volume, since the Audio flag was just
		// set.
		MusicManager.VolumeNormalize ();

		isSoundEnabled = true;
	}

	public static void SoundOff() {
		PlayerPrefs.SetInt (GameConstants.OPTIONS_AUDIO, 0);
		// Pausing AudioListener silences all audio at once.
		MusicManager.Off ();
		SoundManager.Audio = false;
		MusicManager.Audio = false;

		isSoundEnabled = false;
	}

	public static void GraphicsDetailOn() {
		PlayerPrefs.SetInt(GameConstants.OPTIONS_VISUAL, 1);
		GameManager.ToggleParallaxBackgroundLayer (true);

		isGraphicsDetailEnabled = true;
	}

	public static void GraphicsDetailOff() {
		PlayerPrefs.SetInt(GameConstants.OPTIONS_VISUAL, 0);
		GameManager.ToggleParallaxBackgroundLayer (false);

		isGraphicsDetailEnabled = false;
	}
}
