/*
 * Prepares the title screen by loading the string table and resetting GameManager's pause flag and
 * timer. Each frame the poacher appears once two seconds have passed and it is available, and
 * Escape quits.
 */
using UnityEngine;

public class TitleScreen : MonoBehaviour
{
    public Poacher poacher;

    private float timer;

    // Use this for initialization
	void Start ()
    {
        StringTable.Initialize();


        timer = 0.0f;
        GameManager.Paused = false;
        GameManager.GameTimer = 0.0f;

        Debug.Log("TitleScreen Start()");
	}
	// Update is called once per frame
	void Update ()
    {
        GameManager.GameTimer += Time.deltaTime;

        if (GameManager.GameTimer >= 2.0f && poacher.IsAvailable)
            poacher.Appear();

        if (Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();

	}
}
