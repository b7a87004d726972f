// The host's part: loads level 0 on a 480x800 screen and plays it from typed commands, in frames of 1/30 s.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

const float Frame = 1.0f / 30;
// Invariant culture makes float.TryParse accept "0.5" and makes the report print dots, whatever
// the machine's locale.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Level0.Load();
string line;
while(!Engine.quit && (line = Console.ReadLine()) != null) {
	var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	// Every word after the first must parse as a float; an unparsable one becomes NaN, so "tap 100
	// x" falls through to the usage line.
	var n = words.Skip(1).Select(w => float.TryParse(w, out float v) ? v : float.NaN).ToArray();
	// The key pairs the verb with its argument count, so "swipe 100" gives "swipe 1" and is
	// rejected like an unknown verb.
	string command = n.Any(float.IsNaN) ? null : words.FirstOrDefault() + " " + n.Length;
	if(command == "swipe 2") {
		// Press and release go into separate frames at mid-height (400 on the 800-pixel screen).
		Engine.Press(n[0], Screen.height / 2);
		Engine.Step(Frame);
		Engine.Release(n[1], Screen.height / 2);
		Engine.Step(Frame);
	} else if(command == "tap 2") {
		// Both go into one frame, with y flipped from the top, so GUI.Button in that frame sees
		// the release inside its rectangle.
		Engine.Press(n[0], Screen.height - n[1]);
		Engine.Release(n[0], Screen.height - n[1]);
		Engine.Step(Frame);
	} else if(command == "wait 1") {
		// Seconds are rounded to whole frames: 1 gives 30 steps and 0.01 gives none.
		for(int i = 0; i < Math.Round(n[0] / Frame); i++) {
			Engine.Step(Frame);
		}
	} else {
		Console.WriteLine("usage: swipe X1 X2 | tap X Y (pixels from the top left) | wait SECONDS");
		continue;
	}
	var bat = GameObject.FindGameObjectWithTag("Sphere").GetComponent<Movement>();
	var gm = GameObject.FindGameObjectWithTag("GameManger").GetComponent<GameManger>();
	float alpha = GameObject.FindGameObjectWithTag("GroundColor").GetComponent<GUITexture>().color.a;
	var sounds = Engine.sounds.Select(s => s.clip + (s.pan > 0 ? "(right)" : s.pan < 0 ? "(left)" : ""));
	Console.WriteLine($"t={Engine.time:0.00} x={bat.transform.position.x:0.##} score={bat.m_Score} speed_bat={gm.speed_bat:0.##} "
		+ $"alpha={alpha:0.00} frozen={Time.timeScale == 0} sounds=[{string.Join(" ", sounds)}] gui=[{string.Join(" | ", Engine.drawn.Distinct())}]");
	// Clearing here makes each report list only the clips started by its own command.
	Engine.sounds.Clear();
}
