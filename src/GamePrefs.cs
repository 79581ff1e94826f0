using UnityEngine;
using System.Collections;

//saves and reads the progress of each save slot
[System.Serializable]
public class GamePrefs : MonoBehaviour {

	private GameControl gameControl;

	//a new game's progress, as the scene sets it
	private int newTokens;
	private int[] newMissions;
	private int[] newBoards;
	private int[] newOutfits;
	private int[] newGrabs;
	private int[] newScores;
	private int[] newMedals;
	private int newActiveBoard;
	private int newActiveOutfit;
	private bool newAllGold;

	public virtual void Awake() {
		gameControl = GetComponent<GameControl>();
		newTokens = gameControl.tokens;
		newMissions = (int[])gameControl.missions.Clone();
		newBoards = (int[])gameControl.boards.Clone();
		newOutfits = (int[])gameControl.outfits.Clone();
		newGrabs = (int[])gameControl.grabs.Clone();
		newScores = (int[])gameControl.scores.Clone();
		newMedals = (int[])gameControl.medals.Clone();
		newActiveBoard = gameControl.activeBoard;
		newActiveOutfit = gameControl.activeOutfit;
		newAllGold = gameControl.allGold;
		gameControl.gameSlot = PlayerPrefs.GetInt("gameSlot", gameControl.gameSlot);
		ReadPrefs();
	}

	public virtual void WriteSlot() {
		PlayerPrefs.SetInt("gameSlot", gameControl.gameSlot);
	}

	public virtual void WritePrefs() {
		Write("tokens", gameControl.tokens.ToString());
		Write("missions", string.Join(",", gameControl.missions));
		Write("boards", string.Join(",", gameControl.boards));
		Write("outfits", string.Join(",", gameControl.outfits));
		Write("grabs", string.Join(",", gameControl.grabs));
		Write("scores", string.Join(",", gameControl.scores));
		Write("medals", string.Join(",", gameControl.medals));
		Write("activeBoard", gameControl.activeBoard.ToString());
		Write("activeOutfit", gameControl.activeOutfit.ToString());
		Write("allGold", gameControl.allGold ? "1" : "0");
	}

	public virtual void ReadPrefs() {
		LoadSlot(false);
		gameControl.initGrabs();
	}

	public virtual void ResetPrefs() {
		LoadSlot(true);
		WritePrefs();
	}

	public virtual void UnlockPrefs() {
		var owned = gameControl.expack1 == 1 ? gameControl.boards.Length : 13;
		Unlock(gameControl.missions, gameControl.missions.Length);
		Unlock(gameControl.boards, owned);
		Unlock(gameControl.outfits, owned);
		Unlock(gameControl.grabs, gameControl.grabs.Length);
		WritePrefs();
	}

	//the current slot's progress, or a new game's where it was never saved or newGame is asked
	public virtual void LoadSlot(bool newGame) {
		gameControl.tokens = int.Parse(Read("tokens", newTokens.ToString(), newGame));
		gameControl.missions = ReadArray("missions", newMissions, gameControl.missions.Length, newGame);
		gameControl.boards = ReadArray("boards", newBoards, gameControl.boards.Length, newGame);
		gameControl.outfits = ReadArray("outfits", newOutfits, gameControl.outfits.Length, newGame);
		gameControl.grabs = ReadArray("grabs", newGrabs, gameControl.grabs.Length, newGame);
		gameControl.scores = ReadArray("scores", newScores, gameControl.scores.Length, newGame);
		gameControl.medals = ReadArray("medals", newMedals, gameControl.medals.Length, newGame);
		gameControl.activeBoard = int.Parse(Read("activeBoard", newActiveBoard.ToString(), newGame));
		gameControl.activeOutfit = int.Parse(Read("activeOutfit", newActiveOutfit.ToString(), newGame));
		gameControl.allGold = Read("allGold", newAllGold ? "1" : "0", newGame) == "1";
	}

	private void Write(string name, string value) {
		PlayerPrefs.SetString("slot" + gameControl.gameSlot + "_" + name, value);
	}

	private string Read(string name, string newValue, bool newGame) {
		var saved = PlayerPrefs.GetString("slot" + gameControl.gameSlot + "_" + name, "");
		return (newGame || saved == "") ? newValue : saved;
	}

	private int[] ReadArray(string name, int[] newValue, int length, bool newGame) {
		var values = Read(name, string.Join(",", newValue), newGame).Split(',');
		var result = new int[length];
		for (var i = 0; i < length; i++) {
			result[i] = i < values.Length ? int.Parse(values[i]) : newValue[i];
		}
		return result;
	}

	private void Unlock(int[] items, int owned) {
		for (var i = 0; i < items.Length && i < owned; i++) {
			if (items[i] == 0) {
				items[i] = 1;
			}
		}
	}
}
