/*
 * Base for boss behaviour: holds HP, takes damage, picks attacks at random and toggles which body
 * colliders can kill the player. TakeDamage throttles hits by GameManager.GameTimer and shrinks
 * them as a ComboManager combo runs long. UpdateHP clamps HP and refreshes the HPBar. Subclasses
 * override RunAI and may override Start and TakeDamage; Start gathers the child colliders and hit
 * areas and leaves the colliders disabled. Update turns the colliders off at the player's game
 * over and back on once on revive.
 */
using UnityEngine;

public class Boss : MonoBehaviour 
{
	protected const float STATE_TIMEOUT = 6.0f;
	
	public enum AttackType
	{
		NONE,
		MELEE,
		PROJECTILE_T1,
		PROJECTILE_T2,
		PROJECTILE_T3,
		PROJECTILE_T4,
		PROJECTILE_T5,
		WHIRLPOOL1,
		WHIRLPOOL2,
		RAIN_OF_BLADES,
		CLAW_GRAB,
		CLAW_BASH,
		WATER_BOMB,
		WATER_BULLET,
		WATER_BULLET2,
		ACID_SPIT_T1,
		ACID_SPIT_T2,
		ACID_WATER_COMBO,
		COUNT
	}
	
	public int DieCount { get; set;}
	public int HP { get; set; }
	
	protected void UpdateHP()
	{
		if (HP < 0) HP = 0;
		hpBarUI.updateBar(HP, maxHP);
		if (HP == 0 && GameManager.Level < GameConstants.MAX_LEVEL)
		{
			long totalExp = GameManager.RequiredExp - GameManager.Exp;
		}
	}
	
	public virtual bool TakeDamage(int damage, Vector3 position, int hitPrefabIndex = 0, bool countCombo = true)
	{
		// Accepts at most one hit per 0.1 of GameTimer; a damageTimer of 0 lets the first hit
		// through.
		if ((GameManager.GameTimer - damageTimer) >= 0.1f || damageTimer == 0.0f)
		{	
			if (damage > 0)
			{
				// Below a 3-hit combo the penalty resets. Example: with a penalty of 2, damage 5
				// gives 3 and the penalty grows to 3; the next hit of 5 gives 2, and since 3 >= 2
				// the penalty drops to 0. Reduced damage never falls below 1.
				if (comboManager.comboCount < 3)
					diminishingReturn = 0;
				
				damage -= diminishingReturn;
				if (damage <= 0)
					damage = 1;
			}
			
			GameManager.IncrementScore(damage);
			hpBarUI.myState = HPBar.State.DAMAGE;
			// HP may go below 0 here; UpdateHP clamps it.
			HP -= damage;
			damageTimer = GameManager.GameTimer;
			if (takeDamageTimer == 0.0f)
				takeDamageTimer = GameManager.GameTimer;
			
			Instantiate(hitPrefab[hitPrefabIndex], position, Quaternion.identity);
			if (countCombo)
				comboManager.NotifyCombo();
			
			if (diminishingReturn < damage && comboManager.comboCount > 3)
				diminishingReturn++;
			else if (diminishingReturn >= damage)
				diminishingReturn = 0;
			
			return true;
		}
		return false;
	}
	
	protected void HarmColliders()
	{
		// collidersHarmful starts true, so this returns at once until UnharmColliders has run.
		if (collidersHarmful) return;
		
		// Only untagged objects are retagged, and only objects carrying the kill tag are reverted,
		// so other tags survive both calls.
		foreach (Collider2D c in myColliders)
		if (c.gameObject.tag == GameConstants.TAG_UNTAGGED)
			c.gameObject.tag = GameConstants.TAG_KILLS_PLAYER;
		
		collidersHarmful = true;
	}
	
	protected void UnharmColliders()
	{
		if (!collidersHarmful) return;
		
		foreach (Collider2D c in myColliders)
		if (c.gameObject.tag == GameConstants.TAG_KILLS_PLAYER)
			c.gameObject.tag = GameConstants.TAG_UNTAGGED;
		
		collidersHarmful = false;
	}
	
	protected void DisableColliders()
	{
		foreach (Collider2D c in myColliders)
			c.enabled = false;
	}
	
