/*
 * Instantiates UI prefabs and parents each one under the panel matching its CanvasLayer, returning
 * the new instance to the caller.
 */
using UnityEngine;

public class UIWindowCanvas : MonoBehaviour
{
	public enum CanvasLayer
	{
		LAYER_WINDOW,
		LAYER_MENU,
		LAYER_ASSISTANT
	}

	public RectTransform panelWindow;
	public RectTransform panelMenu;
	public RectTransform panelAssistant;
	
	public GameObject AddUIElement( GameObject prefab, CanvasLayer layer)
	{
		GameObject newUIElement;

		newUIElement = Instantiate( prefab);
		// Passing false to SetParent keeps the prefab's local layout values relative to the chosen
		// panel; a layer outside the three cases leaves the instance unparented.
		switch( layer)
		{
			case CanvasLayer.LAYER_ASSISTANT:{
				newUIElement.transform.SetParent( panelAssistant, false);
				break;
			}
			case CanvasLayer.LAYER_WINDOW:{
				newUIElement.transform.SetParent( panelWindow, false);
				break;
			}
			case CanvasLayer.LAYER_MENU:{
				newUIElement.transform.SetParent( panelMenu, false);
				break;
			}
		}
		
		return newUIElement;
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
