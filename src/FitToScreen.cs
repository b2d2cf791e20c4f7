/*
 * Stretches a sprite every frame to cover the main orthographic camera's view, plus 25% on each
 * axis independently.
 */
using UnityEngine;

public class FitToScreen : MonoBehaviour {

    SpriteRenderer sr;
    // Use this for initialization
    void Start () {
        sr = GetComponent<SpriteRenderer>();

    }
	
	// Update is called once per frame
	void Update () {
        if (sr == null) return;

        transform.localScale = new Vector3(1f, 1f, 1f);

        float width = sr.sprite.bounds.size.x;
        float height = sr.sprite.bounds.size.y;

        float orthoHeight = Camera.main.orthographicSize * 2f;
        // Visible width follows from the height and the aspect ratio; a height of 10 on 1920x1080
        // gives about 17.78.
        float orthoWidth = orthoHeight / Screen.height * Screen.width;

        transform.localScale = new Vector3(orthoWidth / width * 1.25f, orthoHeight / height * 1.25f);
    }
}
