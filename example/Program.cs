// The start: the engine host's part. It registers the game's three scenes, loads scene 0 and drives the
// game from commands typed one a line (README.md lists them) until the input ends or the game quits.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

Scenes.Register();
Host.Load(0);
while (!Host.quit)
{
	// A newly loaded scene runs its first frame before the next command, so that it is on screen.
	if (Host.loaded)
		Host.Frame();
	var line = Console.ReadLine();
	if (line == null)
		break;
	var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	try
	{
		Command(words);
	}
	catch (Exception e)
	{
		Console.WriteLine($"[error] {line}: {e.Message}");
	}
}

static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

static void Command(string[] words)
{
	switch (words.FirstOrDefault())
	{
		case null:
			break;
		case "wait":
			Host.Run(Number(words[1]));
			break;
		case "key":
			Host.Press(Enum.Parse<KeyCode>(words[1]));
			Host.Frame();
			break;
		case "click":
			Host.Click(words[1]);
			Host.Frame();
			break;
		case "send":
			GameObject.Find(words[1]).SendMessage(words[2], words.Length > 3 ? words[3] : null);
			break;
		case "pref":
			PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
			break;
		case "velocity":
			GameObject.Find(words[1]).rigidbody.velocity = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
			break;
		case "screen":
			Host.drawn.ForEach(d => Console.WriteLine(d));
			break;
		case "objects":
			Host.Live().ForEach(g => Console.WriteLine($"{g.name} {g.tag} {g.transform.position}"));
			break;
		default:
			Console.WriteLine("commands: wait S, key NAME, click STYLE, send OBJECT METHOD [ARG], pref KEY VALUE, velocity OBJECT X Y Z, screen, objects");
			break;
	}
}
