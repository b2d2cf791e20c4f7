using UnityEngine;

public class EnemyTreeMonkeyMonitor : MonoBehaviour {

    /// <summary>
    /// Integer values index deadCountPerType, whose length must match the number of types.
    /// </summary>
    public enum MonkeyType { TYPE_BROWN = 0, TYPE_YELLOW = 1, TYPE_ORANGE = 2 };

    public static int deadCountTotal;
    public static int[] deadCountPerType = new int[3];

	// Use this for initialization
	void Start () {
        deadCountTotal = 0;
        deadCountPerType[0] = 0;
        deadCountPerType[1] = 0;
        deadCountPerType[2] = 0;
	}
	
	// Update is called once per frame
	void Update () {
        
	}
}
