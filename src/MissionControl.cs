using UnityEngine;
using System.Collections;

//one per level: the mission's medal scores and pickups; starts the level
[System.Serializable]
public class MissionControl : MonoBehaviour {

	public string pickupName = "pickups";
	public int goldScore = 0;
	public int silverScore = 0;
	public int bronzeScore = 0;

	public virtual void Start() {
		var gameControl = FindObjectOfType(typeof(GameControl)) as GameControl;
		gameControl.startMission();
	}
}
