/*
 * Moves a projectile toward dest every frame and destroys it once it is within 0.1 units. Without
 * a target, Start picks a point a fixed horizontal distance away at a random height. Speed is
 * adjusted by the scroll speed according to direction. A targeted destination drifts left with the
 * scroll.
 */
using UnityEngine;

public class ProjectileStraight : Projectile 
{
	public bool ignoreScrollSpeed;
	private bool hasTarget;
	int direction;

	/// <summary>
	/// SetTarget has to be called before Start runs so that hasTarget blocks the random
	/// destination.
	/// </summary>
	protected void Start () 
	{
		if (!hasTarget)
		{
			// With direction -1, x is -20 and y falls anywhere in [-20, 20]; if SetDirection was
			// never called, direction is 0 and x is 0.
			float x = distance * direction;
			dest = new Vector3(x, Random.Range(-distance, distance), 0.0f);
			SetOrientation();
		}
	}

	void SetOrientation()
	{
		Vector3 dir = dest - transform.position;
		float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
	}

	public void SetTarget(Vector3 target)
	{
		hasTarget = true;
		dest = target;
		SetOrientation();
	}

	public void SetSpeed(float speed)
	{
		this.speed = speed;
	}

	public void SetDirection (int direction)
	{
		this.direction = direction;
	}
	
	protected void Update () 
	{		
		if (GameManager.Paused)
		{
			return;
		}

		float myspeed = speed;

		if (!ignoreScrollSpeed) 
		{
			// With speed 5 and ScrollSpeed 2, direction -1 gives 7 and direction 1 gives 3 +
			// NORMAL_H_SPEED; any other direction keeps 5.
			if (direction == -1)
			{
				myspeed += GameManager.ScrollSpeed;
			}
			else if (direction == 1)
			{
				myspeed += GameConstants.NORMAL_H_SPEED - GameManager.ScrollSpeed;
			}
		}

		if (hasTarget)
		{
			// The target keeps sliding left with the scroll until its x is no longer above -20.
			if (dest.x > -20f)
			{
				dest.x -= GameManager.ScrollSpeed * Time.deltaTime;
			}
		}

		transform.position = Vector3.MoveTowards (transform.position, dest, Time.deltaTime * myspeed);

		if (Vector2.Distance(transform.position, dest) <= 0.1f)
		{
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.tag == GameConstants.TAG_PLAYER) 
		{
			PlayerCharacter player = other.GetComponent<PlayerCharacter>();

			if (bounceOnShield)
			{
				if (player.ActivePower == PlayerCharacter.PowerUp.SHIELD)
				{
					dest = new Vector3(-dest.x, -dest.y, dest.z);
					// After reflecting, the projectile is retagged as a player bullet.
					gameObject.tag = GameConstants.TAG_PLAYER_BULLET;
					SetOrientation();
				}
			}
			// Any contact with the player clears this quest flag, whether or not a shield was
			// active.
			GameManager.questIsAvoidWaterBullet = false;
		}
	}
}
