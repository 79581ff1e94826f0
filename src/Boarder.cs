using UnityEngine;
using System.Collections;

//the rider's state, read by the rider's animation and the game control (no physics here)
[System.Serializable]
public class Boarder : MonoBehaviour {

	public string myAction = "stand"; //stand, inair, grab, grind, land or wipeout
	public string myActionLast = "stand"; //the action of the frame before
	public string myTurn = ""; //turn clip, empty when going straight
	public string myGrab = ""; //grab clip while grabbing
	public int myAirCount = 0; //frames spent in the air
	public int myWipeCount = 0; //frames since the wipeout began, from 1

	public virtual void LateUpdate() {
		if (myAction == "inair" || myAction == "grab") {
			myAirCount++;
		}
		else {
			myAirCount = 0;
		}
		if (myAction == "wipeout") {
			myWipeCount++;
		}
		else {
			myWipeCount = 0;
		}
		myActionLast = myAction;
	}
}
