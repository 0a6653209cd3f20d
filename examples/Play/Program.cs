// The start: loads the scene named on the command line (TitleScene by default) and plays it with the
// commands read from standard input, one a line: KEY [seconds], wait SECONDS, look [NAME], prefs.
using System;
using System.Globalization;
using UnityEngine;

PlayerPrefs.UseFile ("PlayerPrefs.txt");
Host.onLog = Console.WriteLine;
Host.Start (args.Length > 0 ? args [0] : "TitleScene");

string line;
while (!Engine.hasQuit && (line = Console.ReadLine ()) != null) {
	string[] words = line.Trim ().Split (' ', 2);
	string argument = words.Length > 1 ? words [1].Trim () : null;
	float seconds = argument != null && float.TryParse (argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float s) ? s : 0f;
	if (words [0] == "wait") {
		Host.Run (seconds);
	} else if (words [0] == "look") {
		Console.Write (Host.Look (argument));
	} else if (words [0] == "prefs") {
		foreach (var pair in PlayerPrefs.All) {
			Console.WriteLine (pair.Key + " = " + pair.Value);
		}
	} else if (Enum.TryParse (words [0], out KeyCode key)) {
		Host.Key (key, seconds);
	} else if (words [0] != "" && !words [0].StartsWith ("#")) {
		Console.WriteLine ("unknown command: " + line);
	}
}
if (Engine.hasQuit) {
	Console.WriteLine ("Quit");
}
