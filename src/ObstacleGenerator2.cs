/*
 * Spawns obstacles from a fixed pool onto child spawn markers, one batch per timeInterval of game
 * time. Each spawned obstacle moves from obstacleList to obstacleActive. While waiting, the
 * generator moves back every obstacle whose GameObject has gone inactive, so obstacles must
 * deactivate themselves when done to be reused. Batch size follows difficulty, which is taken from
 * the score at the first batch and raised once per batch after ten batches.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleGenerator2 : MonoBehaviour {

	public enum State { WAIT_TIME, GENERATE };

	public List<ObstacleBase> obstacleList;

	List<ObstacleBase> obstacleActive;

	public float timeInterval;

	public GameManager.InputMode RequiredInputMode;

	float timer;
	int maxPerBatch;
	List<Transform> spawnMarkers;
	List<Transform> spawnMarkerAvailable;

	int generateCount;

	int difficulty;

	public static int ObstacleCount;

	State myState;

	void OnDisable() {
		// Clearing difficulty makes the next enable read it again from the current score.
		this.generateCount = 0;
		this.difficulty = 0;
	}

	// Use this for initialization
	void Start () {
		this.obstacleActive = new List<ObstacleBase>();
		this.spawnMarkers = new List<Transform> ();
		this.spawnMarkerAvailable = new List<Transform> ();

		foreach(Transform childTrans in transform){
			if (childTrans.CompareTag (GameConstants.TAG_SPAWN_MARKER)) {
				this.spawnMarkers.Add (childTrans);
			}
		}

		this.myState = State.WAIT_TIME;
		ObstacleCount = 0;

	}
	
	// Update is called once per frame
	void Update () {
		if (GameManager.myState != GameManager.State.NORMAL) {
			return;
		}

		if (GameManager.Paused) {
			return;
		}

		switch (myState) {
		case ObstacleGenerator2.State.GENERATE: 
			// At a score of 90 or more, difficulty stays 0 and no case below matches, so
			// maxPerBatch keeps its previous value.
			if (this.difficulty == 0) {
				if (GameManager.Score < 30L) {
					this.difficulty = 1;
				} else if (GameManager.Score < 60L) {
					this.difficulty = 2;
				} else if (GameManager.Score < 90L) {
					this.difficulty = 3;
				}
			}

			// From the tenth batch on this runs every batch, so difficulty keeps climbing; past 3
			// the switch below leaves maxPerBatch unchanged.
			if (this.generateCount >= 10) {
				this.difficulty += 1;
			}

			switch(this.difficulty){
			case 1: 
				this.maxPerBatch = 1;
				break;

			case 2: 
				// Integer ranges exclude the upper bound. This gives 1 or 2, and the next case
				// gives 1 up to one less than the marker count.
				this.maxPerBatch = Random.Range(1, 3);
				break;

			case 3: 
				this.maxPerBatch = Random.Range(1, this.spawnMarkers.Count);
				break;
			}

			// A batch can't exceed the pooled obstacles, since each one is removed after use, nor
			// the spawn markers, since each one is used once per batch.
			if (this.maxPerBatch > this.obstacleList.Count) {
				this.maxPerBatch = this.obstacleList.Count;
			}
			if (this.maxPerBatch > this.spawnMarkers.Count) {
				this.maxPerBatch = this.spawnMarkers.Count;
			}

			// A fresh copy is made for each batch, so every marker is free again.
			this.spawnMarkerAvailable = new List<Transform> (this.spawnMarkers);

			for(int i=0;i<this.maxPerBatch;i++){
				int obstaclesListIndex = Random.Range (0, this.obstacleList.Count);

				int markerIndex = Random.Range (0, this.spawnMarkerAvailable.Count);

				this.obstacleList[obstaclesListIndex].transform.position = this.spawnMarkerAvailable[markerIndex].position;

				this.obstacleList[obstaclesListIndex].Prepare();
				this.obstacleList[obstaclesListIndex].Run();

				this.obstacleActive.Add (this.obstacleList[obstaclesListIndex]);
				this.obstacleList.RemoveAt (obstaclesListIndex);

				this.spawnMarkerAvailable.RemoveAt (markerIndex);
			}

			ObstacleCount = this.maxPerBatch;

			myState = State.WAIT_TIME;
			timer = GameManager.GameTimer;
			break;

		case ObstacleGenerator2.State.WAIT_TIME:
			{
				int count = 0;
				for(int i=0;i<this.obstacleActive.Count;i++){
					ObstacleBase obstacle = this.obstacleActive[i];
					if(obstacle.gameObject.activeSelf == false){
						this.obstacleList.Add (obstacle);

						count += 1;
					}
				}
				if(count > 0){
					this.obstacleActive.RemoveAll(obstacle => obstacle.gameObject.activeSelf == false);
				}

				if (GameManager.GameTimer - timer > timeInterval) {
					timer = 0;
					myState = State.GENERATE;
					this.generateCount += 1;
				}
				break;
			}
		}
	}
}
