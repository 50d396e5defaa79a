using UnityEngine;

[System.Serializable]
public class FadeOut : MonoBehaviour {
	public Texture2D fadeTexture;
	public float fadeTime = 1.0f;
	private float alpha = 0;
	private bool fading = false;

	// Starts fading the picture to black; calling it again while fading changes nothing.
	public void fadeOut() {
		fading = true;
	}

	public void Update() {
		if (fading && alpha < 1)
			alpha = Mathf.Min(1, alpha + Time.deltaTime / fadeTime);
	}

	public void OnGUI() {
		if (alpha > 0) {
			GUI.color = new Color(0, 0, 0, alpha);
			GUI.Label(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
		}
	}
}
