/*
 * Moves a projectile toward a destination built from its position and a pair of direction signs.
 * Touching a game-bounds edge flips the matching sign and picks a new destination, so it keeps
 * bouncing around the play area. With bounceOnShield set, hitting a shielded player mirrors the
 * destination.
 */
using UnityEngine;

public class ProjectileBounceAround : Projectile 
{
	public int hDirection;
	public int vDirection;

	void Start ()
	{
		CalculateDest();
	}

	/*
	 * Calculate destination based on current position and direction.
	 */
	void CalculateDest()
	{
		// The sum is multiplied by the sign, so x 3, a roll of 10 and hDirection -1 give -13; if
		// hDirection is 0, x is 0.
		float x = (transform.position.x + UnityEngine.Random.Range(5.0f, 20.0f)) * hDirection;
		float y = (transform.position.y + 20.0f) * vDirection;
		dest = new Vector3(x, y);
		SetOrientation();
	}

	void SetOrientation()
	{
		if (lookAtTarget) 
		{
			Vector3 dir = dest - transform.position;
			float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
			transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
		}
	}

	void Update () 
	{
		if (GameManager.Paused)
		{
			return;
		}
		transform.position = Vector3.MoveTowards(transform.position, dest, Time.deltaTime * speed);
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.tag == GameConstants.TAG_PLAYER) 
		{
			if (bounceOnShield)
			{
				PlayerCharacter player = other.GetComponent<PlayerCharacter>();
				if (player.ActivePower == PlayerCharacter.PowerUp.SHIELD)
				{
					// This mirrors the destination through the world origin, not through the
					// projectile's position.
					dest = new Vector3(-dest.x, -dest.y, dest.z);
					SetOrientation();
				}
			}
		}
		else if (other.tag == GameConstants.TAG_GAME_BOUNDS)
		{
			GameBounds go = other.GetComponent<GameBounds>();
			if (go)
			{
				if (go.direction == GameBounds.Direction.EAST)
				{
					hDirection = -1;
				}
				else if (go.direction == GameBounds.Direction.WEST)
				{
					hDirection = 1;
				}
				// The axes are checked separately, so a single bound changes only its own sign and
				// leaves the other one as it was.
				if (go.direction == GameBounds.Direction.NORTH)
				{
					vDirection = -1;
				}
				else if (go.direction == GameBounds.Direction.SOUTH)
				{
					vDirection = 1;
				}
				CalculateDest();
			}
		}
	}
}
