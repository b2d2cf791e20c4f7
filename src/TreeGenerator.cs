/*
 * Scrolls a row of pooled tree objects leftward each frame, takes new ones from three prefilled
 * batches, and hides them once they pass a vanish marker. Update moves every tree in treesList. It
 * spawns the next tree at the spawn marker once the last tree has moved a random gap past it, then
 * removes the leading run of trees that crossed the vanish marker. SpawnTree picks the batch, sets
 * poacher and spike flags on the tree's GameTree, and draws the next gap. Objects are reused
 * round-robin, so each batch needs more objects than can be in treesList at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TreeGenerator : MonoBehaviour
{
	public bool scrollSelf;
	public GameObject spawnMarker;
	public GameObject vanishMarker;
	public GameObject playerMarker;
	public float minDistance;
	public float maxDistance;

	public List<GameObject> treesList;
	public List<GameObject> treeBatch;
	public List<GameObject> treeSpecialBatch;
	public List<GameObject> treeWithPoacherBatch;
	/// <summary>
	/// Next object to hand out from each batch; each wraps to 0 after its last element.
	/// </summary>
	public int treeBatchIndex;
	public int treeSpecialBatchIndex;
	public int treeWithPoacherBatchIndex;
	public bool SpawnSpikes { get; set; }
	public int SpikeFrequency { get; set; }
	public bool HasDoubleSpikes { get; set; }
	public bool HasPoacher { get; set; }

	private Collider2D[] collidersList;
	private Vector3 initPos;
	private float timerStart;
	private float distanceBeforeSpawn;
	private float timerInterval;
	public bool StartScroll { get; set; }
	public float scrollSpeed;


	/// <summary>
	/// Special trees get double spikes and poacher cleared and never get spikes. Other trees come
	/// from the poacher batch with a 50% chance when HasPoacher is set, since Range(0, 10) gives 0
	/// to 9 and 5 of those exceed 4.
	/// </summary>
	void SpawnTree(Vector3 spawnPos, bool special = false)
	{
		GameObject go;

		if (special) {
			go = treeSpecialBatch [treeSpecialBatchIndex];
			go.transform.position = spawnPos;
			
			// Round-robin: with a Count of 3 the index goes 0, 1, 2, 0.
			if (treeSpecialBatchIndex < treeSpecialBatch.Count - 1)
				treeSpecialBatchIndex = treeSpecialBatchIndex + 1;
			else
				treeSpecialBatchIndex = 0;

			go.GetComponent<GameTree> ().HasDoubleSpikes = false;
			go.GetComponent<GameTree> ().HasPoacher = false;

		} else {
			if (HasPoacher && UnityEngine.Random.Range(0, 10) > 4) {
				go = treeWithPoacherBatch[treeWithPoacherBatchIndex];
				go.transform.position = spawnPos;
				
				if (treeWithPoacherBatchIndex < treeWithPoacherBatch.Count - 1)
					treeWithPoacherBatchIndex = treeWithPoacherBatchIndex + 1;
				else
					treeWithPoacherBatchIndex = 0;
				
				go.GetComponent<GameTree>().HasPoacher = HasPoacher;
				go.GetComponent<GameTree>().AdjustPoacherLoc(UnityEngine.Random.Range(-0.5f, 1.0f));
				
			} else {
				go = treeBatch[treeBatchIndex];
				go.transform.position = spawnPos;
				
				if (treeBatchIndex < treeBatch.Count - 1)
					treeBatchIndex = treeBatchIndex + 1;
				else
					treeBatchIndex = 0;
			}
			
			// Spike chance is SpikeFrequency + 1 in 10. A SpikeFrequency of 3 accepts rolls 0 to
			// 3, giving 40%, and 9 or more always spawns spikes.
			if (SpawnSpikes && UnityEngine.Random.Range(0, 10) <= SpikeFrequency) {
				
				if ((HasDoubleSpikes) && UnityEngine.Random.Range(0, 10) > 4)
					go.GetComponent<GameTree>().HasDoubleSpikes = true;
				else
					go.GetComponent<GameTree>().HasDoubleSpikes = false;
				
				go.GetComponent<GameTree>().SpawnSpikes();
			}
		}

		treesList.Add(go);
		go.SetActive (true);
		// Drawn after each spawn, so every gap is drawn separately. Start sets min and max equal,
		// so the gap stays fixed until they are changed.
		distanceBeforeSpawn = UnityEngine.Random.Range(minDistance, maxDistance);
	}
	public void DisableColliders(){
		foreach (Collider2D col in collidersList) {
			col.enabled = false;
		}
		
	}
	public void EnableColliders(){
		
		foreach (Collider2D col in collidersList) {
			col.enabled = true;
		}
	}
	
	// Use this for initialization
	void Start ()
    {
        SpawnSpikes = false;
		HasDoubleSpikes = false;
		HasPoacher = false;
		
		minDistance = GameConstants.NORMAL_TREE_DISTANCE;
		maxDistance = GameConstants.NORMAL_TREE_DISTANCE;
		
		distanceBeforeSpawn = UnityEngine.Random.Range(minDistance, maxDistance);

		// Caches the colliders on this object and its children once; DisableColliders and
		// EnableColliders toggle this fixed set.
		collidersList = GetComponentsInChildren<Collider2D>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (GameManager.Paused)
            return;

		int treesCount = treesList.Count;

		// Unless scrollSelf is set, the speed follows GameManager.ScrollSpeed every frame. A speed
		// of 0 or less stops movement, spawning and removal.
		if (!scrollSelf) scrollSpeed = GameManager.ScrollSpeed;

		if (scrollSpeed > 0.0f) {
			foreach (GameObject tree in treesList) {
				tree.transform.Translate (Vector3.left * scrollSpeed * Time.deltaTime);
			}
			// Needs at least one tree in treesList. The newest tree is last, and a new one spawns
			// only once that tree is left of the spawn marker by at least distanceBeforeSpawn.
			if (treesList[treesCount - 1].transform.position.x <= spawnMarker.transform.position.x) {
				if (Vector2.Distance(spawnMarker.transform.position, treesList[treesCount - 1].transform.position) >= distanceBeforeSpawn) {

					bool special = false;
					
					// Whenever the passed-tree count is a multiple of 5, including 0, the spawn
					// uses the special batch if it holds any objects.
					if (GameManager.TreesPassed % 5 == 0 && treeSpecialBatch.Count > 0)
						special = true;
					
					SpawnTree (spawnMarker.transform.position, special);
				}
			}

			// Determine how many trees need to be removed in one go
			int removeStartIndex = -1;
			int removeItemCount = 0;
			// Trees are appended in spawn order and all move by the same amount, so those left of
			// the vanish marker form a leading run that one RemoveRange can take out.
			for (int i = 0; i < treesCount; i++){
				GameObject tree = treesList[i];
				if (tree.transform.position.x < vanishMarker.transform.position.x)
				{
					// Resets the GameTree state before deactivating, so the object starts fresh
					// when its batch hands it out again.
					tree.GetComponent<GameTree>().Reset();
					tree.SetActive(false);
					if (removeStartIndex == -1)
						removeStartIndex= i;
					removeItemCount++;
				}
				
			}
			// At this point, removeStartIndex and removeItemCount will tell us the range of items to remove in one go
			if (removeItemCount > 0)
				treesList.RemoveRange(removeStartIndex, removeItemCount);

		}   
	}
}
