/*
 * Reads commands one per line from a text stream and drives the game through Player, echoing each
 * command and any result with Player.output. Main sets the build target and debug flag before
 * registering the scenes, resets the player and loads the scene named by the first argument
 * (default "Logos"), then hands standard input to Run. Show and Text turn a GameObject's
 * transform, direct children and public component fields into readable lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

// The host: builds the scenes, loads the first one and plays the commands read from the input.
public static class Program
{
	public static void Main(string[] args)
	{
		// The standalone build is chosen only when the second argument is exactly "standalone"; a
		// missing or different second argument gives the web build.
		Scenes.build = args.Length > 1 && args[1] == "standalone" ? EnumBuildTarget.EvvivanStandalone : EnumBuildTarget.EvvivanWeb;
		Scenes.debug = Array.IndexOf(args, "debug") >= 0;
		Scenes.Register();
		Player.Reset();
		Player.Load(args.Length > 0 ? args[0] : "Logos");
		Run(Console.In);
	}

	// one command a line until the input ends or the game quits
	public static void Run(TextReader input)
	{
		string line;
		// The quit flag is tested before reading, so no further line is consumed once the game
		// quits.
		while (!Player.quit && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == "" || line.StartsWith("#")) continue;
			Player.output("> " + line);
			// Splits the line into command and arguments, e.g. "move Crate A 1 2 3" gives command
			// "move", rest "Crate A 1 2 3" and words [Crate, A, 1, 2, 3].
			int space = line.IndexOf(' ');
			string command = space < 0 ? line : line.Substring(0, space);
			string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
			string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			GameObject go;
			try
			{
				switch (command)
				{
					case "wait": Player.Wait(Number(words[0])); break;
					case "frames": Player.Frames(int.Parse(words[0])); break;
					case "mouse": Player.Mouse(Number(words[0]), Number(words[1])); break;
					case "point":
						// Find has already reported a missing object, so the command just ends.
						if (!(go = Find(rest))) break;
						Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
						Player.Mouse(p.x, p.y);
						// The rounded coordinates are echoed so a transcript can replay the click
						// with a plain "mouse" command.
						Player.output("mouse " + Math.Round(p.x) + " " + Math.Round(p.y));
						break;
					case "down": Player.Button(words.Length > 0 ? int.Parse(words[0]) : 0, true); break;
					case "up": Player.Button(words.Length > 0 ? int.Parse(words[0]) : 0, false); break;
					case "key": Player.Key(rest, true); Player.Frames(1); Player.Key(rest, false); break;
					case "hold": Player.Key(rest, true); break;
					case "release": Player.Key(rest, false); break;
					case "click": Player.Click(rest); Player.Frames(1); break;
					case "move":
					case "push":
						int n = words.Length;
						// The object name may contain spaces: every word before the last three is
						// joined with single spaces, so at least four words are needed; with five
						// words, words 0 and 1 form the name.
						if (n < 4 || !(go = Find(string.Join(" ", words, 0, n - 3)))) break;
						Vector3 v = new Vector3(Number(words[n - 3]), Number(words[n - 2]), Number(words[n - 1]));
						if (command == "move") go.transform.position = v;
						else if (go.rigidbody) go.rigidbody.velocity = v;
						else Player.output("no rigidbody on " + go.name);
						break;
					case "load": Player.Load(rest); break;
					case "screen": foreach (string text in Player.screen) Player.output("  " + text.Replace("\n", "\\n")); break;
					case "show": if (go = Find(rest)) Show(go); break;
					default: Player.output("unknown command: " + command); break;
				}
			}
			catch (Exception e) when (e is FormatException || e is OverflowException || e is IndexOutOfRangeException)
			{
				// Only parse failures and missing arguments are reported here; any other exception
				// leaves Run.
				Player.output("bad command: " + line);
			}
		}
	}

	static float Number(string text)
	{
		// Invariant culture makes "1.5" parse the same on every locale.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static GameObject Find(string name)
	{
		GameObject go = Player.Find(name);
		if (!go) Player.output("no object " + name);
		return go;
	}

	// position, children, and every component's public fields
	static void Show(GameObject go)
	{
		Transform t = go.transform;
		Player.output(go.name + " at " + t.position + " rotation " + t.eulerAngles + " scale " + t.localScale + " layer " + go.layer);
		// The search includes inactive objects and the whole subtree; the parent test keeps only
		// direct children.
		foreach (Transform child in t.GetComponentsInChildren(typeof(Transform), true))
		{
			if (child.parent == t) Player.output("  child " + child.name + " at " + child.position);
		}
		foreach (Component c in t.GetComponentsInChildren(typeof(Component), true))
		{
			// Components of descendants are skipped, and Transform is left out because its values
			// are printed above.
			if (c.gameObject != go || c is Transform) continue;
			Behaviour b = c as Behaviour;
			Player.output("  " + c.GetType().Name + (b != null && !b.enabled ? " (disabled)" : ""));
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				Player.output("    " + f.Name + " = " + Text(f.GetValue(c), 0));
			}
		}
	}

	static string Text(object v, int depth)
	{
		if (v == null) return "null";
		UnityEngine.Object o = v as UnityEngine.Object;
		if (o is Material) return "material " + Text(((Material)o).color, depth);
		// A destroyed Unity object is still a reference but tests false, so it prints as "null".
		if (!ReferenceEquals(o, null)) return o ? o.name : "null";
		// Strings are tested before IEnumerable because a string would otherwise be listed as its
		// characters.
		if (v is string) return "\"" + ((string)v).Replace("\n", "\\n") + "\"";
		if (v is DictionaryEntry) return Text(((DictionaryEntry)v).Key, depth) + ": " + Text(((DictionaryEntry)v).Value, depth);
		if (v is IEnumerable)
		{
			List<string> items = new List<string>();
			foreach (object item in (IEnumerable)v) items.Add(Text(item, depth + 1));
			return "[" + string.Join(", ", items) + "]";
		}
		string text = Convert.ToString(v, CultureInfo.InvariantCulture);
		// When the conversion yields only the type name, the object is dumped by its public
		// fields; past depth 3 the type name is returned instead, which stops endless nesting.
		if (text != v.GetType().ToString() || depth > 3) return text;
		List<string> fields = new List<string>();
		foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) fields.Add(f.Name + "=" + Text(f.GetValue(v), depth + 1));
		return "{" + string.Join(", ", fields) + "}";
	}
}
