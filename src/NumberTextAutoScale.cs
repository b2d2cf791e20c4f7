using UnityEngine;
using System;
using UnityEngine.UI;

public class NumberTextAutoScale : MonoBehaviour {

	public Vector2 [] entries;

	private Text numberText;

	// Use this for initialization
	void Start () {
		numberText = GetComponent<Text> ();
	}
	
	// Update is called once per frame
	void Update () {
		// The text must parse as a number, or Convert throws every frame.
		float num = Convert.ToSingle (numberText.text);
		// Entries are read in order, so they must be sorted by ascending x threshold; the first x
		// at or above the value sets the scale.
		foreach (Vector2 entry in entries) {
			if (entry.x >= num) {
				numberText.rectTransform.localScale = new Vector3 (entry.y, entry.y, 0);
				break;
			}
		}
	}
}
