/*
 * Appends each message posted to the static log field onto an on-screen text, one per frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Logging : MonoBehaviour
{
	public Text debugText;
	public string txt;
    public static string log;

	void Update(){
		if (log != null)
        {
			txt = txt + "\n" + log;
			debugText.text = txt;
            log = null;
        }

	}
}
