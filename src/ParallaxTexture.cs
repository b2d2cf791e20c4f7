using UnityEngine;

public class ParallaxTexture : MonoBehaviour {
	private Material myMaterial;
	float scrollSpeed;
	float offset;
	public float speedModifier;


	void Start () {
		myMaterial = GetComponent<Renderer>().material;
	}//end start
	
	// Update is called once per frame
	void Update () {


		if (!GameManager.Paused)
		{
			scrollSpeed = GameManager.ScrollSpeed * speedModifier;
			// Offset accumulates without bound; texture wrapping repeats the image as it grows.
			offset += Time.deltaTime * scrollSpeed;
			myMaterial.SetTextureOffset("_MainTex", new Vector2(offset, 0));

        }

	}//end update


}//end class
