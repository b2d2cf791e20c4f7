using UnityEngine;

/// <summary>
/// Places spikes and a poacher on one tree, and plays the bush and leaf rustle animations.
/// </summary>
public class GameTree : MonoBehaviour 
	{
	public GameObject treeSpike;
	public GameObject treeSpike2;
	public GameObject TreeObjectSpawnMarkerTop;
	public GameObject TreeObjectSpawnMarkerBottom;
	public GameObject TreeBush;
	public GameObject TreeLeaves;
	public Poacher2 Poacher;
	bool HasSpikes;
    SpriteRenderer trunkSprite;
    public bool RustleBush { get; set; }
	public bool RustleLeaves { get; set; }
	public bool HasDoubleSpikes { get; set; }
	public bool HasPoacher { get; set; }

	private Animator bushAnim;
	private Animator leavesAnim;
	private bool bushWait;
	private bool leavesWait;

    public static int TouchBush { get; set; }

	/// <summary>
	/// Only objects flagged as spawned are hidden, so the flags must be cleared after hiding.
	/// </summary>
	public void Reset()
		{
		if(HasPoacher)
			Poacher.Reset();
		if(HasSpikes)
			treeSpike.SetActive(false); 
		if(HasDoubleSpikes)
			treeSpike2.SetActive(false); 
		HasPoacher = false; //one at a time under this regime!
		HasSpikes = false;
		HasDoubleSpikes = false;
		}

	public void AdjustPoacherLoc(float nudge)
		{
		Poacher.transform.Translate(Vector3.up*nudge);
		}

	/// <summary>
	/// With a poacher, the spike is limited to the lower half. With double spikes, one goes in each
	/// half so the two never overlap. Example: bottom -2 and top 4 give a midpoint of 1.
	/// </summary>
	public void SpawnSpikes()
		{
		HasSpikes = true;

		if(HasPoacher)
			{
			float spawnbottom = TreeObjectSpawnMarkerBottom.transform.position.y;
			float spawntop = TreeObjectSpawnMarkerTop.transform.position.y;
			float spawnmid = spawnbottom + (Mathf.Abs( spawntop - spawnbottom ) / 2f);

			float spikepos = Random.Range(spawnbottom,spawnmid);
			treeSpike.transform.localPosition = new Vector3(0f,spikepos);
			treeSpike.SetActive(true);
			HasDoubleSpikes=false;
			}
		else if(HasDoubleSpikes)
			{
			// Sharing treeSpike's parent lets both spikes' localPosition values use the same
			// frame.
			treeSpike2.transform.parent=treeSpike.transform.parent;
			float spawnbottom = TreeObjectSpawnMarkerBottom.transform.position.y;
			float spawntop = TreeObjectSpawnMarkerTop.transform.position.y;

			float spawnmid = spawnbottom + (Mathf.Abs( spawntop - spawnbottom ) / 2f);

			float spikepos = Random.Range(spawnmid,spawntop);

			treeSpike.SetActive(true);
			treeSpike.transform.localPosition = new Vector3(0f,spikepos);

			float spikepos2 = Random.Range(spawnbottom,spawnmid);

			treeSpike2.transform.localPosition = new Vector3(0f,spikepos2);
			treeSpike2.SetActive(true);

			HasPoacher=false;
			}
		else
			{
			float spawnbottom = TreeObjectSpawnMarkerBottom.transform.position.y;
			float spawntop = TreeObjectSpawnMarkerTop.transform.position.y;
			float spikepos = Random.Range(spawnbottom,spawntop);

			treeSpike.SetActive(true);
			treeSpike.transform.localPosition = new Vector3(0f,spikepos);
			}
		}
	// Use this for initialization
	void Start () 
		{
		RustleBush=false;
		RustleLeaves=false;
		HasPoacher=false;
		HasDoubleSpikes=false;
        TouchBush = 0;
		bushAnim=TreeBush.GetComponent<Animator>();
		leavesAnim=TreeLeaves.GetComponent<Animator>();
		// Starting true lets the first idle frame disable the animator.
		bushWait=true;
		leavesWait=true;
		}
	
	// Update is called once per frame
	void Update () 
		{
		if(GameManager.Paused)
			return;
		AnimatorStateInfo stateBush= bushAnim.GetCurrentAnimatorStateInfo(0);
		AnimatorStateInfo stateLeaves= leavesAnim.GetCurrentAnimatorStateInfo(0);

		// A rustle request is consumed in one frame. Once the rustle tag has played and the state
		// returns to idle, the animator is disabled until the next request.
		if(RustleBush)
			{
			bushAnim.enabled=true;
			bushAnim.SetTrigger(GameConstants.ANIM_STRING_RUSTLE);
			SoundManager.PlaySfx(SoundManager.SfxIndex.RUSTLE);

			RustleBush=false;
			}
		else if(stateBush.IsTag(GameConstants.ANIM_STRING_RUSTLE))
			{
			bushWait=true;
			}
		else if(bushWait && stateBush.IsTag(GameConstants.ANIM_STRING_IDLE))
			{
			bushAnim.enabled=false;
			bushWait=false;
			}

		if(RustleLeaves)
			{
			leavesAnim.enabled=true;
			leavesAnim.SetTrigger(GameConstants.ANIM_STRING_RUSTLE);
			SoundManager.PlaySfx(SoundManager.SfxIndex.RUSTLE);

			RustleLeaves=false;
			}
		else if(stateLeaves.IsTag(GameConstants.ANIM_STRING_RUSTLE))
			{
			leavesWait=true;
			}
		else if(leavesWait && stateLeaves.IsTag(GameConstants.ANIM_STRING_IDLE))
			{
			leavesAnim.enabled=false;
			leavesWait=false;
			}
		}
	}
