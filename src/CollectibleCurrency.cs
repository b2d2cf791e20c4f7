/*
 * A coin driven by CoinState in Update. Idle coins wait to be touched. A player touch plays the
 * dissipate animation and then goes invisible, and self-destroying coins are removed at that
 * point. Scattered coins get one upward impulse, fall under physics for 1.5 seconds of game time,
 * then scroll left until they leave the screen.
 */
using UnityEngine;

public class CollectibleCurrency : MonoBehaviour {
    Animator myAnim;
    AnimatorStateInfo myAnimState;
    Collider2D myCollider;
    Rigidbody2D myRigidBody;
    Transform myTransform;
    
    float scatterTimer;
    public bool destroySelf;

    string currentAnimation;

    Vector3 lowerLeftBounds;
    Vector3 upperRightBounds;
    public CoinState myState{ get; set; }
    

    /// <summary>
    /// The previous trigger is reset so it cannot fire after a new one; repeated requests for the
    /// same trigger do nothing.
    /// </summary>
    void ChangeAnimation(string newAnimation){
        if(newAnimation != currentAnimation){
            myAnim.ResetTrigger(currentAnimation);
            myAnim.SetTrigger(newAnimation);
            currentAnimation = newAnimation;
        }
    }

    // Use this for initialization
    void Start () {
        myAnim = GetComponent<Animator>();
        myCollider = gameObject.GetComponent<Collider2D>();
        myRigidBody = GetComponent<Rigidbody2D>();
        myTransform = gameObject.transform;

        Camera cam = Camera.main;
        // The left screen edge is taken once at Start from the main camera and used by SCROLL to
        // destroy coins that have left the view.
        lowerLeftBounds = cam.ViewportToWorldPoint(new Vector3(0, 0, cam.nearClipPlane));
        upperRightBounds = cam.ViewportToWorldPoint(new Vector3(1, 1, cam.nearClipPlane));
    }
    
    // Update is called once per frame
    void Update () {
        myAnimState = myAnim.GetCurrentAnimatorStateInfo(0);

        switch(myState){
            case (CoinState.IDLE):{
                myCollider.enabled = true;
                if(!myAnimState.IsTag(GameConstants.ANIM_STRING_COLLECTIBLE_IDLE)){
                    ChangeAnimation(GameConstants.ANIM_STRING_COLLECTIBLE_IDLE);
                }
                break;
            }
            case (CoinState.DISSIPATE):{
                myCollider.enabled = false;
                // This waits for the invisible-tagged animator state before switching, and plays
                // dissipate only if it is not already running.
                if(myAnimState.IsTag(GameConstants.ANIM_STRING_COLLECTIBLE_INVISIBLE)){
                    myState = CoinState.INVISIBLE;
                }
                else if(!myAnimState.IsTag(GameConstants.ANIM_STRING_COLLECTIBLE_DISSIPATE)){
                    ChangeAnimation(GameConstants.ANIM_STRING_COLLECTIBLE_DISSIPATE);
                }
                break;
            }
            case (CoinState.INVISIBLE):{
                myCollider.enabled = false;
                // Coins without destroySelf stay in INVISIBLE until OnEnable resets them.
                if(destroySelf){
                    Destroy(this.gameObject);
                }
                break;
            }
            case (CoinState.SCATTER_PHASE_1):{
                myRigidBody.isKinematic = false;
                myCollider.enabled = true;
                if(!myAnimState.IsTag(GameConstants.ANIM_STRING_COLLECTIBLE_SPIN)){
                    ChangeAnimation(GameConstants.ANIM_STRING_COLLECTIBLE_SPIN);
                }
                // This case runs for one frame only: x in [-0.5, 0.5] and y in [3, 6] give a
                // mostly upward kick before the state moves on.
                float randomForceX = Random.Range(-0.5f, 0.5f);
                float randomForceY = Random.Range(3f, 6f);
                myRigidBody.AddForce(new Vector2(randomForceX, randomForceY), ForceMode2D.Impulse);
                scatterTimer = GameManager.GameTimer;
                myState = CoinState.SCATTER_PHASE_2;
                break;
            }
            case (CoinState.SCATTER_PHASE_2):{
                // Timed by GameManager.GameTimer, so the 1.5 s wait follows game time rather than
                // Time.time.
                if((GameManager.GameTimer - scatterTimer) >= 1.5f){
                    myRigidBody.isKinematic = true;
                    myState = CoinState.SCROLL;
                }
                break;
            }
            case (CoinState.SCROLL):{
                myCollider.enabled = true;
                if(!myAnimState.IsTag(GameConstants.ANIM_STRING_COLLECTIBLE_IDLE)){
                    ChangeAnimation(GameConstants.ANIM_STRING_COLLECTIBLE_IDLE);
                }

                myTransform.Translate(Vector3.left*Time.deltaTime*GameManager.ScrollSpeed);

                // Destroyed once past the left screen edge, whatever destroySelf says.
                if(myTransform.position.x < lowerLeftBounds.x){
                    Destroy(this.gameObject);
                }
                break;
            }
        }
        
    }

    public enum CoinState{
        IDLE, DISSIPATE, INVISIBLE, SCATTER_PHASE_1, SCATTER_PHASE_2, SCROLL
    }
    
    /// <summary>
    /// Runs on every re-enable, including pool reuse and Cell.Activate, and before the first Start.
    /// That is why the collider is fetched here rather than through myCollider.
    /// </summary>
    void OnEnable(){
        gameObject.GetComponent<Collider2D>().enabled = true;
        myState = CoinState.IDLE;
        currentAnimation = string.Empty;
    }

    void OnTriggerEnter2D (Collider2D other){
        if(other.tag == GameConstants.TAG_PLAYER){
            PlayerCharacter p = other.GetComponent<PlayerCharacter>();
            // Touches are ignored while the player is dying or at game over.
            if(p.myState != PlayerCharacter.State.DIE && p.myState != PlayerCharacter.State.GAMEOVER){
                myState = CoinState.DISSIPATE;
                SoundManager.PlaySfx(SoundManager.SfxIndex.COLLECTIBLE1);
                GameManager.AddCoinPurse(1, false);
                // Collecting a coin resets the player's no-collectible tree counter and counts
                // toward the golden bug quest.
                PlayerCharacter.ReachTreeCountNoCollectible = 0;
                GameManager.questGoldenBugsCount++;
            }
        }
    }

}
