/*
 * Bursts produceCount new coins at a transform. Each starts in SCATTER_PHASE_1, so it is launched
 * upward, and each has destroySelf set so it is destroyed once collected.
 */
using UnityEngine;

public class CollectibleSource : MonoBehaviour {
    public GameObject collectiblePrefab;
    public int produceCount;
    CollectibleCurrency coins;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// A produceCount of zero or less spawns nothing; coins holds only the last coin made.
    /// </summary>
    public void ProduceCollecible(Transform t){
        for(int i=0; i < produceCount; i++){

            GameObject c = Instantiate(collectiblePrefab, t.position,Quaternion.identity);
            coins = c.GetComponent<CollectibleCurrency>();
            coins.myState = CollectibleCurrency.CoinState.SCATTER_PHASE_1;
            coins.destroySelf = true;

        }
    }
}
