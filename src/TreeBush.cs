/*
 * Component with empty Start and Update, so it adds no per-frame behaviour.
 */
using UnityEngine;

public class TreeBush : MonoBehaviour
{
	void Start ()
    {
		
	}
	
	
	void Update ()
    {
		
	}
}
