using UnityEngine;
using System.Collections;

//fades the screen to black and back, counted in real time so it also works while time is stopped
[System.Serializable]
public class FadeInOut : MonoBehaviour {

	public float fade = 0; //0 clear, 1 black
	public float fadeTime = 0.5f;

	public virtual void fadeOut(string level) {
		StartCoroutine(FadeTo(1, level));
	}

	public virtual void fadeIn() {
		StartCoroutine(FadeTo(0, ""));
	}

	public virtual IEnumerator FadeTo(float target, string level) {
		var from = fade;
		var startTime = Time.realtimeSinceStartup;
		float t = 0;
		while (t < 1) {
			yield return null;
			t = Mathf.Clamp((Time.realtimeSinceStartup - startTime) / fadeTime, 0, 1);
			fade = from + (target - from) * t;
		}
		if (level != "") {
			Application.LoadLevel(level);
		}
	}
}
