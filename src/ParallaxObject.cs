using UnityEngine;

public class ParallaxObject : MonoBehaviour {
	public float scrollSpeedModifier = 1f;
	
	// Use this for initialization
	void Start () {


	}//end start
	
	// Update is called once per frame
	void Update () {

		if (GameManager.Paused)
			return;

		// A zero or negative speed leaves the object in place and never destroyed.
		float scrollSpeed = GameManager.ScrollSpeed * scrollSpeedModifier;
		if (scrollSpeed > 0) {


			float pose = GameConstants.RoundToNearestPixel(Time.deltaTime * scrollSpeed, Camera.main);
			transform.Translate(Vector3.left * pose);
			// Destroyed once 10 units past the lower-left screen edge, so it is fully off screen.
			if (transform.position.x <= GameManager.screenLowerLeft.x - 10f)
				Destroy(gameObject);
		}

	}//end update
}//end class
