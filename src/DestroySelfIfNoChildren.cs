using UnityEngine;

public class DestroySelfIfNoChildren : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (transform.childCount == 0)
        {
            // Removes the object as soon as its last child is gone.
            Destroy(gameObject);
        }
	}
}
