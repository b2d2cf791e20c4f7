/*
 * Base class that turns the first touch into a status (hold, tap, moved, released) plus horizontal
 * and vertical directions and distances in world coordinates. Subclasses call ScanInput from their
 * own Update and then read these properties. Positions are converted through Camera.main. Status
 * persists between frames until a new touch phase or a subclass changes it.
 */
using UnityEngine;

public class UIInputListener : MonoBehaviour {
	public enum InputStatus
	{
		TAP,
		MOVED,
		HOLD,
		RELEASED,
	}

	public enum InputDirection
	{
		UP,
		DOWN,
		LEFT,
		RIGHT,
		NONE,
	}
	public InputStatus Status {get;set;}
	public InputDirection HorizontalDirection {get;set;}
	public InputDirection VerticalDirection {get;set;}

	public float Distance {get;set;}
	public float HDistance {get;set;}
	public float VDistance {get;set;}

	protected bool released;
	/// <summary>
	/// Minimum world-space movement on an axis before a direction is reported; smaller moves give
	/// NONE.
	/// </summary>
	protected float touchMoveTreshold = 0.01f;
	protected bool marked;
	
	float tapTimer;
	
	protected Vector2 newTouchPos;
	protected Vector2 oldTouchPos;
	protected Touch touch;
	protected float angle;
	
	public Vector2 GetPosition(){
		return newTouchPos;
	}

	protected void ScanInput(){
		if(Input.touchCount > 0){
			touch = Input.touches[0];
			if(touch.phase == TouchPhase.Began
			   || touch.phase == TouchPhase.Stationary){
				
				Vector2 tPos = Camera.main.ScreenToWorldPoint(touch.position);
				newTouchPos = new Vector2(tPos.x, tPos.y);
				oldTouchPos = newTouchPos;
				
				Status = InputStatus.HOLD;
				tapTimer = Time.time;
			} else if(touch.phase == TouchPhase.Ended){
				
				Vector2 tEnd = Camera.main.ScreenToWorldPoint(touch.position);
				newTouchPos = new Vector2(tEnd.x, tEnd.y);
				
				// A release within half a second of the last Began or Stationary frame counts as a
				// tap. Holding still keeps refreshing tapTimer, so only the time since the finger
				// last rested counts.
				if (Time.time - tapTimer < .5f){
					Status = InputStatus.TAP;
				} else {
					Status = InputStatus.RELEASED;
				}
				
			} else if(touch.phase == TouchPhase.Moved){//swipe
				
				Vector2 tMoved = Camera.main.ScreenToWorldPoint(touch.position);
				newTouchPos = new Vector2(tMoved.x, tMoved.y);
				
				Status = InputStatus.MOVED;
			}
		}
		
		// oldTouchPos stays at the last rest position, so a move is measured from there. For
		// example, going from (0,0) to (0.3,-0.005) gives RIGHT horizontally and NONE vertically.
		if (Status == InputStatus.MOVED){
			Distance = Vector2.Distance(oldTouchPos, newTouchPos);

			HDistance = newTouchPos.x - oldTouchPos.x;
			VDistance = newTouchPos.y - oldTouchPos.y;

			if (Mathf.Abs(HDistance) > touchMoveTreshold){
				if (newTouchPos.x > oldTouchPos.x){
					HorizontalDirection = InputDirection.RIGHT;
				} else {
					HorizontalDirection = InputDirection.LEFT;
				}
			} else {
				HorizontalDirection = InputDirection.NONE;
			}

			if (Mathf.Abs(VDistance) > touchMoveTreshold){
				if (newTouchPos.y > oldTouchPos.y){
					VerticalDirection = InputDirection.UP;
				} else {
					VerticalDirection = InputDirection.DOWN;
				}
			} else {
				VerticalDirection = InputDirection.NONE;
			}

			
			Vector2 gesture = newTouchPos - oldTouchPos;
			angle = Vector2.Angle(Vector2.right, gesture);
		}
		else {
			HDistance = 0f;
			VDistance = 0f;
			HorizontalDirection = InputDirection.NONE;
			VerticalDirection = InputDirection.NONE;
			
			oldTouchPos = newTouchPos;
			angle = 0f;
			
		}
	}
	void Start () {
	
	}
	
	void Update () {
	
	}

}
