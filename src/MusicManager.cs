/*
 * Keeps one music player alive across scenes. On startup and after each scene load it compares its
 * clip with the one on the main camera's AudioSource and, when it must restart, loads that clip by
 * name from Resources. Playback loops between loopStart and loopEnd. Volume and Audio are static,
 * so other code can change them without a reference, and Update copies Volume onto the source
 * every frame.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {

	private static MusicManager instance;
	public static MusicManager Instance
	{
		get { return instance; }
	}

	public float musicStart;
	public float loopStart;
	public float loopEnd;

	public bool continueFromLastScene;

	static AudioSource myAudio;

	private bool continuous;

	public static bool Audio
	{
		get;
		set;
	}

	public static float Volume
	{
		get;
		set;
	}

	static float normalVolume;

	void Awake() {
		// A second copy that arrives with a new scene is destroyed, so the first instance and its
		// playing clip survive.
		if (instance != null && instance != this)
		{
			Destroy(this.gameObject);
		}
		else {
			instance = this;
			myAudio = GetComponent<AudioSource>();
			myAudio.time = musicStart;
			this.ProcessAudio(true);

			DontDestroyOnLoad(this.gameObject);
		}
	}

	void Update() {
		// A loopEnd of zero or less turns looping off.
		if(loopEnd>0.0f){
			// looping
			if(myAudio.time >= loopEnd){
				myAudio.time = loopStart;
			}
		}

		if (myAudio) { 
			myAudio.volume = Volume;
		}
	}

	public static void VolumeUp(float step) {
		// Raising stops once Volume reaches normalVolume, but the last step can pass it: 0.75 plus
		// a step of 0.1 gives 0.85 against a normal of 0.8.
		if(Audio && Volume < normalVolume){
			Volume += step;
		}
	}

	public static void VolumeDown(float step) {
		if(Audio && Volume > 0f){
			Volume -= step;
		}
	}

	public static void VolumeSilence() {
		Volume = 0f;
	}

	public static void VolumeNormalize() {
		if (MusicManager.Audio) {
			Volume = normalVolume;
		} else {
			Volume = 0f;
		}
	}

	public static void On() {
		AudioListener.pause = false;
	}

	public static void Off() {
		AudioListener.pause = true;
	}

	private void ProcessAudio(bool forcePlay) {
		bool playThisAudio = false;
		var objAudioSource = Camera.main.GetComponent<AudioSource>().GetComponent<AudioSource>();
		if (!myAudio.clip) {
			// init
			playThisAudio = true;
		} else {
			// compare obj
			if (myAudio.clip.name != objAudioSource.clip.name) {
				// play
				playThisAudio = true;
			}
		}

		// With continueFromLastScene true and an unchanged clip name, the music keeps running
		// through the scene load.
		if (!continueFromLastScene) { playThisAudio = true; }

		if (forcePlay) { playThisAudio = true; }

		if (playThisAudio) {
			myAudio.clip = Resources.Load(objAudioSource.clip.name) as AudioClip;
			normalVolume = objAudioSource.volume;
			VolumeNormalize();

			myAudio.time = musicStart;
			myAudio.Play();
		} 
	}

	void OnLevelWasLoaded(int level) {
		this.ProcessAudio(false);
	}

	public static void MusicStop() {
		myAudio.Stop ();
	}
	public static void MusicPlay() {
		myAudio.Play ();
	}

	public static void Initialize() {
		AudioListener.pause = false;
		Audio = true;
	}
}
