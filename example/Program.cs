/*
 * Plays the game from the console: with --touch it poses as an iPhone, builds level 0, runs one
 * frame and then reads commands until input ends or the game quits. Each command sets Input and
 * advances frames; show prints what the last frame's GUI drew and where each scene object is on
 * screen.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// Does the engine's part: loads level 0, then turns each typed command into frames of input.
const string usage = "commands: click X Y | swipe X1 Y1 X2 Y2 | jump | escape | wait SECONDS | show";

if (args.Contains("--touch")) Application.platform = RuntimePlatform.IPhonePlayer;
Engine.levels[0] = Level0.Build;
Engine.LoadLevel(0);
Engine.Frame();
Console.WriteLine(usage);

string line;
while (!Engine.quit && (line = Console.ReadLine()) != null) {
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	// A word that is not a number becomes NaN, so a command with a bad number fails its numbers
	// guard and prints the usage.
	float[] n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : float.NaN).ToArray();
	bool numbers = !n.Any(float.IsNaN);
	switch (words.FirstOrDefault()) {
		case "click" when numbers && n.Length == 2:
			// On the phone a click becomes a touch that begins and ends at one point, over two
			// frames.
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				Touch(n[0], n[1], n[0], n[1]);
			} else {
				Input.Click(n[0], n[1]);
				Engine.Frame();
			}
			break;
		case "swipe" when numbers && n.Length == 4:
			Touch(n[0], n[1], n[2], n[3]);
			break;
		case "jump" when n.Length == 0:
			Input.Press(KeyCode.Space);
			Engine.Frame();
			break;
		case "escape" when n.Length == 0:
			Input.Press(KeyCode.Escape);
			Engine.Frame();
			break;
		case "wait" when numbers && n.Length == 1:
			// At 0.02 seconds a frame, wait 1 runs 50 frames, stopping early if the game quits.
			for (int i = 0; i < Math.Round(n[0] / Time.deltaTime) && !Engine.quit; i++) Engine.Frame();
			break;
		case "show" when n.Length == 0:
			foreach (GUI.Drawn drawn in GUI.drawn) Console.WriteLine($"{drawn.kind} {drawn.rect} {drawn.content}");
			foreach (GameObject gameObject in Engine.scene) {
				Vector3 position = gameObject.transform.position;
				Console.WriteLine($"{gameObject.name} at {position} on screen {Camera.main.WorldToScreenPoint(position)} {gameObject.animation?.playing}");
			}
			break;
		default:
			Console.WriteLine(usage);
			break;
	}
}
Console.WriteLine(Engine.quit ? "The game quit." : "End of input.");

// A touch that begins at one point and ends at another, a frame each.
static void Touch(float x1, float y1, float x2, float y2) {
	Input.AddTouch(x1, y1, TouchPhase.Began);
	Engine.Frame();
	Input.AddTouch(x2, y2, TouchPhase.Ended);
	Engine.Frame();
}
