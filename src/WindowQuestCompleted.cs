using UnityEngine;
using UnityEngine.UI;

public class WindowQuestCompleted : MonoBehaviour
{
	public	Text		questDescription;
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public void setDescription(string text)
	{
		questDescription.text = text;
	}
}
