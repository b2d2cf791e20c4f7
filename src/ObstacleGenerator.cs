/*
 * Spawns batches of random prefabs once score and level thresholds are met. Between batches it
 * waits an interval of game time that shrinks after each wait.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleGenerator : MonoBehaviour {

	public enum State { WAIT_TIME, GENERATE };

	public List<GameObject> obsPrefabs;

	public int startsAtScore;
	public int startsAtLevel;
	public float startInterval = 30f;
	public float minInterval = 30f;

	int probability;

	float timer;
	float interval;
	int maxPerBatch;
	int level;

	public static int ObstacleCount;

	State myState;

	// Use this for initialization
	void Start () {
		this.level = 1;
		this.maxPerBatch = 1;
		this.probability = 50;
		this.myState = State.GENERATE;
		ObstacleCount = 0;
		this.interval = this.startInterval;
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
		case ObstacleGenerator.State.GENERATE: 
			// only appears after x score
			if (GameManager.Score >= startsAtScore && GameManager.Level >= startsAtLevel) {
				// Random.Range with ints excludes 100, so each frame passes with chance
				// probability/99, 50/99 at the start. A failed roll just retries next frame.
				if (Random.Range (1, 100) > this.probability) {
					return;
				} else {
					// level is read before it is incremented. The first batch has one obstacle,
					// the second two, the third three with probability 15, and from level 5 on the
					// values stay at four and 25.
					switch(this.level){
					case 2: 
						this.maxPerBatch = 2;
						break;
					case 3: 
						this.maxPerBatch = 3;
						this.probability = 15;
						break;
					case 4: 
						this.maxPerBatch = 3;
						this.probability = 20;
						break;
					case 5: 
						this.maxPerBatch = 4;
						this.probability = 25;
						break;
					}
						
					for(int i=0;i<this.maxPerBatch;i++){
						int obstaclesIndex = Random.Range (0, obsPrefabs.Count);
						GameObject objectInstance = Instantiate (obsPrefabs[obstaclesIndex], Vector3.down*22f, Quaternion.identity);
						objectInstance.transform.parent = this.transform;
					}

					ObstacleCount = this.maxPerBatch;

					myState = State.WAIT_TIME;
					timer = GameManager.GameTimer;
					level += 1;
				}
			}
			break;

		case State.WAIT_TIME:
			if (GameManager.GameTimer - timer >= interval) {
				// Each finished wait makes the next one a fifth shorter, floored at minInterval:
				// 30, then 24, then 19.2.
				this.interval *= 0.8f;
				if(this.interval < this.minInterval){
					this.interval = minInterval;
				}
				timer = 0;
				myState = State.GENERATE;
			}
			break;
		}
	}
}
