/*
 * Scrolls the active cells left at GameManager.ScrollSpeed and recycles them. Cells past
 * vanishMarker are deactivated and dropped, and eligible child cells are queued. A random queued
 * cell is placed at spawnMarker's x, either when the leading cell passes vanishMarker or when no
 * cell is active. Nothing moves while paused or while the scroll speed is zero or less.
 */
using System.Collections.Generic;
using UnityEngine;

public class CellGenerator : MonoBehaviour {
	public List<Cell> activeCellList;
	public List<Cell> cellQueuePool;
	public int activeCellListIndex;
	public int cellCollectionIndex;

	public Transform spawnMarker;
	public Transform vanishMarker;

	List<Cell> myChildren;
	float scrollSpeed;

	// Use this for initialization

	void Start () {
		// Inactive children are included, so cells hidden by Deactivate stay in the list.
		myChildren = new List<Cell>(GetComponentsInChildren<Cell>(true));
	}
	
	// Update is called once per frame
	void Update () {
		if(GameManager.Paused){
			return;
		}	

		int activeCount = activeCellList.Count;
		foreach(Cell c in myChildren){
			c.CheckAvailable();
		}

		// Each FillQueue also ticks every child's cooldown, so cooldowns advance on every frame
		// that finds the queue empty.
		if(cellQueuePool.Count == 0){
			FillQueue();
		}

		scrollSpeed = GameManager.ScrollSpeed;
		if(scrollSpeed > 0){
			//moving forward
			foreach(Cell c in activeCellList){
				c.transform.Translate(Vector3.left*scrollSpeed*Time.deltaTime);
			}

			// With exactly one active cell neither branch spawns; a new cell only comes after that
			// one despawns and the count drops to zero.
			if(activeCount > 1){	
				//FIX: sometimes waterfall cell pops-up before next cell.
				//solution: giving time lapse for next cell to spawn.
				if(activeCellList[0].transform.position.x <= vanishMarker.transform.position.x && cellQueuePool.Count > 0){ 
					Spawncell();
				}
			}
			else if(activeCount == 0 && cellQueuePool.Count > 0){
				Spawncell();
			}

			Despawncell();
		}
	}

	void FillQueue(){
		foreach(Cell c in myChildren){
			c.Cooldown();

			if(!c.queued && c.available && !c.active){ 
				c.queued = true;
				cellQueuePool.Add(c);
				c.Deactivate();
			}
		}
	}
	
	void Spawncell(){
		// The integer overload excludes the upper bound, so any queued index can be picked.
		int selected = Random.Range(0, cellQueuePool.Count);
		Cell c = cellQueuePool[selected];
		cellQueuePool.RemoveAt(selected);
		c.queued = false;
		c.active = true;
		activeCellList.Add(c);
		
		float yPos = c.transform.position.y;
		// The cell keeps its own height; z is reset to 0 by the two-argument Vector3.
		c.transform.position = new Vector3(spawnMarker.position.x, yPos);

		c.Activate();
	}

	void Despawncell(){
		// index marks the first passed cell; RemoveRange below assumes the passed cells form one
		// run starting there.
		int index = -1;
		int count = 0;
		for(int i = 0; i < activeCellList.Count; i++){
			Cell c = activeCellList[i];
			if(c.transform.position.x < vanishMarker.position.x){
				c.active = false;
				if(index == -1){
					index = i;
				}
				count++;
				c.Deactivate();
			}
		}

		if(count > 0){
			activeCellList.RemoveRange(index, count);
			// Requeues eligible cells, including ones deactivated just now if their cooldown and
			// score allow.
			FillQueue();
		}
    }
	
	public void DisableColliders(){
		foreach(Cell c in activeCellList){
			c.DisableColliders();
		}
	}

	public void EnableColliders(){
		foreach(Cell c in activeCellList){
			c.EnableColliders();
		}
	}
	
}
