/*
 * Drives an object hanging from a platform that shakes and then drops on the player. It waits
 * until its platform is active and the player is within 11 units, then shakes once. It shakes
 * again and falls when the player's horizontal gap shrinks to a random 0 to 3 units. While
 * falling, its collider is tagged to kill the player, and it stops at the bottom edge of the
 * camera view. Disabling it restores its start height, tag and state so it can be reused.
 */
using UnityEngine;

public class ObstacleFallingObject : MonoBehaviour {

	public enum State { IDLE, IDLE2, SHAKE, FALL, FELL };
	State myState;

	PlayerCharacter player;

	Animator myAnim;
	AnimatorStateInfo myAInfo;

	AudioSource myAudio;

	const string ANIM_IDLE = "IDLE";
	const string ANIM_SHAKE = "SHAKE";

	public GameObject colliderObject;

	float origY;
	public float speed;

	Platform parentPlatform;

	Vector3 groundLevel;

	float distanceBeforeFall;

	// Use this for initialization
	void Start () {
		myAnim = GetComponent<Animator> ();
		myAudio = gameObject.GetComponent<AudioSource> ();

		myState = State.IDLE;

		player = GameObject.Find (GameConstants.TAG_PLAYER).GetComponent<PlayerCharacter> ();

		Transform parent = transform.parent;
		if (parent) {
			parentPlatform = parent.GetComponent<Platform> ();
		}

		Camera cam = Camera.main;
		groundLevel = cam.ViewportToWorldPoint (new Vector3 (1, 0, cam.nearClipPlane));

		// Random per instance, so drops start at different horizontal gaps; a value of 1.7 means
		// the fall begins when the player is 1.7 units away in x.
		distanceBeforeFall = Random.Range (0f, 3f);

		origY = transform.position.y;
	}

	void OnDisable() {
		myState = State.IDLE;
		transform.position = new Vector3 (transform.position.x, origY, transform.position.z);
		colliderObject.tag = GameConstants.TAG_UNTAGGED;
		distanceBeforeFall = Random.Range (0f, 3f);
	}

	// Update is called once per frame
	void Update () {
		myAInfo = this.myAnim.GetCurrentAnimatorStateInfo (0);

		if (GameManager.Paused) {
			myAnim.enabled = false;
			return;
		} else {
			myAnim.enabled = true;
		}

		switch (this.myState) {
		case State.IDLE:

			if (parentPlatform.active 
				&& Vector3.Distance (this.transform.position, this.player.transform.position) <= 11) {
				this.myState = State.SHAKE;	
			}
			break;

		case State.SHAKE:
			myAnim.SetTrigger (ANIM_SHAKE);
			myState = State.IDLE2;
			break;

		case State.IDLE2:
			if (Mathf.Abs (player.transform.position.x - this.transform.position.x) <= distanceBeforeFall) {
				myAnim.SetTrigger (ANIM_SHAKE);
				myState = State.FALL;
				colliderObject.tag = GameConstants.TAG_KILLS_PLAYER;
			}
			break;

		case State.FALL:
			transform.Translate (0f, -speed * Time.deltaTime, 0f);

			if (this.transform.position.y <= groundLevel.y) {
				myState = State.FELL;
			}

			break;

		case State.FELL:
			break;
		}
	}
}
