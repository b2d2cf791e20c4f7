using UnityEngine;

public class MainScreen : MonoBehaviour 
	{
	public Poacher poacher;
	private float timer;
	// Use this for initialization
	void Start () 
		{
		timer=0;
		GameManager.UnPause();
		GameManager.GameTimer=0;
		}
	
	// Update is called once per frame
	void Update ()
		{
		GameManager.GameTimer += Time.deltaTime;
		// Checked every frame, so the poacher appears as soon as it is available once two seconds
		// have passed.
		if (GameManager.GameTimer >= 2f && poacher.IsAvailable )
			poacher.Appear();

		// Escape is also the Android back key.
		if (Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
		}
	}
