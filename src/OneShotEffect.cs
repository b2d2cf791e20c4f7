using UnityEngine;

/// <summary>
/// Plays an animation once and destroys its object when a state tagged INVISIBLE is reached.
/// </summary>
public class OneShotEffect : MonoBehaviour {

	Animator myAnim;
	const string ANIM_IDLE = "IDLE";
	const string ANIM_INVISIBLE = "INVISIBLE";

	// Use this for initialization
	void Start () {
		this.myAnim = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (myAnim.GetCurrentAnimatorStateInfo (0).IsTag (ANIM_INVISIBLE)) {
			Destroy (this.gameObject);
		}
	}
}
