using UnityEngine;

public class PlaySfx : MonoBehaviour {

	AudioSource audioSource = null;


	// Use this for initialization
	void Start () {
		// Initializes the shared sound manager on first use so either play call works.
		if (!SoundManager.isInitialized)
			SoundManager.Initialize();

		audioSource = this.gameObject.GetComponent<AudioSource>();
	}//end start
	
	// Update is called once per frame
	void Update () {

	}//end update

	public void PlayOneShot(SoundManager.SfxIndex i)
	{
		SoundManager.PlaySfx(i);
	}
	/// <summary>
	/// Loops on this object's own source, so it keeps playing until that source is stopped.
	/// </summary>
	public void Play(SoundManager.SfxIndex i)
	{
		audioSource.loop = true;
		SoundManager.PlaySfx(i, audioSource);
	}
}//end class
