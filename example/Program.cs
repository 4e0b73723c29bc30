// The host: plays the engine's part on the stand-in. It loads a level, reads one command a line and runs the frames:
//   look DX DY    the mouse axes for one frame
//   click X Y     the button down, then up, at that screen point (origin bottom left)
//   wait S        S seconds of frames
using System;
using System.Globalization;
using UnityEngine;

public static class Program {
	const float Step = 1 / 60f;

	public static void Main(string[] args) {
		if (args.Length > 0 && args[0] == "collect") Levels.Collect();
		else Levels.Hunt();
		Engine.Frame(Step);
		Print();
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (Command(line)) Print();
			else Console.WriteLine("? can't read: " + line);
		}
	}

	// Runs one typed command; false for a line it can't read.
	public static bool Command(string line) {
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float a, b = 0;
		if (word.Length < 2 || !float.TryParse(word[1], NumberStyles.Float, CultureInfo.InvariantCulture, out a)
			|| (word.Length > 2 && !float.TryParse(word[2], NumberStyles.Float, CultureInfo.InvariantCulture, out b))) {
			return false;
		}
		if (word[0] == "look") {
			Input.axes["Mouse X"] = a;
			Input.axes["Mouse Y"] = b;
			Engine.Frame(Step);
			Input.axes.Clear();
		}
		else if (word[0] == "click") {
			Input.mousePosition = new Vector3(a, b, 0);
			Input.mouseHeld = true;
			Engine.Frame(Step);
			Input.mouseHeld = false;
			Engine.Frame(Step);
		}
		else if (word[0] == "wait") {
			for (int i = 0; i < a / Step; i++) Engine.Frame(Step);
		}
		else {
			return false;
		}
		return true;
	}

	// The screen (what the GUI drew in the last frame), then the state a player aims by.
	static void Print() {
		foreach (string drawn in Engine.screen) Console.WriteLine("> " + drawn.Replace("\n", "\n  "));
		Camera camera = Camera.main;
		Console.Write("time {0:F2} mode {1}", Time.time, UserInterface.Instance.Mode);
		if (camera) {
			Console.Write(" shooter {0} fov {1:F1} camera {2} angles {3} score {4}", camera.GetComponent<ShooterController>().currentState,
				camera.fieldOfView, camera.transform.position, camera.transform.localEulerAngles, GameMaster.score);
		}
		Console.WriteLine();
		foreach (Deer deer in UnityEngine.Object.FindObjectsOfType(typeof(Deer))) Console.WriteLine("  deer {0} {1}", deer.isDead ? "dead" : deer.currentState.ToString(), deer.transform.position);
		foreach (Solder solder in UnityEngine.Object.FindObjectsOfType(typeof(Solder)))
			Console.WriteLine("  soldier {0} {1} health {2}", solder.currentState, solder.transform.position, solder.health);
	}
}
