// Stand-in for the eInput game pad plug-in, which is not on these machines: a button is true in
// the frame it is pressed, pressed with the start's `key` command (Start, Select, rightPadRight).
using UnityEngine;

public static class eInput {
	public static bool Start {
		get { return Input.GetKeyDown("Start"); }
	}

	public static bool Select {
		get { return Input.GetKeyDown("Select"); }
	}

	public static bool rightPadRight {
		get { return Input.GetKeyDown("rightPadRight"); }
	}
}
