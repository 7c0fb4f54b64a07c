// Plays Unity's part: loads a scene, steps the loop, applies the timed input read from standard
// input and prints, with the game time, each change of what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using StandIn;
using UnityEngine;

// The first argument must be one of the scene names, and otherwise the usage line is printed and
// the exit code is 1.
if (args.Length == 0 || !Scenes.Names.Contains(args[0]))
{
	Console.WriteLine("usage: dotnet run --project example -- <" + string.Join("|", Scenes.Names) + "> [seconds] < input");
	return 1;
}
string scene = args[0];
// The limit is real time, not game time, and it defaults to 120 seconds. The invariant culture
// makes "2.5" parse the same under any locale.
float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 120;
var input = new List<(float at, string[] action)>();
if (Console.IsInputRedirected)
	foreach (string line in Console.In.ReadToEnd().Split('\n').Select(l => l.Trim()).Where(l => l != string.Empty && !l.StartsWith("#")))
	{
		// The line splits into at most three words, so the last one keeps its inner spaces: "3.5
		// click START GAME" becomes time 3.5 and action ["click", "START GAME"].
		string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		input.Add((float.Parse(words[0], CultureInfo.InvariantCulture), words.Skip(1).ToArray()));
	}
// The list is sorted once so the loop only ever checks the head. OrderBy is stable, so lines with
// the same time keep their file order.
input = input.OrderBy(i => i.at).ToList();

// The game time is padded to seven characters with two decimals, so 3.5 prints as "[   3.50] ".
string Stamp() { return "[" + Time.time.ToString("F2", CultureInfo.InvariantCulture).PadLeft(7) + "] "; }

void Act(string[] action)
{
	string verb = action[0], rest = action.Length > 1 ? action[1] : string.Empty;
	// The rest is split again for axis and buy, so "axis Horizontal 0.5" gives ["Horizontal",
	// "0.5"].
	string[] words = rest.Split(' ');
	Console.WriteLine(Stamp() + "> " + string.Join(" ", action));
	if (verb == "click" && !Host.Click(rest)) Console.WriteLine(Stamp() + "no button " + rest);
	if (verb == "axis") Host.SetAxis(words[0], float.Parse(words[1], CultureInfo.InvariantCulture));
	if (verb == "press") Host.Press(rest);
	// the missing menu's call: buy <aircraft|level> <ID> <credits>
	if (verb == "buy")
	{
		string id = words[1];
		// The words are kind, id and price. The first delegate unlocks the item and prints whether
		// it is available, and the second reports the purchase as not made.
		Economy.buyItem(id, id, int.Parse(words[2]), delegate
		{
			if (words[0] == "level") Economy.unlockLevel(id); else Economy.unlockAircraft(id);
			Console.WriteLine(Stamp() + words[0] + " " + id + " available: " + (words[0] == "level" ? Economy.isLevelAvailable(id) : Economy.isAircraftAvailable(id)));
		}, delegate { Console.WriteLine(Stamp() + "purchase of " + id + " not made"); });
	}
}

Scenes.Load(scene);
// string.Join never returns null, so the first frame's screen is always printed. Starting credits
// at -1 forces the first credits line in the same way.
string shown = null;
int credits = -1;
while (Time.realtimeSinceStartup < seconds)
{
	// Every action due by the current game time runs, in order, before the frame is stepped.
	while (input.Count > 0 && input[0].at <= Time.time)
	{
		Act(input[0].action);
		input.RemoveAt(0);
	}
	Host.Frame();
	foreach (string sound in Host.Sounds()) Console.WriteLine(Stamp() + "sound " + sound);
	// Identical entries are grouped in order of first appearance, so three "Enemy" marks print as
	// "Enemy x3".
	var screen = Host.Screen().GroupBy(s => s).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key);
	string now = string.Join(" | ", screen).Replace("\n", " ");
	if (now != shown) Console.WriteLine(Stamp() + "screen: " + now);
	shown = now;
	// The assignment inside the print updates the remembered credits, so only changes are printed.
	if (Economy.getCredits() != credits) Console.WriteLine(Stamp() + "credits: " + (credits = Economy.getCredits()));
}
return 0;
