/*
 * Scrolls its own transform vertically with touch drags while Listen is true. It eases toward the
 * dragged position, clamped between 0 and the offset for item itemCount-2.
 */
using UnityEngine;

public class UIScrollableList : UIInputListener {
	public UIButton buttonUp;
	public UIButton buttonDown;

	public int position;
	public int itemCount;

	public float scrollItemPosIncrement;

	bool moveScroll;
	Vector3 targetPos;
	public bool Listen {get;set;}

	void Start () {
	
	}

	void Update ()
	{
		// The about scene's one script: the phone's back key leaves it for the title.
		if (Input.GetKeyDown(KeyCode.Escape))
			OnClick_Back();
		if (!Listen){
			moveScroll = false;
			return;
		}
		ScanInput();

		if (Status == InputStatus.MOVED){
			// VDistance is measured from where the finger last rested, not from the previous
			// frame.
			targetPos = new Vector3(transform.localPosition.x, transform.localPosition.y + VDistance, transform.localPosition.z);
			moveScroll = true;
		} else if (Status == InputStatus.RELEASED){

		}

		if (moveScroll){

			if (targetPos.y < 0){
				targetPos = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
			}

			if (targetPos.y > scrollItemPosIncrement * (itemCount - 2)){
				targetPos = new Vector3(transform.localPosition.x, scrollItemPosIncrement * (itemCount - 2), transform.localPosition.z);
			}
			// Each frame covers 5% of the remaining distance, then snaps to the target and stops
			// once within 0.1 units.
			transform.localPosition = Vector3.Lerp(transform.localPosition, targetPos, 0.05f);

			if (Vector3.Distance(transform.localPosition, targetPos) <= .1f){
				moveScroll = false;
				transform.localPosition = targetPos;
			}
		}
	}

	public void OnClick_Back(){
		Application.LoadLevel("title");
	}

	void ScrollUp(){
		if (position > 0){
			position--;
			transform.Translate(Vector3.up * VDistance);
		}
	}

	void ScrollDown(){
		if (position < itemCount){
			position++;
			transform.Translate(Vector3.up * VDistance);
		}
	}
}
