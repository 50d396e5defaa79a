/*
 * Forwards each mouse enter, exit, down and up event, by name, to the parent button's object, so
 * this graphic acts as part of that button.
 */
using UnityEngine;

[System.Serializable]
public class ButtonOverlay : MonoBehaviour {
	public GUITexture parentButton;

    public void Awake () {
	}

	public void OnMouseEnter() {
		parentButton.SendMessage("OnMouseEnter");
	}
	
	public void OnMouseExit() {
		parentButton.SendMessage("OnMouseExit");
	}
	
	public void OnMouseDown() {
		parentButton.SendMessage("OnMouseDown");
	}
	
	public void OnMouseUp() {
		parentButton.SendMessage("OnMouseUp");
	}
}