	protected void EnableColliders()
	{
		foreach (Collider2D c in myColliders)
			c.enabled = true;
	}
	
	protected AttackType DecideToAttack(int floor, params AttackType[] moves)
	{
		AttackType selectedMove = AttackType.NONE;
		// Random.Range with ints excludes 100, so a floor of 30 matches 0 to 30, a 31 in 100
		// chance; otherwise NONE is returned.
		bool yes = Random.Range(0, 100) <= floor;
		
		if (yes)
			selectedMove = PickFromAvailableMoves(moves);
		
		return selectedMove;
	}
	
	protected AttackType PickFromAvailableMoves(AttackType[] moves)
	{
		AttackType retVal;
		
		// Picks uniformly over moves; an empty array gives index 0 and throws.
		int selection = Random.Range(0, moves.Length);
		retVal = moves[selection];
		
		return retVal;
	}
	
	public float GetHPPrecent()
	{
		return ((float)HP / (float) maxHP) * (100.0f);
	}
	
	private bool collidersHarmful = true;
	protected AudioSource myAudio;
	protected Transform currentDefaultPos;
	protected Vector3 targetPos;
	public ComboManager comboManager;
	public Transform initialPosition;
	public PlayerCharacter playerCharacter;
	public HPBar hpBarUI;
	public int maxHP;
	public GameObject[] hitPrefab;
	protected Animator myAnim;
	protected Transform myTransform;
	protected Collider2D[] myColliders;
	public bool harmless;
	protected float damageTimer;
	protected float takeDamageTimer;
	protected int direction;
	protected bool canExecuteAttack;
	protected bool canBeDamaged;
	protected bool ignorePlayerSpeed;
	protected Rigidbody2D myRigidBody;
	
	protected float stayOnPositionDuration;
	protected float positionChangeTimer;
	protected float attackTimer;
	protected bool isDamaged;
	
	protected int currentPhase;
	protected int diminishingReturn;
	protected BossHitArea[] myHitAreas;
	
	protected float stateTimer;
	
	protected Vector3 screenP1;
	protected Vector3 screenP2;
	
	protected AttackType currentAttackType;
	
	protected virtual void Start() 
	{
		myColliders = GetComponentsInChildren<Collider2D>();
		myHitAreas = GetComponentsInChildren<BossHitArea>();
		myAnim = GetComponent<Animator>();
		HP = maxHP;
		Camera cam = Camera.main;
		screenP1 = cam.ViewportToWorldPoint(new Vector3(0, 0, cam.nearClipPlane));
		screenP2 = cam.ViewportToWorldPoint(new Vector3(1, 1, cam.nearClipPlane));
		
		currentDefaultPos = initialPosition;
		DisableColliders();
		stayOnPositionDuration = 30.0f;
		myTransform = GetComponent<Transform>();
		myRigidBody = GetComponent<Rigidbody2D>();
		myAudio = GetComponent<AudioSource>();
	
		currentPhase = 0;
		playerDied = false;
	}
	
	private string currentAnimation;
	
	protected void ChangeAnimation(string newAnimation)
	{
		if (newAnimation != currentAnimation)
		{
			// Clearing the old trigger keeps one that has not yet been consumed from firing after
			// the switch; asking for the same name twice does nothing.
			myAnim.ResetTrigger(currentAnimation);
			myAnim.SetTrigger(newAnimation);
			currentAnimation = newAnimation;
		}
	}
	
	protected void UpdateCurrentAnimation(string newAnimation)
	{
		// Records the name without setting a trigger, so a later ChangeAnimation to that name is
		// skipped.
		currentAnimation = newAnimation;
	}
	
	public virtual void RunAI()
	{
	}
	
	private bool playerDied = false;
	void Update()
	{
		if (playerCharacter.myState == PlayerCharacter.State.GAMEOVER)
		{
			DisableColliders();
			// playerDied makes the revive branch run only once per game over.
			playerDied = true;
		}
		else if (GameManager.myState == GameManager.State.CONTINUE_REVIVE_PLAYER && playerDied == true)
		{
			EnableColliders();
			playerDied = false;
		}
	}
}
