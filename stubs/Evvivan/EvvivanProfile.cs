// Stands in for the maker's (Evvivan) platform SDK, which is not rebuilt: the signed-in player's profile,
// here a guest who has not paid; its values live in memory for the run.
using System.Collections;

public class EvvivanProfile
{
	public string name = "Guest";
	public string hash = "guest";
	public bool subscriber = false;
	public bool purchased = false;
	private Hashtable values = new Hashtable();

	public int GetInt(string key, int defaultValue)
	{
		return values.ContainsKey(key) ? (int)values[key] : defaultValue;
	}

	public void SetInt(string key, int value)
	{
		values[key] = value;
	}

	public string GetString(string key, string defaultValue)
	{
		return values.ContainsKey(key) ? (string)values[key] : defaultValue;
	}

	public void SetString(string key, string value)
	{
		values[key] = value;
	}
}
