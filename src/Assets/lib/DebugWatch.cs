/*
 * Stores debug values in a table of groups, each mapping watch names to their latest value, for
 * Global to draw while debugging; Begin and End set the group that the short Add writes into,
 * which is the empty-string group outside them.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps the latest value of each watched name, by group; Global draws them (OnGUI) when debugging.
/// </summary>
public static class DebugWatch
{
	private static Hashtable groups = new Hashtable();
	private static string currentGroup = string.Empty;

	public static void Begin(string group)
	{
		currentGroup = group;
	}

	public static void Add(string name, object value)
	{
		Add(currentGroup, name, value);
	}

	public static void Add(string group, string name, object value)
	{
		// A group's table is made on its first Add, and adding the same name again replaces its
		// value.
		Hashtable watches = (Hashtable)groups[group];
		if (watches == null)
		{
			watches = new Hashtable();
			groups[group] = watches;
		}
		watches[name] = value;
	}

	public static void End()
	{
		currentGroup = string.Empty;
	}

	public static void OnGUI()
	{
		foreach (string group in Helpers.GetSortedHashtableKeys(groups))
		{
			GUILayout.Label(group);
			Hashtable watches = (Hashtable)groups[group];
			foreach (string name in Helpers.GetSortedHashtableKeys(watches))
				GUILayout.Label(name + ": " + watches[name]);
		}
	}
}
