using UnityEngine;
using System;
using System.Collections;

public static class Helpers
{
	/// <summary>
	/// Maps value from inA..inB onto outA..outB, clamped; either range may run backwards.
	/// </summary>
	public static float RemapRange(float value, float inA, float inB, float outA, float outB)
	{
		return Mathf.Lerp(outA, outB, PercentInRange(value, inA, inB));
	}

	/// <summary>
	/// Where value lies from a (0) to b (1), clamped; b may be below a.
	/// </summary>
	public static float PercentInRange(float value, float a, float b)
	{
		return Mathf.InverseLerp(a, b, value);
	}

	public static void SetParentAndPosition(Transform child, Transform parent)
	{
		child.parent = parent;
		child.localPosition = Vector3.zero;
		child.localRotation = Quaternion.identity;
	}

	public static void MatchTransform(Transform t, Transform target)
	{
		t.position = target.position;
		t.rotation = target.rotation;
	}

	/// <summary>
	/// Turns t about its up axis by the multiple of stepDegrees that brings its heading closest to source's.
	/// </summary>
	public static void BestMatchYRotation(Transform t, Transform source, float stepDegrees)
	{
		float turn = source.eulerAngles.y - t.eulerAngles.y;
		t.Rotate(Vector3.up, Mathf.RoundToInt(turn / stepDegrees) * stepDegrees);
	}

	public static Rect RectCentered(float width, float height)
	{
		return new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);
	}

	/// <summary>
	/// The first component of the type on the object or on one of its parents.
	/// </summary>
	public static Component GetComponentUpwards(GameObject go, Type type)
	{
		Transform t = go.transform;
		while (t != null)
		{
			Component c = t.GetComponent(type);
			if (c != null) return c;
			t = t.parent;
		}
		return null;
	}

	/// <summary>
	/// Lets the object and its children know (OnDestroyWarning) before destroying it.
	/// </summary>
	public static void DestroyWithWarning(GameObject go)
	{
		go.BroadcastMessage("OnDestroyWarning", SendMessageOptions.DontRequireReceiver);
		UnityEngine.Object.Destroy(go);
	}

	public static string StringReverse(string text)
	{
		char[] chars = text.ToCharArray();
		Array.Reverse(chars);
		return new string(chars);
	}

	/// <summary>
	/// Word wraps the text with "\n" so no line runs over maxCharsPerLine (unless one word does).
	/// </summary>
	public static string Wrap(string text, int maxCharsPerLine)
	{
		string result = string.Empty;
		int lineLength = 0;
		foreach (string word in text.Split(' '))
		{
			if (lineLength > 0 && lineLength + 1 + word.Length > maxCharsPerLine)
			{
				result += "\n";
				lineLength = 0;
			}
			else if (lineLength > 0)
			{
				result += " ";
				lineLength++;
			}
			result += word;
			int lastBreak = word.LastIndexOf('\n'); // a line break of the text's own starts a new line
			lineLength = lastBreak < 0 ? lineLength + word.Length : word.Length - lastBreak - 1;
		}
		return result;
	}

	public static ArrayList GetSortedHashtableKeys(Hashtable table)
	{
		ArrayList keys = new ArrayList(table.Keys);
		keys.Sort();
		return keys;
	}

	public static void ShuffleArrayList(ArrayList list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			object swap = list[i];
			list[i] = list[j];
			list[j] = swap;
		}
	}

	/// <summary>
	/// Adds amount to the float kept under key (starting from 0).
	/// </summary>
	public static void HashtableAddTo(Hashtable table, object key, float amount)
	{
		table[key] = (table[key] == null ? 0f : (float)table[key]) + amount;
	}

	public static string Capitalize(string text)
	{
		return text.Substring(0, 1).ToUpper() + text.Substring(1);
	}

	/// <summary>
	/// "st", "nd", "rd" or "th" for the number (11th, 12th, 13th).
	/// </summary>
	public static string OrdinalSuffix(int number)
	{
		int lastTwo = number % 100;
		if (lastTwo >= 11 && lastTwo <= 13) return "th";
		switch (number % 10)
		{
			case 1: return "st";
			case 2: return "nd";
			case 3: return "rd";
			default: return "th";
		}
	}

	public static string GenericToString(object value)
	{
		return string.Empty + value;
	}

	/// <summary>
	/// Seconds as "m:ss".
	/// </summary>
	public static string FormatTime(float seconds)
	{
		int whole = (int)seconds;
		return string.Format("{0}:{1:00}", whole / 60, whole % 60);
	}

	/// <summary>
	/// A copy of the vector with the named coordinates replaced.
	/// </summary>
	public static Vector3 Change(this Vector3 v, float? x = null, float? y = null, float? z = null)
	{
		return new Vector3(x ?? v.x, y ?? v.y, z ?? v.z);
	}
}
