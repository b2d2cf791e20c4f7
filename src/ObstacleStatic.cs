using UnityEngine;

/// <summary>
/// Obstacle with spawn and vanish markers and no behaviour of its own.
/// </summary>
public class ObstacleStatic : ObstacleBase {

	public Transform spawnMarker;
	public Transform vanishMarker;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
