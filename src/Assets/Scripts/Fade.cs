using UnityEngine;

// Fades the screen out before a level is loaded; a newly loaded scene starts unfaded
public class Fade : MonoBehaviour {

	public float fadeTime = 1.0f;

	private static Fade instance;
	private float fadeStart = -1;

	void Awake() {
		instance = this;
	}

	public static void In() {
		if (instance != null) {
			instance.fadeStart = Time.time;
		}
	}

	void OnGUI() {
		if (fadeStart < 0) {
			return;
		}
		GUI.color = new Color(0, 0, 0, Mathf.Clamp01((Time.time - fadeStart) / fadeTime));
		GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
	}
}
