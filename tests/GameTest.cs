using System;
using System.IO;
using UnityEngine;
using Xunit;

//the stand-in's state is shared: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

//each test starts the game from the start's own scenes, on its own PlayerPrefs file, and runs it to the title
public abstract class GameTest : IDisposable {
	protected readonly StringWriter output = new StringWriter();
	protected readonly string prefs = Path.GetTempFileName();
	protected GameControl game;

	protected GameTest() {
		Engine.output = output;
		Boot();
	}

	public void Dispose() {
		Engine.output = Console.Out;
		File.Delete(prefs);
	}

	protected void Boot() {
		Scenes.Boot(prefs);
		Engine.Frames(300);
		game = (GameControl)UnityEngine.Object.FindObjectOfType(typeof(GameControl));
	}

	protected T Find<T>(string name) {
		return GameObject.Find(name).GetComponent<T>();
	}

	protected bool Printed(string line) {
		return output.ToString().Contains(line);
	}

	//loads a level and plays it, timed or not
	protected void Play(string level, bool clock = true) {
		game.nextScene(level);
		Engine.Frames(40);
		game.clock = clock;
		game.gameClock = 60;
		game.unpause();
	}

	//a timed mission of mission1 (medals at 2000, 4000 and 6000) whose clock runs out in the next frame
	protected void End(int score, int pickups = 0) {
		if (Application.loadedLevelName != "mission1") {
			Play("mission1");
		}
		game.status = 1;
		game.missionScore = score;
		game.missionPickups = pickups;
		game.gameClock = 0;
		Engine.Frames(1);
	}
}
