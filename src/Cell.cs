/*
 * A cell is a scrolled group of platforms and coins. It tracks whether it may spawn by combining a
 * score window with a cooldown. The cooldown counts calls to Cooldown(), which CellGenerator makes
 * once per child in each FillQueue.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cell : MonoBehaviour {

    public int cdTimer{ get; set; }
    
    /// <summary>
    /// Number of checks in CheckAvailable that must both pass.
    /// </summary>
    const int availableTest = 2;
    public List<Platform> platformList;
    public int scoreMin;
    public int scoreMax;
    public int levelMin;
    public int levelMax;
    public bool available; //can meet the requirements for platform spawning
    public bool queued;
    public bool active;
    public int cooldown;

    Collider2D[] colliders;
    CollectibleCurrency[] collectibles;
    // Use this for initialization
    void Start () {
        colliders = GetComponentsInChildren<Collider2D>(true);
        collectibles = GetComponentsInChildren<CollectibleCurrency>(true);
    }
    
    // Update is called once per frame
    void Update () {
    }

    public void DisableColliders(){
        foreach(Collider2D c in colliders){
            c.enabled = false;
        }
    }

    public void EnableColliders(){
        foreach(Collider2D c in colliders){
            c.enabled = true;
        }
    }

    /// <summary>
    /// Clearing available and restarting cdTimer means the cell must pass the score check and wait
    /// out its cooldown again before it can be requeued.
    /// </summary>
    public void Deactivate(){
        gameObject.SetActive(false);
        foreach(Platform p in platformList){
            p.active = false;
        }
        cdTimer = cooldown;
        available = false;
    }

    /// <summary>
    /// The coin components are re-enabled so their OnEnable resets them to IDLE. collectibles is
    /// null until Start has run, which waits for the object to first become active.
    /// </summary>
    public void Activate(){
        foreach(Platform p in platformList){
            p.resetCount++;
            p.active = true;
        }
        
        if(collectibles != null){
            foreach(CollectibleCurrency cc in collectibles){
                cc.enabled = true;
            }
        }

        gameObject.SetActive(true);
    }

    /// <summary>
    /// With scoreMax above zero the window is inclusive on both ends; with zero or less there is no
    /// upper bound, e.g. scoreMin 50: score 49 fails, 50 and above pass.
    /// </summary>
    public bool CheckScoreTreshold(){
        if(scoreMax > 0){
            if(GameManager.Score >= scoreMin && GameManager.Score <= scoreMax){
                return true;
            }
            else{
                return false;
            }
        }
        else{
            if(GameManager.Score >= scoreMin){
                return true;
            }
        }

        return false;
    }

    public void Cooldown(){
        // Stops at zero, so the cdTimer == 0 check in CheckAvailable is reached.
        if(cdTimer > 0){
            cdTimer--;
        }
    }

    /// <summary>
    /// Once set, available stays true until Deactivate clears it; both the score and the cooldown
    /// tests must pass in the same call.
    /// </summary>
    public void CheckAvailable(){
        int test = 0;
        if(!available){
            test = CheckScoreTreshold() ? 1 : 0;
            test += (cdTimer == 0) ? 1 : 0;

            if(test == availableTest){
                available = true;
            }
        }
    }
}
