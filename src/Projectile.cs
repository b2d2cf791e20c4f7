using UnityEngine;

public class Projectile: MonoBehaviour
{
	public float speed = 1.0f;
	/// <summary>
	/// World-unit reach that subclasses use to place default destinations.
	/// </summary>
	protected const float distance = 20f;
	public bool bounceOnShield;
	public bool lookAtTarget;
	public int damage;
	protected Vector3 dest;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
