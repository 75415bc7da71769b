// The start: does the engine's part for the game's scripts. It builds the scene, calls Start,
// then reads lines from standard input (see README), runs one frame after each and prints the screen.
using System;
using UnityEngine;

Scene scene = new Scene ();
scene.Start ();
string line;
while ((line = Console.ReadLine ()) != null) {
	try {
		scene.Line (line);
	} catch (Exception e) {
		Console.WriteLine ("cannot do \"" + line + "\": " + e.Message);
	}
	Time.deltaTime = 0.1f;
	scene.Frame ();
	Console.WriteLine (scene.Screen ());
}
