using UnityEngine;

/// <summary>
/// Sound effects: one clip per SfxIndex, loaded from Resources ("Sfx/" + name), and one shared
/// AudioSource that survives scene loads. Initialize must run after StringTable.Initialize and may
/// be called again on every game scene; only the first call does the work.
/// </summary>
public static class SoundManager
{
	public enum SfxIndex
	{
		BEEP1,
		BEEP2,
		BURST,
		BURST_START,
		BUTTERFLY,
		CHEER,
		COLLECTIBLE1,
		CURSOR,
		DIVE,
		DRUMROLL,
		EARTH_BASH,
		FALL,
		GUNSHOT,
		HALO_DISAPPEAR,
		HELICOPTER,
		HIT,
		JUMP,
		LEVEL_UP,
		NOTIFY1,
		NOTIFY2,
		PAGE,
		POACHER1_APPEAR,
		POACHER1_CATCH,
		POACHER1_LAUGH,
		POACHER1_MAD,
		POACHER2_DOWN,
		POACHER2_FAIL,
		POACHER2_LAUGH,
		POACHER2_UP,
		PROPEL_UP,
		REVIVE,
		RUSTLE,
		SHIELD,
		SHIELD_APPEAR,
		SHIELD_DAMAGE,
		SHIELD_DISAPPEAR,
		SHIELD_FADE,
		SPITOON,
		STAR1,
		STAR2,
		STAR3,
		STING,
		UPGRADE,
		WINGS
	}

	private static AudioClip[] clips;
	private static AudioSource sharedSource;
	private static bool audio = true;

	public static bool isInitialized
	{
		get;
		private set;
	}

	/// <summary>
	/// false keeps every sound effect silent (set from the sound option).
	/// </summary>
	public static bool Audio
	{
		set { audio = value; }
	}

	public static void Initialize()
	{
		if (isInitialized) return;

		string[] names = System.Enum.GetNames(typeof(SfxIndex));
		clips = new AudioClip[names.Length];
		for (int i = 0; i < names.Length; i++) {
			clips[i] = Resources.Load<AudioClip>("Sfx/" + names[i]);
		}

		GameObject go = new GameObject("SoundManager");
		Object.DontDestroyOnLoad(go);
		sharedSource = go.AddComponent<AudioSource>();

		isInitialized = true;
	}

	public static AudioClip Sfx(SfxIndex i)
	{
		return clips[(int)i];
	}

	/// <summary>
	/// One-shot on the shared source.
	/// </summary>
	public static void PlaySfx(SfxIndex i)
	{
		if (!audio) return;
		sharedSource.PlayOneShot(clips[(int)i]);
	}

	/// <summary>
	/// Plays on the given source, keeping its loop setting, so a looping source keeps looping
	/// until it is stopped. A missing source plays nothing.
	/// </summary>
	public static void PlaySfx(SfxIndex i, AudioSource source)
	{
		if (!audio) return;
		if (source == null) return;
		source.clip = Sfx(i);
		source.Play();
	}
}
