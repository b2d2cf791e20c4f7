/*
 * Holds a list entry's one-shot pressed flag and tints the Image components under darkTint, either
 * clearing the tint or laying a half-transparent black overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWindowListItem : MonoBehaviour
{
	public GameObject darkTint;

	protected bool status;

	public int Index
	{
		get; set;
	}

	private Vector2 newTouchPos;
	private Vector2 oldTouchPos;
	private bool marked;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	protected void Update ()
	{
		ScanInput();
	}

	public void Press()
	{
		status = true;
	}

	/// <summary>
	/// Read-once: returns whether Press was called since the last read and clears the flag, so each
	/// press is reported a single time.
	/// </summary>
	public bool GetStatus()
	{
		bool ret;

		ret = status;
		status = false;
		return ret;
	}

	public void Highlight()
	{
		Image[] images;
		
		images = darkTint.GetComponentsInChildren<Image>();
		foreach( Image i in images)
			i.color = new Color( 1f, 1f, 1f, 0);
	}

	public void Darken()
	{
		Image[] images;
		
		images = darkTint.GetComponentsInChildren<Image>();
		foreach( Image i in images)
			i.color = new Color( 0f, 0f, 0f, 1f / 2f);
	}

	protected void ScanInput()
	{
	}
}
