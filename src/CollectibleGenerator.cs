/*
 * Spawns coin shapes at spawnMarker after a random interval and scrolls them left at
 * GameManager.ScrollSpeed. LINE, TRIANGLE and SQUARE draw round-robin from a pool of 100 inactive
 * coins and return them when they pass vanishMarker. CYNEREL instead instantiates new coins in a
 * fixed 5-by-27 mask. It then blocks other spawning and removal for CynerelDuration seconds before
 * destroying them. Spawning waits until StartCollectibles is true and the scroll speed is
 * positive.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectibleGenerator : MonoBehaviour {
    
    public float minTime;
    public float maxTime;
    public GameObject coinPrefab;
    public GameObject powerUpPrefab;
    public GameObject spawnMarker;
    public GameObject playerMarker;
    public GameObject roofMarker;
    public GameObject groundMarker;
    public GameObject vanishMarker;
    public SpawnType preferredSpawn;
    /// <summary>
    /// Order matters: GetRandomEnum relies on CYNEREL and RANDOM being the last two values.
    /// </summary>
    public enum SpawnType {LINE, TRIANGLE, SQUARE, CYNEREL, RANDOM};
    /// <summary>
    /// Seconds of game time the CYNEREL pattern stays before its coins are destroyed.
    /// </summary>
    float CynerelDuration = 12;
    List<GameObject> collectiblePool;
    public List <GameObject> collectibleList;
    /// <summary>
    /// Next pool slot to hand out; it wraps to 0 after the last slot.
    /// </summary>
    public int poolPointer;

    float timeBeforeSpawn;
    float scrollSpeed;

    bool lastSpawnTypeCynerel;
    float CynerelTimer;

    /// <summary>
    /// Game time of the last spawn; timeBeforeSpawn is measured from it.
    /// </summary>
    float LastSpawn;

	private bool firstCollectible;

	public static bool StartCollectibles;

    static SpawnType GetRandomEnum<SpawnType>()
    {
        System.Array A = System.Enum.GetValues(typeof(SpawnType));
        // With five enum values this is Range(0, 3), which gives index 0, 1 or 2.
        SpawnType V = (SpawnType)A.GetValue(UnityEngine.Random.Range(0,A.Length-2));
        return V;
    }

    /// <summary>
    /// Tells whether row i, column j of the 5-by-27 CYNEREL grid holds a coin. Rows 0 and 4 share
    /// one mask and rows 1 and 3 another, e.g. (2, 6) is empty and (2, 5) holds a coin.
    /// </summary>
    static bool SpawnCollectibleCynerel(int i, int j)
    {
        if(i == 0 || i ==4)
        {
            if((j > 1 && j < 4) || (j > 5 && j < 8) || (j > 10 && j < 13) || (j > 16 && j < 19) || (j > 22 && j < 25))
                return false;
        }
        if(i == 1 || i == 3)
        {
            if((j > 1 && j < 4) || (j == 6)  || (j > 7 && j < 11) || (j == 12) || (j > 14 && j < 17) || (j == 18) || (j > 20 && j < 23) || (j == 24))
                return false;
        }
        if(i == 2)
        {
            if((j == 6)  || (j > 7 && j < 11) || (j == 12) || (j > 16 && j < 19) || (j > 22 && j < 25))
                return false;
        }
        return true;
    }

    void IncrementPoolPointer(){
        if(poolPointer < collectiblePool.Count - 1){
            poolPointer++;
        }
        else{
            poolPointer = 0;
        }
    }

    /// <summary>
    /// The slot is used whether or not it is active; callers check activeSelf first. Activation
    /// triggers CollectibleCurrency.OnEnable, which resets the coin to IDLE.
    /// </summary>
    void SpawnCollectible(Vector3 pos){

        GameObject c = collectiblePool[poolPointer];
        c.transform.position = pos;
        collectibleList.Add(c);

        c.SetActive(true);
        IncrementPoolPointer();

    }

    void SpawnCollectible(SpawnType type, Vector3 spawnPos){
    	// Random.Range with floats can return either bound, so coins start anywhere between these
    	// inset limits.
    	float spawnMinY = groundMarker.transform.position.y + GameConstants.COLLECTIBLE_DISTANCE_FROM_BOTTOM;
		float spawnMaxY = roofMarker.transform.position.y - GameConstants.COLLECTIBLE_DISTANCE_FROM_TOP;
        float spawnY = Random.Range(spawnMinY, spawnMaxY);
        GameObject instance;
    	int i = 0;
    	
        switch(type){
    		case SpawnType.LINE:
                // 3 to 5 coins spaced 0.6 apart. If the slot at poolPointer is still active, the
                // coin is skipped and the pointer does not advance, so the rest of the shape is
                // skipped too.
                int lineSize = Random.Range(3, 6);
                for(i = 0; i < lineSize; i++){
		            if(!collectiblePool[poolPointer].activeSelf){
						SpawnCollectible(new Vector3(spawnPos.x + (0.6f) * i, spawnY, 0.0f));
					}
		        }
    			break;
    		
    		case SpawnType.TRIANGLE:
	    		int triangleSize = Random.Range(3, 6);
                // If the shape would reach past the roof limit it is lowered by half its size,
                // e.g. size 4 moves down 2.
                if((spawnY + triangleSize) > (roofMarker.transform.position.y - GameConstants.COLLECTIBLE_DISTANCE_FROM_TOP)){
                    spawnY -= triangleSize*0.5f;
                }
	    		for(i = 0; i < triangleSize; i++){
	    			for(int j = 0; j < i + 1; j++){
		    			if(!collectiblePool[poolPointer].activeSelf){
							// Row i holds i + 1 coins, so size 4 gives 10 coins. Heights run from
							// spawnY + size*0.5 upward, with each coin set back 0.3 per j.
							SpawnCollectible(new Vector3(spawnPos.x + 0.6f * i - (j * 0.3f), spawnY + (triangleSize+j) * 0.5f, 0.0f));
						}
					}
		        }
    			break;

    		case SpawnType.SQUARE:
	    		// 2 to 4 per side gives a grid of 4 to 16 coins, spaced 0.6 across and 0.5 up.
	    		int squareSize = Random.Range(2, 5);
                if((spawnY + squareSize) > (roofMarker.transform.position.y - GameConstants.COLLECTIBLE_DISTANCE_FROM_TOP)){
                    spawnY -= squareSize*0.5f;
                }
	    		for(i = 0; i < squareSize; i++){
	    			for(int j = 0; j < squareSize; j++){
		    			if(!collectiblePool[poolPointer].activeSelf){
							SpawnCollectible(new Vector3(spawnPos.x + 0.6f * i, spawnY + j * 0.5f, 0.0f));
						}
					}
		        }
    			break;

            case SpawnType.CYNEREL:
                // Uses fresh instances rather than the pool, placed 5 units below the roof. The
                // timer set below holds off ordinary spawning for CynerelDuration.
                spawnY = roofMarker.transform.position.y - 5f;
                for(i = 0; i < 5; i++){
                    for(int j = 0; j < 27; j++){
                        if(SpawnCollectibleCynerel(i,j))
                        {
                        instance = Instantiate(coinPrefab, new Vector3(spawnPos.x + 0.6f*j, spawnY + (i * 0.5f), 0), Quaternion.identity);
                        collectibleList.Add(instance);
                        instance.transform.parent = transform;
                        }
                    }
                }
                CynerelTimer = GameManager.GameTimer;
                lastSpawnTypeCynerel = true;
                break;
            default :
			    break;
    		}
        // The interval is reset for every type, including the default case that spawns nothing.
        timeBeforeSpawn = Random.Range(minTime, maxTime); 
		LastSpawn = GameManager.GameTimer;
	}
    // Use this for initialization
    void Start () {
        collectibleList = new List <GameObject>();
        collectiblePool = new List <GameObject>();
		StartCollectibles = false;
		LastSpawn = 0;
		firstCollectible = true;
		
		// Lower levels stretch the interval more, e.g. level 3 uses MIN_TIME_BEFORE_COLLECTIBLE
		// times 1.7. Levels outside 1 to 5 use 1.3.
		float frequencyModifier = 1;
		switch(GameManager.Level){
			case 1:
				frequencyModifier = 2f;
			break;
			
			case 2:
				frequencyModifier = 1.7f;
			break;
			
			case 3:
				frequencyModifier = 1.7f;
			break;
			
			case 4:
				frequencyModifier = 1.5f;
			break;
			
			case 5:
				frequencyModifier = 1.5f;
			break;
			
			default:
				frequencyModifier = 1.3f;
			break;
		}
		
		// Only an inspector value of zero is replaced; other values keep their level-independent
		// setting.
		if(minTime == 0){
			minTime = GameConstants.MIN_TIME_BEFORE_COLLECTIBLE*frequencyModifier;
		}
		
		if(maxTime == 0){
			maxTime = GameConstants.MAX_TIME_BEFORE_COLLECTIBLE*frequencyModifier;
		}
		
		// Pooled coins are parked inactive at x = 30 under this object until spawned.
		for (int i = 0; i < 100; i++) {
			GameObject c = Instantiate(coinPrefab, new Vector3(30,0,0), Quaternion.identity);
            c.GetComponent<CollectibleCurrency>().myState = CollectibleCurrency.CoinState.IDLE;
            c.name = "collectible_"+i;
            c.SetActive(false);
			collectiblePool.Add(c);
            c.transform.parent = transform;
		}
        poolPointer = 0;

	}

    SpawnType GetSpawnType(){
        SpawnType type;
        
        if(preferredSpawn == SpawnType.RANDOM){
            type = GetRandomEnum<SpawnType>();
        }
        else{
            type = preferredSpawn;
        }

        return type;
    }

    // Update is called once per frame
    void Update () {
        
        if(GameManager.Paused){
			// Keeps LastSpawn moving with the timer during a pause, so the wait restarts from the
			// last paused frame. This starts only after the first spawn, because LastSpawn is 0
			// until then.
			if(LastSpawn > 0){
				LastSpawn = GameManager.GameTimer;
			}
            return;
        }

        int collectibleCount = collectibleList.Count;

        scrollSpeed = GameManager.ScrollSpeed;

		if(scrollSpeed > 0 && StartCollectibles){
			// The first shape appears at once, without waiting for an interval.
			if(collectibleCount == 0 && firstCollectible){
				SpawnCollectible(GetSpawnType(), spawnMarker.transform.position);
				collectibleCount = collectibleList.Count;
				firstCollectible = false;
				return;
			}
			//moving forward
			
			if(lastSpawnTypeCynerel)
            {
                // After CynerelDuration seconds the pattern's own coins are destroyed and the list
                // is cleared, so those coins are no longer moved or checked here, and a normal
                // shape spawns at once.
                if(GameManager.GameTimer - CynerelTimer > CynerelDuration)
                {
                    foreach(GameObject c in collectibleList){
                        if(c != null && !collectiblePool.Contains(c))
                            Destroy(c);
                    }
                    collectibleList.Clear();
                    SpawnCollectible(GetSpawnType(), spawnMarker.transform.position);
                    lastSpawnTypeCynerel = false;
                    collectibleCount = collectibleList.Count;
                    CynerelTimer = 0;
                }
			}
            else{
            }

			// In Unity a destroyed object compares equal to null, so removed coins still in the
			// list are skipped.
			foreach(GameObject c in collectibleList){
                if(c != null)
					c.transform.Translate(Vector3.left*Time.deltaTime*scrollSpeed);		
			}
			// While the pattern is up, its coins only scroll: no new spawn and no vanish check.
			if(lastSpawnTypeCynerel){
				return;}
			
			// e.g. timeBeforeSpawn 3 and LastSpawn 10 spawn a new shape once GameTimer reaches 13.
			if(timeBeforeSpawn <= (GameManager.GameTimer - LastSpawn) )
			{
				SpawnCollectible(GetSpawnType(), spawnMarker.transform.position);
			}
			
			
			for(int i = 0; i < collectibleList.Count; i++){
				GameObject c = collectibleList[i];
	            if(c != null){
	                if(c.transform.position.x < vanishMarker.transform.position.x){
	                    // After RemoveAt, the element that slides into slot i is not checked until
	                    // the next frame.
	                    collectibleList.RemoveAt(i);
	                    c.SetActive(false);
	                    // Pooled coins go back to the parking spot inactive, so activeSelf lets
	                    // the pointer reuse them.
	                    c.transform.position = new Vector3(30, 0, 0);
	                    // A pattern's own coin has no pool slot to go back to.
	                    if(!collectiblePool.Contains(c))
	                        Destroy(c);
	                }
	            }
			}
			
		}
    }


}
