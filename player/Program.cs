// The player example: does the engine player's part. It makes the scene root with the start script,
// runs frames at 60 a second and reads commands from standard input: "wait SECONDS", "tap X Y"
// (world units, 0 0 the screen's centre), "back". After each it prints the states, bottom to top,
// with their active texts.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

new GameObject("scene").AddComponent<GameStarter>();
string line;
while((line = Console.ReadLine()) != null)
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if(words.Length == 0)
		continue;
	int frames = 1;
	if(words[0] == "wait")
		frames = (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) * 60);
	else if(words[0] == "tap")
		Input.Tap(new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)));
	else if(words[0] == "back")
		Input.PressBack();
	for(int i = 0; i < frames; ++i)
		PlayerLoop.Frame();
	Console.WriteLine("== " + line);
	Transform states = DNStateManager.GetInstance().transform;
	for(int i = 0; i < states.childCount; ++i)
	{
		Transform state = states.GetChild(i);
		Console.WriteLine(state.GetComponent<DNGameState>().GetType().Name + ": "
			+ string.Join(" | ", state.GetComponentsInChildren<Text>().Select(text => text.text)));
	}
}
