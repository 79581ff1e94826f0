// Stand-in for the WifiRemote plug-in (a phone app that drives the game over wifi), which is not on
// these machines: the remote's open menu ("none" unless set) and its icon, which prints a line when
// it is shown or hidden; RemoteControl is its component, whose status is "none", "controller" or
// "screen".
using UnityEngine;

public static class WifiRemote {
	public static string menu = "none";
	private static bool icon;

	public static void Reset() {
		menu = "none";
		icon = false;
	}

	public static void ShowIcon(bool show) {
		if (show != icon) {
			Engine.Log("wifi remote icon " + (show ? "shown" : "hidden"));
		}
		icon = show;
	}
}

public class RemoteControl : MonoBehaviour {
	public string status = "none";
}
