using UnityEngine;
using System.Collections;

//the menus' state beside the game control: the countdown and when the game pad may use the menus
[System.Serializable]
public class MenuControl : MonoBehaviour {

	public bool mogaReady = true; //the game pad may use the menus
	public int outfitID = 0; //outfit shown in the menus
	public float padWait = 0.5f; //seconds the pad is held back after a menu change

	private GameControl gameControl;

	public virtual void Awake() {
		gameControl = GetComponent<GameControl>();
	}

	public virtual void StartCountdown() {
		gameControl.menu = "countdown";
		StartCoroutine(Countdown());
	}

	public virtual IEnumerator Countdown() {
		var goWhen = Time.realtimeSinceStartup + 3;
		while (goWhen > Time.realtimeSinceStartup) {
			yield return null;
		}
		Time.timeScale = 1;
		gameControl.menu = "none";
	}

	public virtual IEnumerator ResetMenu() {
		return PadWait(padWait);
	}

	public virtual IEnumerator MogaWait() {
		return PadWait(padWait);
	}

	public virtual IEnumerator GameEnd() {
		return PadWait(padWait * 2);
	}

	public virtual IEnumerator PadWait(float seconds) {
		mogaReady = false;
		var goWhen = Time.realtimeSinceStartup + seconds;
		while (goWhen > Time.realtimeSinceStartup) {
			yield return null;
		}
		mogaReady = true;
	}

	public virtual void UpdateUI() {
		outfitID = gameControl.activeOutfit;
	}
}
