/*
 * Scrolls a fixed pool of objects left each frame at a pixel-rounded step, unless paused or the
 * pool is empty. Whenever an object passes vanishMarker's x, the next pool object in turn moves to
 * spawnMarker's x and keeps its own y. listIndex is the only state carried between frames.
 */
using UnityEngine;

public class ParallaxManager : MonoBehaviour
{

	public bool scrollSelf = false;
	public bool randomYOnRespawn = false;
	public GameObject spawnMarker;
	public GameObject vanishMarker;
	public float scrollSpeedModifier;
	public GameObject[] objectsList;
	int listIndex;
	float timerStart, timerInterval;
	float scrollSpeed;
	public bool StartScroll { get; set; }

	public void SpawnObject(Vector3 spawnPos)
	{
		if (objectsList == null)
			return;

		GameObject g = objectsList[listIndex];
		g.transform.position = new Vector3(spawnPos.x, g.transform.position.y);
		// listIndex wraps to zero after the last entry, so a pool of three is reused in the order
		// 0, 1, 2, 0.
		if (listIndex < objectsList.Length - 1)
			listIndex += 1;
		else
			listIndex = 0;
	}


	void Start()
	{
		listIndex = 0;
	}//end start

	// Update is called once per frame
	void Update()
	{
		if (objectsList.Length <= 0)
			return;

		if (GameManager.Paused)
			return;

		int amount = objectsList.Length;

		if (!scrollSelf)
			scrollSpeed = GameManager.ScrollSpeed * scrollSpeedModifier;
		else{
			// Self-scrolling layers move at their modifier alone, and add the global speed only
			// above NORMAL_H_SPEED; otherwise, a global 4 and modifier 0.5 give 2.
			if (GameManager.ScrollSpeed > GameConstants.NORMAL_H_SPEED)
				scrollSpeed = GameManager.ScrollSpeed + scrollSpeedModifier;
			else
				scrollSpeed = scrollSpeedModifier;
        }

		if (scrollSpeed > 0)
		{
			foreach (GameObject g in objectsList)
			{
				float pose = GameConstants.RoundToNearestPixel(Time.deltaTime * scrollSpeed, Camera.main);
				g.transform.Translate(Vector3.left * pose);
				if (g.transform.position.x <= vanishMarker.transform.position.x)
					SpawnObject(spawnMarker.transform.position);
				
			}
		}

	}//end update


}//end class
