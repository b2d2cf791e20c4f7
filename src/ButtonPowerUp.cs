/*
 * A power-up button driven by a state machine in Update. A press plays the disabled animation. A
 * cooldown then drains the radial meter against GameManager.GameTimer. When the meter is empty the
 * button glows and then becomes pressable again. The Cooldown flag can also be set from outside,
 * and it pulls the DISABLED or ENABLED states into COOLDOWN.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonPowerUp : UIButton {

    public Image cooldownMeter;
    public float cooldownRate;

    public bool Cooldown{ get; set;}
    public bool InsufficientCoin { get; set;}
    private float cdTime;
    private float cdValue;
    private float cdStart;
    
    /// <summary>
    /// myState is assigned after Disable(), so the button ends in COOLDOWN whatever state Disable
    /// leaves.
    /// </summary>
    public void StartCooldown (){
        cdTime = cooldownRate;
        cooldownMeter.fillAmount  = 1;
        cdValue = 1;
        cdStart = GameManager.GameTimer;
        Cooldown = true;
        Disable();
        myState = State.COOLDOWN;
    }

    /// <summary>
    /// This leaves myState alone; it only clears the flag and meter and then calls Enable or
    /// Disable.
    /// </summary>
    public void EndCooldown (bool enable){
        Cooldown = false;
        cooldownMeter.fillAmount = 0;
        if(enable){
            Enable();
        }
        else{
            Disable();
        }
    }

    public void Glow(){
        myAnimator.SetTrigger(ANIM_TRIGGER_GLOW);
        SoundManager.PlaySfx(SoundManager.SfxIndex.NOTIFY1);
        myState = State.GLOW_TO_IDLE;
    }

    /// <summary>
    /// This only sets the status flag and starts the disabled animation; no cooldown starts here.
    /// </summary>
    public override void Press(){
        status = true;
        myAnimator.SetTrigger(ANIM_TRIGGER_DISABLED);
    }

    // Use this for initialization
    void Start () {
        myState = State.ENABLED;
        InsufficientCoin = false;
    }
    
    // Update is called once per frame
    void Update () {
        AnimatorStateInfo currentState = myAnimator.GetCurrentAnimatorStateInfo(0);

        // The GLOW_ states wait for the animator to reach a tagged state before acting, so a
        // transition is not skipped while an animation is still blending.
        switch(myState){
            case (State.GLOW_TO_COOLDOWN):{
                if(currentState.IsTag(ANIM_TRIGGER_DISABLED)){
                    StartCooldown();
                }
                break;
            }
            case (State.GLOW_TO_IDLE):{
                if(currentState.IsTag(ANIM_TRIGGER_IDLE)){
                    Enable();
                }
                break;
            }
            case (State.COOLDOWN):{
                // Returning here freezes the meter while the game is paused.
                if(GameManager.Paused){
                    return;
                }
                if(cdTime > 0){
                    // Elapsed time is taken from the start mark, e.g. cdTime 10, started at 100,
                    // now 104: 1 - 4/10 = 0.6. Past the end the value goes negative, and
                    // Image.fillAmount clamps it to 0.
                    cdValue = 1 - ((GameManager.GameTimer - cdStart)/cdTime);
                    cooldownMeter.fillAmount = cdValue;
                    myAnimator.SetTrigger(ANIM_TRIGGER_IDLE);
                }
                else{
                    cooldownMeter.fillAmount = 0;
                }
                
                // A cdTime of zero or less reaches this point at once, so the button glows on the
                // first cooldown frame.
                if(cooldownMeter.fillAmount == 0){
                    Glow();
                    Cooldown = false;
                }

                break;
            }
            case (State.DISABLED):{
                // This re-triggers only when the animator has left the disabled tag, so the
                // trigger is not set every frame.
                if(!currentState.IsTag(ANIM_TRIGGER_DISABLED)){
                    myAnimator.SetTrigger(ANIM_TRIGGER_DISABLED);
                }
                if(Cooldown){
                    myState = State.COOLDOWN;
                }
                break;
            }
            case (State.ENABLED):{
                if(Cooldown){
                    myState = State.COOLDOWN;
                }
                else{
                    // Bounce is allowed to finish before idle is forced again; input is only
                    // scanned in this state.
                    if(!currentState.IsTag(ANIM_TRIGGER_IDLE) && !currentState.IsTag(ANIM_TRIGGER_BOUNCE)){
                        myAnimator.SetTrigger(ANIM_TRIGGER_IDLE);
                    }
                    ScanInput();
                }
                break;
            }
        }
    }
}
