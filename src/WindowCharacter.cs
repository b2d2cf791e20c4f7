/*
 * Unlocks skill icons from the saved game level. Jump is always shown, and each level from 2 to 8
 * adds one more icon in order, e.g. level 4 shows jump, glide, lift and dash. OnBackPressed closes
 * the window by destroying its object.
 */
using UnityEngine;

public class WindowCharacter : MonoBehaviour {

    public SkillIcon iconJump;
    public SkillIcon iconGlide;
    public SkillIcon iconLift;
    public SkillIcon iconDash;
    public SkillIcon iconDive;
    public SkillIcon iconShield;
    public SkillIcon iconPowerDash;
    public SkillIcon iconSpitoon;

    int level;
	// Use this for initialization
	void Start () {
        // A level of 1 or less shows only jump; any level of 8 or more shows all eight icons.
        level = GameManager.myGameSaveData.GetGameLevel();
        iconJump.Activate();
        if(level >= 2){
            iconGlide.Activate();
        }
        if(level >= 3){
            iconLift.Activate();
        }
        if(level >= 4){
            iconDash.Activate();
        }
        if(level >= 5){
            iconDive.Activate();
        }
        if(level >= 6){
            iconShield.Activate();
        }
        if(level >= 7){
            iconPowerDash.Activate();
        }
        if(level >= 8){
            iconSpitoon.Activate();
        }
	}

    // Update is called once per frame
    void Update () {
		
	}

    public void OnBackPressed(){
        Destroy(this.gameObject);
    }
}
