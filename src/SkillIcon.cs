/*
 * Awake sets the blank sprite before any Start runs, so an Activate call from another Start keeps
 * the main sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillIcon : MonoBehaviour {

    public Sprite blankIcon;
    public Sprite mainIcon;
	// Use this for initialization
	void Start () {
		
	}

    public void Activate(){
        GetComponent<Image>().sprite = mainIcon;
    }

    void Awake () {
        GetComponent<Image>().sprite = blankIcon;
    }
	
}
