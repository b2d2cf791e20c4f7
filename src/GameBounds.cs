/*
 * Tags an object with one compass direction, or NONE, set in the Inspector.
 */
using UnityEngine;

public class GameBounds : MonoBehaviour {
	
	public enum Direction {
		NORTH,
		SOUTH,
		EAST,
		WEST,
		NONE,
	}

	public Direction direction;
}
